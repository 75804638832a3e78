/*
 * Accepts one TCP connection on a worker thread and reads one message from it; getAndSendData then
 * also writes a reply on the same stream. The constructor binds and starts the listener, so the
 * port is held from creation onward. Results reach the GUI thread through comingData and newData,
 * which the caller polls on each OnGUI pass and resets to false itself.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using UnityEngine;

namespace AssemblyCSharpfirstpass
{
    // shortlived - listens only one req
    public class TcpInstantReceiver : MonoBehaviour
    {
        private TcpListener tcpListener;
        private NetworkStream stream;

        private Thread listenT;
        private Thread sentT;

        public bool newData;
        public string comingData;

        public TcpInstantReceiver(string ip, int port)
        {
            IPAddress localAdd = IPAddress.Parse(ip);
            tcpListener = new TcpListener(localAdd, port);
            tcpListener.Start();
            newData = false;
        }

        public void stopWorking()
        {
            // Stopping the listener makes a blocked AcceptTcpClient throw into the thread's catch,
            // so the Join calls below can return.
            tcpListener.Stop();
            if (listenT != null)
            {
                listenT.Join();
            }
            if (sentT != null)
            {
                sentT.Join();
            }
        }

        public void getData()
        {
            listenT = new Thread(new ThreadStart(this.listenThread));
            listenT.Start();
        }

        public void listenThread()
        {
            try
            {
                using TcpClient clientSocket = tcpListener.AcceptTcpClient();
                stream = clientSocket.GetStream();
                Byte[] bytesFrom = new Byte[1024];
                String dataFromClient = String.Empty;
                // A single Read takes at most 1024 bytes, so only that much of a longer message is
                // kept. A peer that closes without sending gives an empty string.
                int noOfBytesRead = stream.Read(bytesFrom, 0, bytesFrom.Length);
                dataFromClient = System.Text.Encoding.ASCII.GetString(bytesFrom, 0, noOfBytesRead);

                // comingData is set before newData so that a poller seeing the flag finds the
                // text.
                this.comingData = dataFromClient;
                this.newData = true;
            }
            catch (Exception e)
            {
                print(e);
            }           
        }

        public void getAndSendData(string msg)
        {           
            sentT = new Thread(() => listenAndSendThread(msg)); //delagating argument
            sentT.Start();
        }

        public void listenAndSendThread(string msg)
        {
            try
            {
                using TcpClient clientSocket = tcpListener.AcceptTcpClient();
                stream = clientSocket.GetStream();
                Byte[] bytesFrom = new Byte[1024];
                String dataFromClient = String.Empty;
                int noOfBytesRead = stream.Read(bytesFrom, 0, bytesFrom.Length);
                dataFromClient = System.Text.Encoding.ASCII.GetString(bytesFrom, 0, noOfBytesRead);

                this.comingData = dataFromClient;
                this.newData = true;

                // The reply goes out only after the request is read, which lets the connecting
                // side send first and then block on its own Read.
                Byte[] sendBytes = Encoding.ASCII.GetBytes(msg);
                stream.Write(sendBytes, 0, sendBytes.Length);
                stream.Flush();
            }
            catch (Exception e)
            {
                print(e);
            }           
        }
    }
}
