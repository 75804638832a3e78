/*
 * Keeps a GUIText name label over the ship given by controller. Start fills in the text:
 * player-ship labels get the active or other player's name, and bot labels get part of their
 * ship's name. Each frame a label on a player ship also shows or hides the opponent and bot labels
 * by whether those ships are rendered. Every label is then moved to its ship's viewport position.
 * Start relies on the player's camera already carrying the MainCamera tag.
 */
using System;
using UnityEngine;

[System.Serializable]
[RequireComponent (typeof (GUIText))]
public class playername : MonoBehaviour 
{
	public Transform controller;
	public Vector3 offset;
	public bool clampToScreen;
	public float clampBorderSize;
	public bool camerausage;
	
	public Camera cam;
	
	public Transform textTransform;
	public Transform cameraTransform;
	
	public object player;
	public int agentNumber;
	public object gameObj;
	
	

	public playername()
	{
		// By default the label sits one world unit above the ship.
		offset = Vector3.up;
		// Viewport margin: with 0.05 a clamped label stays between 0.05 and 0.95 on each axis.
		clampBorderSize = 0.05f;
		camerausage = true;
	}

	public virtual void  Start ()
	{
		player = GameMenu.playerController.activePlayer.playerTag;
		textTransform = transform;
		cam = GameObject.FindWithTag("MainCamera").camera;
		cameraTransform = cam.transform;
		agentNumber = int.Parse(GameMenu.playerController.agentNumber);
		
		if ((string)player == "Player1")
		{
			// The player's own ship gets the active player's name, and the other ship gets the
			// opponent's.
			if (controller.name == "Player2Ship")
				GameObject.Find("Player2NameText").guiText.text = GameMenu.playerController.otherPlayer.playerName;
			else if (controller.name == "Player1Ship")
				GameObject.Find("Player1NameText").guiText.text = GameMenu.playerController.activePlayer.playerName;
			
			// For a ship named Player1Bot2Ship the label reads Bot2, while Player1Ship yields Ship
			// and is left alone; names shorter than 11 characters throw here.
			if (controller.name.Substring(7,4) != "Ship")
				gameObject.guiText.text = controller.name.Substring(7,4);
		}
		else if ((string)player == "Player2")
		{
			if (controller.name == "Player2Ship")
				GameObject.Find("Player2NameText").guiText.text = GameMenu.playerController.activePlayer.playerName;
			else if (controller.name == "Player1Ship")
				GameObject.Find("Player1NameText").guiText.text = GameMenu.playerController.otherPlayer.playerName;
			
			if (controller.name.Substring(7,4) != "Ship")
				gameObject.guiText.text = controller.name.Substring(7,4);
		}
	}

	public virtual void  Update ()
	{
		textTransform = transform;
		
		// Every label on a player ship runs this same pass over the opponent and bot labels.
		if (controller.name == "Player1Ship" || controller.name == "Player2Ship")
		{
			if ((string)player == "Player1")
			{
				if (GameObject.FindWithTag("Player2Ship").renderer.isVisible)
					GameObject.Find("Player2NameText").guiText.enabled = true;
				else
					GameObject.Find("Player2NameText").guiText.enabled = false;
			}
			
			if ((string)player == "Player2")
			{
				if (GameObject.FindWithTag("Player1Ship").renderer.isVisible)
					GameObject.Find("Player1NameText").guiText.enabled = true;
				else
					GameObject.Find("Player1NameText").guiText.enabled = false;
			}
			
			for (var x = 1; x < agentNumber + 1; x++) 
			{
				if (GameObject.FindWithTag("Player1Bot" + x + "Ship").renderer.isVisible)
					GameObject.Find("Player1Bot" + x + "Name").guiText.enabled = true;
				else
					GameObject.Find("Player1Bot" + x + "Name").guiText.enabled = false;
				
				if (GameObject.FindWithTag("Player2Bot" + x + "Ship").renderer.isVisible)
					GameObject.Find("Player2Bot" + x + "Name").guiText.enabled = true;
				else
					GameObject.Find("Player2Bot" + x + "Name").guiText.enabled = false;
			}
		}
		
		if (clampToScreen)
		{
			// Only the local player's own label is placed here, so other labels with clamping on
			// keep their last position.
			if (((string)player == "Player1" && controller.name == "Player1Ship") || 
			    ((string)player == "Player2" && controller.name == "Player2Ship"))
			{
				var relativePosition = cameraTransform.InverseTransformPoint(controller.position);
				// A point behind the camera has negative z; forcing z to at least 1 keeps it in
				// front, so it still projects onto the screen instead of flipping.
				relativePosition.z = Mathf.Max(relativePosition.z, 1.0f);
				textTransform.position = cam.WorldToViewportPoint(cameraTransform.TransformPoint(relativePosition + offset));
				textTransform.position = new Vector3(Mathf.Clamp(textTransform.position.x, clampBorderSize, 1.0f - clampBorderSize), 
				                                     Mathf.Clamp(textTransform.position.y, clampBorderSize, 1.0f - clampBorderSize),
				                                     textTransform.position.z);
			}
		}
		else
		{
			textTransform.position = cam.WorldToViewportPoint(controller.position + offset);
		}
	}

	public virtual void  Main ()
	{
	}
}
