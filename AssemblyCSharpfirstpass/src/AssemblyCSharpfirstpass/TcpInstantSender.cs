/*
 * Opens a TCP connection to a fixed host and port at construction and writes ASCII messages on it.
 * A message is written either directly on the caller's thread, or on a worker thread that then
 * waits for one reply. Replies are handed over through comingData and newData, which the caller
 * polls and clears.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AssemblyCSharpfirstpass
{
    public class TcpInstantSender : MonoBehaviour
    {
        private Thread sentT;

        public bool newData;
        public string comingData;

        private TcpClient tcpClient;
        private NetworkStream stream;

        public TcpInstantSender(string ip, int port)
        {
            // The connection is made here, so the constructor throws if nothing is listening on
            // the port.
            tcpClient = new TcpClient(ip, port);
            stream = tcpClient.GetStream();
        }

        public void stopWorking()
        {
            tcpClient.Close();
            stream.Close();           
            if (sentT != null)
            {
                sentT.Join();
            }
        }

        public void sendData(string msg)
        {
            Byte[] sendBytes = Encoding.ASCII.GetBytes(msg);
            stream.Write(sendBytes, 0, sendBytes.Length);
            stream.Flush();
        }

        public void sendAndGetData(string msg)
        {
            sentT = new Thread(() => sendAndListenThread(msg)); //delagating argument
            sentT.Start();
        }

        public void sendAndListenThread(string msg)
        {
            try
            {
                Byte[] sendBytes = Encoding.ASCII.GetBytes(msg);
                stream.Write(sendBytes, 0, sendBytes.Length);
                stream.Flush();

                // start lister too --- RPC
                Byte[] bytesFrom = new Byte[102400];
                String dataFromClient = String.Empty;
                int noOfBytesRead = stream.Read(bytesFrom, 0, bytesFrom.Length);
                dataFromClient = System.Text.Encoding.ASCII.GetString(bytesFrom, 0, noOfBytesRead);

                print(dataFromClient);
                this.comingData = dataFromClient;
                this.newData = true;
            }
            catch (Exception e)
            {
                print(e);
            }
        }
    }
}
