/*
 * Stand-in for eleron, the middleware that bridges the game to an outside simulation server; not
 * the middleware. One process serves both players on this machine and is started by hand:
 * - TCP 20000 (host) and 30000 (joiner) read one message a connection: CREATE, JOIN or START.
 *   CREATE signals READY to the host on 20001; JOIN signals READY to the joiner on 30001 once a
 *   host has been signalled and has had time to open its player channel on 50000.
 * - UDP: each side handshakes on its receive port (host 2000, joiner 2009) and sends its data to
 *   its send port (2001, 2010); data is relayed to the other side from that side's receive port.
 * - UDP 2002 answers each menu controller event with what it received.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace eleron
{
    public static class Middleware
    {
        static readonly object gate = new object();
        static bool started;
        static readonly SemaphoreSlim hostsReady = new SemaphoreSlim(0);
        static DateTime hostReadyAt;
        static EndPoint hostPeer, joinerPeer;

        public static void Main()
        {
            Start();
            Console.WriteLine("eleron stand-in: TCP 20000 and 30000, UDP 2000, 2001, 2009, 2010 and 2002");
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Start()
        {
            lock (gate)
            {
                if (started)
                    return;
                started = true;
            }
            Listen(20000, 20001);
            Listen(30000, 30001);

            Socket toHost = Udp(2000), toJoiner = Udp(2009), menu = Udp(2002);
            Receive(toHost, (data, from) => hostPeer = from);
            Receive(toJoiner, (data, from) => joinerPeer = from);
            Receive(Udp(2001), (data, from) => { if (joinerPeer != null) toJoiner.SendTo(data, joinerPeer); });
            Receive(Udp(2010), (data, from) => { if (hostPeer != null) toHost.SendTo(data, hostPeer); });
            Receive(menu, (data, from) =>
            {
                Match m = Regex.Match(Encoding.ASCII.GetString(data), "\"type\":\"(\\w*)\",\\s*\"value\":\\s*(.*?)\\s*}");
                string reply = m.Success ? m.Groups[1].Value + " event received for game " + m.Groups[2].Value : "event not understood";
                Console.WriteLine("eleron: 2002 " + reply);
                menu.SendTo(Encoding.ASCII.GetBytes(reply), from);
            });
        }

        static void Background(ThreadStart work) => new Thread(work) { IsBackground = true }.Start();

        static Socket Udp(int port)
        {
            var s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            s.Bind(new IPEndPoint(IPAddress.Loopback, port));
            return s;
        }

        static void Receive(Socket socket, Action<byte[], EndPoint> handle) => Background(() =>
        {
            var buffer = new byte[65536];
            while (true)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                try
                {
                    int n = socket.ReceiveFrom(buffer, ref from);
                    handle(buffer[..n], from);
                }
                catch (SocketException)
                {
                    // a peer that has gone away
                }
            }
        });

        static void Listen(int port, int readyPort)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Background(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Background(() => Serve(client, port, readyPort));
                }
            });
        }

        static void Serve(TcpClient client, int port, int readyPort)
        {
            string message;
            using (client)
            {
                var buffer = new byte[4096];
                int n = client.GetStream().Read(buffer, 0, buffer.Length);
                message = Encoding.ASCII.GetString(buffer, 0, n);
            }
            Console.WriteLine("eleron: " + port + " <- " + message);
            if (!message.StartsWith("{"))
                return;
            string type = (string)JObject.Parse(message)["eventType"];
            if (type == "CREATE" && SendReady(readyPort))
            {
                hostReadyAt = DateTime.Now;
                hostsReady.Release();
            }
            else if (type == "JOIN")
            {
                hostsReady.Wait();
                TimeSpan sinceHost = DateTime.Now - hostReadyAt;
                if (sinceHost < TimeSpan.FromSeconds(1))
                    Thread.Sleep(TimeSpan.FromSeconds(1) - sinceHost);
                SendReady(readyPort);
            }
        }

        // Retries until the player's waiting room listens, for a minute at most.
        static bool SendReady(int port)
        {
            for (int i = 0; i < 600; i++)
            {
                try
                {
                    using (var c = new TcpClient("127.0.0.1", port))
                        c.GetStream().Write(Encoding.ASCII.GetBytes("READY"));
                    Console.WriteLine("eleron: READY -> " + port);
                    return true;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            return false;
        }
    }
}
