/*
 * Shows the join screen, collects the player's name, the game name and a spacecraft choice, and on
 * Join prepares both player records and announces the join. Start builds the selection textures
 * and launches a helper batch process. Join fills the shared PlayerController with this player as
 * Player2 and the host as Player1. It then hands over to WaitGameFromJoin and sends the join event
 * JSON over TCP to localhost port 30000.
 */
using UnityEngine;
using System.Diagnostics;
using System;

using System.Net.Sockets;
using model;
using Newtonsoft.Json;
using AssemblyCSharpfirstpass;


public class JoinGame : MonoBehaviour
{


    public GUISkin newSkin;

    public AudioClip buttonAudio;
    public AudioClip audio2;


    public Texture scraft1;
    public Texture scraft2;
    public Texture scraft3;



    public string playerName;
    public string gameName;
    public int spaceCraftInt;


    public Texture[] sCraft;

    private GlobalUser userPlayer;
    Process proc;    
	
	

    void Start()
    {
        // These three textures back the SelectionGrid, so spaceCraftInt ranges from 0 to 2 and
        // becomes spacecraftId on Join.
        sCraft = new Texture[3];
        sCraft[0] = scraft1;
        sCraft[1] = scraft2;
        sCraft[2] = scraft3;

        userPlayer = new GlobalUser();

        try
        {




            string path = "executable\\eleron";
            proc = new Process();
            // The batch file runs from this relative working directory with the argument string
            // shown; a start failure is only written to the console.
            proc.StartInfo.WorkingDirectory = path;
            proc.StartInfo.FileName = "eleron_win32.bat";
            proc.StartInfo.Arguments = "execute U";
            proc.StartInfo.CreateNoWindow = true;
            proc.Start();



        }
        catch (System.Exception e)
        {
            Console.WriteLine("Exception Occurred :{0},{1}", e.Message, e.StackTrace);
        }



    }
    void OnGUI()
    {

        // OnGUI can run several times per frame, so these preferences are rewritten again and
        // again, keeping PlayerName2 in step with the text field.
        PlayerPrefs.SetString("player","Player2");
        GUI.BeginGroup(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 250, 500, 500));
        GUI.Box(new Rect(0, 0, 500, 500), string.Empty);
		
        GUI.Box(new Rect(10, 10, 100, 25), "Player Name:");
        playerName = GUI.TextField(new Rect(120, 10, 75, 25), playerName, 50);
        PlayerPrefs.SetString("PlayerName2", playerName);

        GUI.Box(new Rect(10, 40, 100, 25), "Connect Game:");
        gameName = GUI.TextField(new Rect(120, 40, 75, 25), gameName, 50);

        GUI.Box(new Rect(10, 70, 100, 25), "Game List:");
        GUI.Label(new Rect(120, 70, 150, 150), "Game1\nGame2\nGame3\nGame4");

        GUI.Box(new Rect(10, 150, 100, 25), "Space Craft:");
        spaceCraftInt = GUI.SelectionGrid(new Rect(120, 150, 180, 75), spaceCraftInt, sCraft, 3);

        if (GUI.Button(new Rect(50, 450, 180, 40), " Join "))
        {
            GetComponent<AudioSource>().PlayOneShot(buttonAudio);
            JoinGame joinGame = GetComponent<JoinGame>();
            joinGame.enabled = false;
            WaitGameFromJoin waitGameFromJoin = GetComponent<WaitGameFromJoin>();
            waitGameFromJoin.enabled = true;


            GameMenu.playerController.gameName = gameName;
            
            userPlayer.playerName = playerName;
            userPlayer.spacecraftId = spaceCraftInt;
            userPlayer.playerTag = "Player2";
            // The joiner's ports differ from the host's 2000 and 2001; ConnectionManager later
            // opens its sockets on these activePlayer values.
            userPlayer.porticoReceivePort = 2009;
            userPlayer.porticoSendPort = 2010;
            userPlayer.setTag();
            GameMenu.playerController.activePlayer = userPlayer;


            // The host record uses a fixed tag and fixed ports and starts as NOT_READY; only the
            // game name comes from the input.
            GlobalUser hostPlayer = new GlobalUser();
            GameMenu.playerController.gameName = gameName;
            hostPlayer.playerTag = "Player1";
            hostPlayer.porticoReceivePort = 2000; 
            hostPlayer.porticoSendPort = 2001;
            hostPlayer.setTag();
            hostPlayer.status = GameEvent.NOT_READY;
            GameMenu.playerController.otherPlayer = hostPlayer;

            // joinGameEvent runs on the controller state set just above, so it must come after
            // these assignments.
            string joinEventJSON =  GameMenu.playerController.joinGameEvent();
            
            TcpInstantSender mySender = new TcpInstantSender("localhost", 30000);
            
            mySender.sendData(joinEventJSON);


        }

        if (GUI.Button(new Rect(250, 450, 180, 40), "Back"))
        {
            GetComponent<AudioSource>().PlayOneShot(buttonAudio);
            JoinGame joinGame = GetComponent<JoinGame>();
            joinGame.enabled = false;
            GameMenu gameMenu = GetComponent<GameMenu>();
            gameMenu.enabled = true;
        }

        GUI.EndGroup();
    }
}
