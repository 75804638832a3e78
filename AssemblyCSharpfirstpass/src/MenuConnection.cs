/*
 * Sends one-off menu messages to a UDP server and logs the reply. createNewGame and joinGame
 * overwrite handshake with a JSON-style text carrying the game name that Start loaded from
 * PlayerPrefs. sendEvent then opens a fresh socket, sends that text to ServerIP:PORT, blocks until
 * one datagram comes back, and closes the socket.
 */
using UnityEngine;
// TCP connection library
using System.Net;
using System.Net.Sockets;

/** nt:It sends event to Menu.Controller and then gets response
 * 
 * */


public class MenuConnection : MonoBehaviour {

    public string ServerIP = "127.0.0.1";
    public int PORT = 2002;
    public string handshake = "I am connected";
    public string gameName;

    public Socket connection;
    public IPEndPoint ipEp;
    public IPEndPoint sendEp;
    public EndPoint remote;
    public byte[] data;
    public string comingData;
    
    void Start () {
        gameName = PlayerPrefs.GetString("GameName");
        print(gameName);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void sendEvent()
    {
        data = new byte[1024];
        connection = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        ipEp = new IPEndPoint(IPAddress.Parse(ServerIP), PORT);
        sendEp = new IPEndPoint(IPAddress.Parse(ServerIP), 0);

        remote = sendEp;

        data = new byte[1024];

        try
        {
            // Send connection trial with handshake
            data = System.Text.Encoding.ASCII.GetBytes(handshake);
            connection.SendTo(data, data.Length, SocketFlags.None, ipEp);
            data = new byte[1024];
            // ReceiveFrom blocks the calling thread until a reply arrives; at most 1024 bytes are
            // read, and only the received count is decoded.
            int receivedData = connection.ReceiveFrom(data, ref remote);
            comingData = System.Text.Encoding.ASCII.GetString(data, 0, receivedData);

            // check success from the Menu.Controller
            Debug.Log(comingData);

        }
        catch (System.Exception e)
        {
            System.Console.WriteLine(e.ToString());
        }

        connection.Close();
    }


    public void createNewGame()
    {

        // sendEvent transmits whatever handshake holds, so this assignment is what picks the
        // message type.
        handshake = "{\"type\":\"create\", \"value\":" + gameName  +"}";
        this.sendEvent();
    }
    public void joinGame()
    {

        handshake = "{\"type\":\"join\", \"value\":" + gameName + "}";
        this.sendEvent();
    }
    void printJavaMessage(string message)
    {
        print("[Menu]JavaSide: " + message);
    }
}
