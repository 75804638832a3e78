/*
 * Flies the local player's ship and prepares the scene for whichever player this machine controls.
 * Start reads the active player's tag and bot count from GameMenu and switches off the other
 * player's camera, map and controls and the unused bots. It then retags this player's camera as
 * MainCamera before enabling the name labels that look that camera up. Every frame Update pitches
 * the ship, moves the controller forward at the current speed and toggles pause on P. While space
 * is held it raises speed and widens the outer core jets, and it eases both back once space is
 * released.
 */
using System;
using UnityEngine;

[System.Serializable]
[RequireComponent (typeof (CharacterController))]
public class characterMovement : MonoBehaviour
{
	public object count;
	public object forward;
	public object movement;
	public object verticalInput;
	/// <summary>
	/// True while the game is paused; P flips this flag and Time.timeScale together.
	/// </summary>
	public bool pauseFlag;
	public Vector2 pos;
	public Vector2 size;
	public string space;
	public Texture2D healthEmpty;
	public Texture2D healthFull;
	public CharacterController controller;
	public object player;
	/// <summary>
	/// Kept between 100 and 500: held space adds 100 per frame up to 500, and release takes off 1
	/// per frame down to 100.
	/// </summary>
	public int speed;
	/// <summary>
	/// Set to 1 on the frame space goes down and back to 0 on the frame it comes up, so holding the
	/// key keeps boosting.
	/// </summary>
	public int spaceCheck;


	
	private Vector3 moveDirection;
	public object go;
	public object agentNumber;
	
	public characterMovement()
	{
		pos = new Vector2(20, 40);
		size = new Vector2(60, 20);
		speed = 100;
	}

	public virtual void  Start ()
	{
		Main();
		// The tag decides which half of the scene is kept; a tag other than Player1 or Player2
		// skips all the disabling below.
		player = GameMenu.playerController.activePlayer.playerTag;
		agentNumber = int.Parse(GameMenu.playerController.agentNumber);

		if ((string)player == "Player1")
		{
			
			//remove other player cameras/maps
			if (GameObject.FindWithTag("Player2Camera"))
			{
				GameObject.FindWithTag("Player2Camera").active = false;
				GameObject.FindWithTag("Player2Map").active = false;
			}
			
			//disable other player controller
			((characterMovement)GameObject.FindWithTag("Player2").GetComponent(typeof(characterMovement))).enabled = false;
			((Behaviour)GameObject.FindWithTag("Player2").GetComponent("ConnectionManager")).enabled = false;
			((rotateShip)GameObject.FindWithTag("Player2Ship").GetComponent(typeof(rotateShip))).enabled = false;
			
			//disable unused bot agents
			for (var x = (int)agentNumber + 1; x < 5; x++) 
			{
				// Bots run from agentNumber+1 up to 4: with agentNumber 2, bots 3 and 4 of both
				// sides and their name labels are switched off.
				GameObject.Find("Player1Bot" + x + "Name").SetActiveRecursively(false);
				GameObject.Find("Player2Bot" + x + "Name").SetActiveRecursively(false);
				GameObject.FindWithTag("Player1Bot" + x + "Ship").SetActiveRecursively(false);
				GameObject.FindWithTag("Player2Bot" + x + "Ship").SetActiveRecursively(false);
			}
		}
		else if ((string)player == "Player2")
		{
			//remove other player cameras/maps
			if (GameObject.FindWithTag("Player1Camera"))
			{
				GameObject.FindWithTag("Player1Camera").active = false;
				GameObject.FindWithTag("Player1Map").active = false;
			}
			
			//disable other player controller
			((characterMovement)GameObject.FindWithTag("Player1").GetComponent(typeof(characterMovement))).enabled = false;
			((Behaviour)GameObject.FindWithTag("Player1").GetComponent("ConnectionManager")).enabled = false;
			((rotateShip)GameObject.FindWithTag("Player1Ship").GetComponent(typeof(rotateShip))).enabled = false;
			
			//disable unused bot agents, unless the other player's run already did
			for (var x = (int)agentNumber + 1; x < 5; x++) 
			{
				if (!GameObject.Find("Player1Bot" + x + "Name"))
					continue;
				GameObject.Find("Player1Bot" + x + "Name").SetActiveRecursively(false);
				GameObject.Find("Player2Bot" + x + "Name").SetActiveRecursively(false);
				GameObject.FindWithTag("Player1Bot" + x + "Ship").SetActiveRecursively(false);
				GameObject.FindWithTag("Player2Bot" + x + "Ship").SetActiveRecursively(false);
			}
		}
		
		// Taken from the object tagged with the player's tag, so the movement below drives that
		// ship whichever object holds this component.
		controller = (CharacterController)GameObject.FindWithTag((string)player).GetComponent(typeof(CharacterController));

		// Retagged before the labels are enabled, so each playername Start finds this camera when
		// it looks up MainCamera.
		if (GameObject.FindWithTag(player + "Camera"))
			GameObject.FindWithTag(player + "Camera").tag = "MainCamera";

		((playername)GameObject.Find("Player1NameText").GetComponent(typeof(playername))).enabled = true;
		((playername)GameObject.Find("Player2NameText").GetComponent(typeof(playername))).enabled = true;
		
		// Enables labels only for bots 1 through agentNumber, the ones left active above.
		for (var x = 1; x < (int)agentNumber + 1; x++)
		{
			((playername)GameObject.Find("Player1Bot" + x + "Name").GetComponent(typeof(playername))).enabled = true;
			((playername)GameObject.Find("Player2Bot" + x + "Name").GetComponent(typeof(playername))).enabled = true;
		}
		
		verticalInput = 0;
		count = 0;
	}

