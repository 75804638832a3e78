/*
 * Host's waiting screen. Start listens on port 20001, and any connection there marks the host
 * READY. On the first READY pass, OnGUI opens a listener on port 50000 that waits for the joiner,
 * records its NEW_PLAYER message and answers with the host's name, craft, map and agent count.
 * Once the other player is READY, the Start button sends START_TYPE to port 20000 and loads scene
 * index 2.
 */
using UnityEngine;
using System;
using model;
using Newtonsoft.Json;
using AssemblyCSharpfirstpass;

public class WaitGame : MonoBehaviour
{
    public string status;
    public string playerName;

    public AudioClip buttonAudio;

    private TcpInstantReceiver statusReceiver;
    private TcpInstantReceiver gameChannel;
    private Boolean hostInitiatedGameChannel;


    void Start()
    {
        // init variables
        this.playerName = GameMenu.playerController.activePlayer.playerName;
        this.status = GameMenu.playerController.activePlayer.status; // not_ready default for host

        // listen for the subscribe service to be ready
        this.statusReceiver = new TcpInstantReceiver("127.0.0.1", 20001);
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

        // init game channel to send the host player info to the other player
        if (this.status == GameEvent.READY && !this.hostInitiatedGameChannel)
        {
            // The flag is set first so later GUI passes never build a second listener on port
            // 50000.
            this.hostInitiatedGameChannel = true;
            this.gameChannel = new TcpInstantReceiver("127.0.0.1", 50000);
            
            GameEvent gameEvent = new GameEvent();
            gameEvent.eventType = GameEvent.HOST_PLAYER;
            gameEvent.agentNumber = GameMenu.playerController.agentNumber;
            gameEvent.mapId = GameMenu.playerController.mapId;
            gameEvent.nickName = GameMenu.playerController.activePlayer.playerName;
            gameEvent.spacecraftId = GameMenu.playerController.activePlayer.spacecraftId;
            string gameEventString = gameEvent.serializeToJSON();
            // The reply is sent back on the joiner's connection right after its message is read.
            this.gameChannel.getAndSendData(gameEventString);
        }

        // wait for the other player to join
        if (this.hostInitiatedGameChannel && this.gameChannel.newData)
        {
            // Messages of any other type are dropped, but they still clear the flag below.
            var coming = JsonConvert.DeserializeObject<GameEvent>(this.gameChannel.comingData);

            if (coming.eventType == GameEvent.NEW_PLAYER)
            {
                GameMenu.playerController.otherPlayer.status = GameEvent.READY;
                GameMenu.playerController.otherPlayer.playerName = coming.nickName;
                GameMenu.playerController.otherPlayer.spacecraftId = coming.spacecraftId;
            }
            
            this.gameChannel.newData = false;
        }

        /// --- UI ---
        GUI.Label(new Rect(10, 10, 100, 30), this.playerName + " ");
        GUI.Box(new Rect(110, 10, 200, 30), this.status);

        // Player2 info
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
            WaitGame wg = GetComponent<WaitGame>();
            wg.enabled = false;
            NewGame ng = GetComponent<NewGame>();
            ng.enabled = true;           
        }

        // GUI.enabled greys out every control drawn after it, so Start can be clicked only when
        // the other player is READY.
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
            WaitGame wg = GetComponent<WaitGame>();
            wg.enabled = false;
            TcpInstantSender tis = new TcpInstantSender("localhost", 20000);
            tis.sendData(GameEvent.START_TYPE);

            // load Scene3 - TheNight
            Application.LoadLevel(2); // scene3
        }
    }

    void OnApplicationQuit()
    {
        try
        {
            // statusReceiver is stopped first, so it is closed even when the game channel was
            // never opened and the second call ends in the catch.
            this.statusReceiver.stopWorking();
            this.gameChannel.stopWorking();
        }
        catch (Exception e)
        {
            print(e);
        }
    }
}
