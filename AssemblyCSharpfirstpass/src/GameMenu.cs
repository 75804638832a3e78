/*
 * Draws the main menu and creates the shared static PlayerController that the join screen and
 * ConnectionManager use later. Each button plays a sound and switches which menu component on this
 * GameObject is enabled, while Quit ends the application.
 */
using UnityEngine;
using System.Net.Sockets;
using model;
using AssemblyCSharpfirstpass;
using Newtonsoft.Json;

public class GameMenu : MonoBehaviour {


    public GUISkin newSkin;


    public AudioClip buttonAudio;
    public AudioClip audio2;

    //static holders
    public static PlayerController playerController;
   
    void Start()
    {
        // Created once here; other screens then assign activePlayer, otherPlayer and gameName on
        // this instance.
        playerController = new PlayerController();
        
       

    }
    void OnGUI()
    {
        // The group origin is offset by half of the 300-pixel box to centre it; on a 1920x1080
        // screen it starts at (810, 390).
        GUI.BeginGroup(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 150, 1000, 1000));
        GUI.Box(new Rect(0, 0, 300, 300), new GUIContent(""));
        GUI.contentColor = Color.white;

        if (GUI.Button(new Rect(60, 75, 180, 40), new GUIContent("New Game")))
        {
            GetComponent<AudioSource>().PlayOneShot(buttonAudio);

            GameMenu gameMenu = GetComponent<GameMenu>();
            gameMenu.enabled = false;
            NewGame newGame = GetComponent<NewGame>();
            newGame.enabled = true;
        }
        if (GUI.Button(new Rect(60, 125, 180, 40), new GUIContent("Join Game")))
        {
            GetComponent<AudioSource>().PlayOneShot(audio2);
            JoinGame joinGame = GetComponent<JoinGame>();
            joinGame.enabled = true;
            GameMenu gameMenu = GetComponent<GameMenu>();
            gameMenu.enabled = false;
        }

        if (GUI.Button(new Rect(60, 175, 180, 40), new GUIContent("Quit")))
        {
            GetComponent<AudioSource>().PlayOneShot(buttonAudio);
            Application.Quit();
        }

        GUI.EndGroup();

    }

}