	public virtual void  Update ()
	{
		if (Input.GetKeyDown("space"))
			spaceCheck = 1;
		if (Input.GetKeyUp("space"))
			spaceCheck = 0;
		
		// Pitches about the local x axis at up to 50 degrees per second, using the smoothed axis
		// value.
		transform.Rotate(-Input.GetAxis("Vertical") * Time.deltaTime * 50, 0, 0);
		verticalInput = Input.GetAxisRaw("Vertical");
		forward = transform.forward;
		// At speed 100 the ship moves 200 units a second along its nose; while paused deltaTime is
		// 0, so it does not move.
		movement = (Vector3)forward * speed * Time.deltaTime * 2;
		
		controller.Move((Vector3)movement);
		
		// The else pairs with the inner test, so each press of P flips between paused and running.
		if (Input.GetKeyDown("p"))
			if (!pauseFlag)
			{
				pauseFlag = true;
				Time.timeScale = 0;
			}
			else if (pauseFlag)
			{
				pauseFlag = false;
				Time.timeScale = 1;
			}
		

		if (spaceCheck != 0)//if space is pressed
		{
			// Starting from 100, four held frames reach 500; after release it takes 400 frames to
			// fall back to 100.
			if (speed < 500)
				speed += 100;
			
			// Only the left jet's size is tested; the right one is stepped by the same 0.1 each
			// time, so it follows the left.
			if (GameObject.FindWithTag(player + "OuterCoreLeft").particleEmitter.maxSize < 60)//increase particle size of outer core jet
			{
				GameObject.FindWithTag(player + "OuterCoreLeft").particleEmitter.maxSize = GameObject.FindWithTag(player + "OuterCoreLeft").particleEmitter.maxSize + 0.10f;
				GameObject.FindWithTag(player + "OuterCoreRight").particleEmitter.maxSize = GameObject.FindWithTag(player + "OuterCoreRight").particleEmitter.maxSize + 0.10f;
			}
		}
		else//if space is not pressed
		{
			if (speed > 100)
				speed -= 1;
			
			// Once space is up, the jets shrink by 0.1 per frame until they reach 30.
			if (GameObject.FindWithTag(player + "OuterCoreLeft").particleEmitter.maxSize > 30)//decrease particle size of outer core jet
			{
				GameObject.FindWithTag(player + "OuterCoreLeft").particleEmitter.maxSize = GameObject.FindWithTag(player + "OuterCoreLeft").particleEmitter.maxSize - 0.10f;
				GameObject.FindWithTag(player + "OuterCoreRight").particleEmitter.maxSize = GameObject.FindWithTag(player + "OuterCoreRight").particleEmitter.maxSize - 0.10f;
			}
		}

		
		if ((float)verticalInput != 0)//limit movement on y-axis
		{
			if ((float)verticalInput > 0)
				movement = new Vector3(0, 1, 0) * speed * Time.deltaTime * 10;
			else
				movement = new Vector3(0, -1, 0) * speed * Time.deltaTime * 10;
		}
		
	}


	public virtual void  Main ()
	{
		// Keeps the game updating while its window is out of focus.
		Application.runInBackground = true;
	}
}
