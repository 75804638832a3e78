/*
 * Sets up the Player2 ship model in Start by deactivating the parts of the craft designs that were
 * not chosen. For designs 1 and 2 it also moves the two outer core emitters, using the same
 * offsets as for Player1.
 */
using UnityEngine;

[System.Serializable]
public class SpaceCraftSelection2 : MonoBehaviour {

  public int selection;

  public void Start()
  {
    selection = 0;

       // When the active player is Player1, the other player's id is used; otherwise the active
       // player's own id is used.
       if(GameMenu.playerController.activePlayer.playerTag == "Player1")
       selection = GameMenu.playerController.otherPlayer.spacecraftId;
       else
       selection = GameMenu.playerController.activePlayer.spacecraftId;

       // Design 0 keeps the Player2_object parts and hides both fighters.
       if(selection == 0)

       {
          GameObject.Find("Player2Fighter1").active = false;
          GameObject.Find("Player2Fighter2").active = false;
       }

      // Design 1 keeps only Fighter1 and moves the core emitters to fit it.
      if(selection == 1){

          GameObject.Find("Player2_object_1").active = false;
          GameObject.Find("Player2_object_2").active = false;
          GameObject.Find("Player2_object_3").active = false;
          GameObject.Find("Player2_object_4").active = false;
          GameObject.Find("Player2Fighter2").active = false;

          Vector3 vec1 = new Vector3(9.035f,1.468f,-0.954f);
          Vector3 vec2 = new Vector3(9.043f,1.524f,1.0951f);

          GameObject.Find("Player2OuterCoreLeft").transform.localPosition = vec1;
          GameObject.Find("Player2OuterCoreRight").transform.localPosition = vec2;

      }

      // Design 2 keeps only Fighter2; an id outside 0 to 2 changes nothing.
      if(selection == 2){

          GameObject.Find("Player2_object_1").active = false;
          GameObject.Find("Player2_object_2").active = false;
          GameObject.Find("Player2_object_3").active = false;
          GameObject.Find("Player2_object_4").active = false;
          GameObject.Find("Player2Fighter1").active = false;

          Vector3 vec3 = new Vector3(10.97636f,3.839311f,-5.243957f);
          Vector3 vec4 = new Vector3(10.79188f,3.592215f,5.246533f);

          GameObject.Find("Player2OuterCoreLeft").transform.localPosition = vec3;
          GameObject.Find("Player2OuterCoreRight").transform.localPosition = vec4;

      }
  }


	public void Main () {}

} // SpaceCraftSelection2 class
