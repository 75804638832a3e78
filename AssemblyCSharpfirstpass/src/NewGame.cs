/*
 * Draws the host's game setup form and, on Create Game, turns the entries into the shared
 * GameMenu.playerController state and enables WaitGame in place of this screen. Start fills the
 * map and craft texture arrays, then launches eleron_win32.bat with "execute H" from the
 * executable\eleron folder without a window. OnGUI runs several times per frame, so the fields,
 * grids and PlayerPrefs writes repeat on every pass, while a button block acts only on the pass
 * that reports its click. Create Game sets up both GlobalUser records, sends the create event to
 * port 20000, and then registers both bot tables.
 */
using UnityEngine;
using System;
using AssemblyCSharpfirstpass;

public class NewGame : MonoBehaviour
{
    public GUISkin newSkin;

    public AudioClip buttonAudio;
    public AudioClip audio2;

    //maps
    public Texture texture1;
    public Texture texture2;
    public Texture texture3;
    //spacecraft
    public Texture scraft1;
    public Texture scraft2;
    public Texture scraft3;

    public string playerName;
    public string gameName;
    public string agentNumber;
    public int gridInt;
    public int imageInt;
    public int spaceCraftInt;
    public Texture[] images;
    public Texture[] sCraft;

    GlobalUser hostPlayer;
    private string[] levels = new string[] {"Easy", "Medium", "Hard"};

    void Start()
    {
        // Grid cells 0 to 2 map to these textures, so imageInt becomes mapId and spaceCraftInt
        // becomes spacecraftId below.
        this.images = new Texture[3];
        this.sCraft = new Texture[3];
        this.images[0] = texture1;
        this.images[1] = texture2;
        this.images[2] = texture3;
        this.sCraft[0] = scraft1;
        this.sCraft[1] = scraft2;
        this.sCraft[2] = scraft3;

        hostPlayer = new GlobalUser();

        // start simulator
        System.Diagnostics.Process p = null;
        try
        {
            // The relative folder resolves against the current directory. A launch failure is only
            // written to the console, so the form still opens.
            string path = @"executable\eleron";
            p = new System.Diagnostics.Process();
            p.StartInfo.WorkingDirectory = path;
            p.StartInfo.FileName = "eleron_win32.bat";
            p.StartInfo.Arguments = @"execute H";
            p.StartInfo.CreateNoWindow = true;

            p.Start();
        }
        catch (Exception Ex)
        {
            Console.WriteLine("Exception Occurred :{0},{1}", Ex.Message, Ex.StackTrace);
        }
    }

    void OnGUI()
    {
        PlayerPrefs.SetString("player", "Player1");  
        GUI.BeginGroup(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 250, 500, 500));
        GUI.Box(new Rect(0, 0, 500, 500), string.Empty);

        GUI.Box(new Rect(10, 10, 100, 25), "Player Name:");
        playerName = GUI.TextField(new Rect(120, 10, 75, 25), playerName, 50);
        PlayerPrefs.SetString("PlayerName", playerName);

        GUI.Box(new Rect(10, 40, 100, 25), "Game Name:");
        gameName = GUI.TextField(new Rect(120, 40, 75, 25), gameName, 50);
        PlayerPrefs.SetString("GameName", gameName);

        GUI.Box(new Rect(10, 70, 100, 25), "Agent Number:");
        // The one-character limit leaves a single character; Create Game turns anything but a
        // digit from 0 to 9 into 0.
        agentNumber = GUI.TextField(new Rect(120, 70, 20, 25), agentNumber, 1);

        GUI.Box(new Rect(10, 120, 100, 25), "Difficulty:");

        gridInt = GUI.SelectionGrid(new Rect(120, 120, 180, 25), gridInt, levels, 3);

        GUI.Box(new Rect(10, 150, 100, 25), "Map:");

        imageInt = GUI.SelectionGrid(new Rect(120, 150, 180, 75), imageInt, images, 3);

        GUI.Box(new Rect(10, 230, 100, 25), "Space Craft:");

        spaceCraftInt = GUI.SelectionGrid(new Rect(120, 230, 180, 75), spaceCraftInt, sCraft, 3);

        // Rect(x,y,w,h)
        if (GUI.Button(new Rect(50, 450, 180, 40), new GUIContent("Create Game")))
        {

            audio.PlayOneShot(buttonAudio);

            // switch GUIs
            NewGame n = GetComponent<NewGame>();
            n.enabled = false;
            WaitGame wg = GetComponent<WaitGame>();
            wg.enabled = true;

            // create the logged user
            // Host player grabbs the agent number from his input                                   
            hostPlayer.playerName = this.playerName;
            GameMenu.playerController.gameName = this.gameName;
            
            
            //------------------------ danger ------------------------------------
            int agents;
            if (!Int32.TryParse(this.agentNumber, out agents))
            {
                this.agentNumber = "0";
            }
            //--------------------------------------------------------------------
            GameMenu.playerController.agentNumber = this.agentNumber;
            hostPlayer.spacecraftId = this.spaceCraftInt;
            hostPlayer.playerTag = "Player1";
            hostPlayer.porticoReceivePort = 2000;
            hostPlayer.porticoSendPort = 2001;
            hostPlayer.setTag();
            GameMenu.playerController.mapId = this.imageInt;
            GameMenu.playerController.activePlayer = hostPlayer;

            // create the other client player, the guest
            GlobalUser guestPlayer = new GlobalUser();
            GameMenu.playerController.gameName = this.gameName;
            guestPlayer.playerTag = "Player2";
            guestPlayer.porticoReceivePort= 2009;
            guestPlayer.porticoSendPort = 2010;
            guestPlayer.setTag();
            // The other player starts NOT_READY; WaitGame enables its Start button only after a
            // NEW_PLAYER message sets this to READY.
            guestPlayer.status = model.GameEvent.NOT_READY;


            GameMenu.playerController.otherPlayer = guestPlayer;

            //send create game event
            string createEventJSON = GameMenu.playerController.createGameEvent();
            // The constructor makes the connection, so with nothing listening on port 20000 this
            // block throws here and the bots below are not registered.
            TcpInstantSender tis = new TcpInstantSender("localhost", 20000);
            tis.sendData(createEventJSON);

            // we should register these agets as actors
            for (int i = 1; i <= Convert.ToInt32(this.agentNumber); i++)
            {
                // agent1-2-3 //bots for ally
                model.UserData ud = new model.UserData();
                ud.id = "Player1Bot" + i + "Ship";
                GameMenu.playerController.allyBots.Add(ud.id, ud);
            }

            for (int i = 1; i <= Convert.ToInt32(this.agentNumber); i++)
            {
                // agent1-2-3 //bots for enemy
                model.UserData ud = new model.UserData();
                ud.id = "Player2Bot" + i + "Ship";
                GameMenu.playerController.enemyBots.Add(ud.id, ud);
            }
        }

        if (GUI.Button(new Rect(250, 450, 180, 40), new GUIContent("Back")))
        {
            audio.PlayOneShot(buttonAudio);

            // switch GUIs
            NewGame n = GetComponent<NewGame>();
            n.enabled = false;
            GameMenu m = GetComponent<GameMenu>();
            m.enabled = true;
        }

        GUI.EndGroup();

 
    }
    
}
