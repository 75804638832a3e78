/*
 * Joiner's waiting screen, mirroring the host's. Start listens on port 30001, and any connection
 * there marks this player READY. On the first READY pass it connects to the host's listener on
 * port 50000 and sends a NEW_PLAYER message with its name and craft, and a worker thread waits for
 * the host's reply. The reply fills in the host as otherPlayer, copies the map and agent count,
 * and registers the bots once. Start becomes usable once the host is READY; it sends START_TYPE to
 * port 30000 and loads scene index 2.
 */
using UnityEngine;
using System;
using model;
using AssemblyCSharpfirstpass;
using Newtonsoft.Json;

public class WaitGameFromJoin : MonoBehaviour
{
    public Boolean isBotsCreated;

    public string status;
    public string playerName;

    public AudioClip buttonAudio;

    public TcpInstantReceiver statusReceiver;
    public TcpInstantSender gameChannel;
    private Boolean userInitiatedGameChannel;

    void Start()
    {
        // init variables
        this.playerName = GameMenu.playerController.activePlayer.playerName;
        this.status = GameMenu.playerController.activePlayer.status; // not_ready default for host

        // listen for the subscribe service to be ready
        this.statusReceiver = new TcpInstantReceiver("127.0.0.1", 30001);
        this.statusReceiver.getData();
    }

    void OnGUI()
    {
        // listen for the subscribe service to be ready
        if (this.statusReceiver.newData)
        {
            this.status = GameEvent.READY;
            this.statusReceiver.newData = false;
        }

        // init game channel to send the other player info
        if (this.status == GameEvent.READY && !this.userInitiatedGameChannel)
        {
            this.userInitiatedGameChannel = true;
            
            // The constructor connects at once, so the host's listener on port 50000 must already
            // be up.
            this.gameChannel = new TcpInstantSender("127.0.0.1", 50000);
            GameEvent gameEvent = new GameEvent();
            gameEvent.eventType = GameEvent.NEW_PLAYER;
            gameEvent.nickName = GameMenu.playerController.activePlayer.playerName;
            gameEvent.spacecraftId = GameMenu.playerController.activePlayer.spacecraftId;
            string gameEventString = gameEvent.serializeToJSON();
            this.gameChannel.sendAndGetData(gameEventString);
        }

        if (this.userInitiatedGameChannel && this.gameChannel.newData)
        {
            // comingData holds the host's HOST_PLAYER JSON, read in one Read by the sender's
            // worker thread.
            var coming = JsonConvert.DeserializeObject<GameEvent>(this.gameChannel.comingData);

            //for new player//other player = host
            if (coming.eventType == GameEvent.HOST_PLAYER)
            {
                GameMenu.playerController.otherPlayer.status = GameEvent.READY;
                GameMenu.playerController.otherPlayer.playerName = coming.nickName;
                GameMenu.playerController.otherPlayer.spacecraftId = coming.spacecraftId;
                
                GameMenu.playerController.mapId = coming.mapId;
                GameMenu.playerController.agentNumber = coming.agentNumber;
            }
            
            // isBotsCreated keeps the tables from being filled twice, which Dictionary.Add would
            // reject for repeated ids.
            if (!isBotsCreated)
            {
                isBotsCreated = true;
                // we should register these agets as actors
                for (int i = 1; i <= Convert.ToInt32(GameMenu.playerController.agentNumber); i++)
                {
                    // agent1-2-3 //bots for ally
                    model.UserData ud = new model.UserData();
                    ud.id = "Player2Bot" + i + "Ship";
                    GameMenu.playerController.allyBots.Add(ud.id, ud);
                }
            
                for (int i = 1; i <= Convert.ToInt32(GameMenu.playerController.agentNumber); i++)
                {
                    // agent1-2-3 //bots for enemy
                    model.UserData ud = new model.UserData();
                    ud.id = "Player1Bot" + i + "Ship";
                    GameMenu.playerController.enemyBots.Add(ud.id, ud);
                }
            }            

            this.gameChannel.newData = false;
        }

        /// --- UI ---
        GUI.Label(new Rect(10, 10, 100, 20), this.playerName + " ");
        GUI.Box(new Rect(110, 10, 200, 20), this.status);
        // Player1 info
        if (GameMenu.playerController.otherPlayer.status == GameEvent.READY)
        {
            GUI.Label(new Rect(10, 50, 100, 30), GameMenu.playerController.otherPlayer.playerName + " ");
            GUI.Box(new Rect(110, 50, 200, 30), GameMenu.playerController.otherPlayer.status);
        }

        // Rect(x,y,w,h)
        if (GUI.Button(new Rect(50, 450, 180, 40), new GUIContent("Back")))
        {
            audio.PlayOneShot(buttonAudio);

            // switch GUIs
            WaitGameFromJoin wgfj = GetComponent<WaitGameFromJoin>();
            wgfj.enabled = false;
            NewGame ng = GetComponent<NewGame>();
            ng.enabled = true;
        }

        // Everything drawn after this is greyed out until the host is READY.
        if (GameMenu.playerController.otherPlayer.status == GameEvent.READY)
        {
            GUI.enabled = true;
        }
        else
        {
            GUI.enabled = false;
        }

        if (GUI.Button(new Rect(250, 450, 180, 40), new GUIContent(" Start "))
            && GameMenu.playerController.otherPlayer.status == GameEvent.READY)
        {
            audio.PlayOneShot(buttonAudio);

            // switch GameUI to PlayUI
            WaitGameFromJoin wgfj = GetComponent<WaitGameFromJoin>();
            wgfj.enabled = false;
            TcpInstantSender tis = new TcpInstantSender("localhost", 30000);
            tis.sendData(GameEvent.START_TYPE);

            // load Scene3 - TheNight
            Application.LoadLevel(2); // scene3
        }
    }

    void OnApplicationQuit()
    {
        try
        {
            // statusReceiver is stopped first, so it closes even when gameChannel was never
            // created and the second call ends in the catch.
            this.statusReceiver.stopWorking();
            this.gameChannel.stopWorking();
        }
        catch (Exception e)
        {
            print(e);
        }
    }

}
