/*
 * Streams this player's state to a local UDP endpoint every frame and applies the opponent's state
 * as it arrives. Start reads tags and ports from GameMenu.playerController, so activePlayer and
 * otherPlayer must be filled before this component starts. Update packs the active player and
 * allied bots into a Container and sends it as JSON. If the listener thread has flagged new data,
 * Update then moves the opponent's objects and stores the enemy bot records. The thread and Update
 * share comingData and newDataArrived, and the thread loops until it receives "exit" or connected
 * is cleared.
 */
using UnityEngine;
using System;
using System.Text;
// TCP connection libraries
using System.Net;
using System.Net.Sockets;
using System.Threading;
using model;
using Newtonsoft.Json;
using AssemblyCSharpfirstpass;

public class ConnectionManager : MonoBehaviour
{
   // Public variables
    public string ServerIP = "127.0.0.1";
    public int RECEIVE_PORT = 2000;
    public int SEND_PORT = 2001;
    public string handshake = "I am connected.";

    private Container opponentDataContainer;
    private Container myDataContainer;

    public IPEndPoint ipEp;
    public Socket sendConnection;
    public UdpClient receiveConnection;
    public byte[] data;
    
    public bool connected;
    
    private Thread listenSocket;
    
    public string host;
    public string guest;
    
    public string comingData;
    public bool newDataArrived = false;


    void Start()
    {


        host = GameMenu.playerController.activePlayer.playerTag;
        guest= GameMenu.playerController.otherPlayer.playerTag;
        RECEIVE_PORT = GameMenu.playerController.activePlayer.porticoReceivePort;
        SEND_PORT = GameMenu.playerController.activePlayer.porticoSendPort; 

        // Create sending socket
        sendConnection = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        ipEp = new IPEndPoint(IPAddress.Parse(ServerIP), SEND_PORT);

        // Create receiving socket
        receiveConnection = new UdpClient();
        IPEndPoint receive_ipEp = new IPEndPoint(IPAddress.Parse(ServerIP), RECEIVE_PORT);
        // Connect sets the default destination for the Send below, and the listener thread later
        // receives on this same client.
        receiveConnection.Connect(receive_ipEp);

        opponentDataContainer = new Container();
        myDataContainer = new Container();
        myDataContainer.user = new UserData();
        
        
        comingData = null;
        data = new byte[1024];

        try
        {
            // Send handshake to start two way communitcation
            byte[] data = System.Text.Encoding.ASCII.GetBytes(handshake);
            receiveConnection.Send(data, data.Length);

            connected = true;


            // Start to listen incoming messages from UdpClint
            listenSocket = new Thread(new ThreadStart(SocketListener));

            listenSocket.Start();

            
        }
        catch (Exception e)
        {
            System.Console.WriteLine(e.ToString());
        }
    }

	void Update ()
    {

        // The container is reused across frames, so the bot list is cleared before refilling;
        // otherwise agents would pile up in every message.
        myDataContainer.aiAgents.Clear();

        myDataContainer.user = GameMenu.playerController.activePlayer.getUserData();
        foreach (var pair in GameMenu.playerController.allyBots)
        {
           myDataContainer.aiAgents.Add(pair.Value);
        }

        //set isFired == 0
        GameMenu.playerController.activePlayer.isFired = 0;
        // The flag was reset above, but getUserData had already copied it into the record, so this
        // frame still carries the shot.
        string json = JsonConvert.SerializeObject(myDataContainer);
        sendPlayerData(json);


        if(newDataArrived)
        {
            newDataArrived = false;
            opponentDataContainer = JsonConvert.DeserializeObject<Container>(comingData);
            // The sender's id is replaced with the local tag for the other player, so setUserData
            // moves "Player1" and "Player1Ship" on the joiner whatever id arrived.
            opponentDataContainer.user.id = GameMenu.playerController.otherPlayer.playerTag;
            GlobalUser.setUserData(opponentDataContainer.user, false);

            GameMenu.playerController.otherPlayer.isFired = opponentDataContainer.user.isFired;

            foreach (UserData ud in opponentDataContainer.aiAgents)
            {
                // Indexer assignment adds a new bot or overwrites the earlier record with the same
                // id.
                GameMenu.playerController.enemyBots[ud.id] = ud;
            }

        }




    }
   
    // Function thats listen incoming messages from UdpClient
    void SocketListener()
    {
        
        IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);

        // Listen from UdpClient to get a sender ip-address
        while (connected)
        {
            byte[] receiveBytes = receiveConnection.Receive(ref RemoteIpEndPoint);
            comingData = Encoding.ASCII.GetString(receiveBytes);
            // "exit" ends the loop and is not treated as game data; any other payload is flagged
            // for the next Update.
            newDataArrived = comingData != "exit";

            if (comingData == "exit")
            {
                connected = false;
            }

                    
        }
        receiveConnection.Close();

        return;
    }

    public void getRTIData()
    {

    }
	
	// Function sends gameData to the server with Socket connection
	public void sendPlayerData(string goingData)
    {
        // Convert string data to byte array
        if (goingData != null  )
        {
            data = Encoding.ASCII.GetBytes(goingData);
            
            sendConnection.SendTo(data, data.Length, SocketFlags.None, ipEp);
        }
        
            
    }
    void printJavaMessage(string message)
    {
        print("JavaSide: " + message);
    }

    /*
     * function- onApplicationQuit call when closing game it turn off threads and socket and before that
     * it close socket connection
     */
    void OnApplicationQuit()
    {
        // Clearing connected ends the listener loop once its current Receive returns; closing the
        // sockets and aborting the thread cover a listener still blocked, and any exception is
        // printed.
        connected = false;

        try
        {
            sendConnection.Close();
            receiveConnection.Close();
            this.listenSocket.Abort();
        }
        catch (System.Exception e)
        {
            print(e.ToString());
        }

    }
}
