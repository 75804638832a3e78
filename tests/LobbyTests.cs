/*
 * Drives the menus by queueing clicks, typed text and picks to the stub GUI. Typed text goes into
 * the field after the Box or Label whose trimmed caption the command names. The tests then check
 * the player controller, menu scripts, middleware output and the player channel on TCP 50000.
 * Where the other side of a game is needed, the test plays it by hand. HostReady acts as a host
 * toward the middleware. Host-side tests connect to 50000 as the joiner. StartLoadsLevel2 checks
 * that Start asks for level 2 and that the middleware logs START. Stop closes the fake host
 * channel when a test ends.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using AssemblyCSharpfirstpass;
using model;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
    static GameObject Menu => GameObject.Find("Menu");

    void CreateGame(string agents)
    {
        // Map 1 and craft 2 are picked by index, which the create test reads back as mapId 1 and
        // spacecraftId 2.
        Run("click New Game", "type Player Name: Alice", "type Game Name: Duel", "type Agent Number: " + agents,
            "pick Map: 1", "pick Space Craft: 2", "click Create Game");
    }

    // Plays the host's side that the joiner needs: signalled READY by the middleware, then
    // answering on the player channel when asked to.
    static TcpListener HostReady()
    {
        // The listener on 20001 must be up before CREATE is sent, so the middleware's READY retry
        // finds it. Its successful READY also releases the middleware's host signal, which a later
        // JOIN waits on.
        var ready = new TcpListener(IPAddress.Loopback, 20001);
        ready.Start();
        new TcpInstantSender("127.0.0.1", 20000).sendData(new GameEvent { eventType = GameEvent.CREATE_TYPE, nickName = "Alice" }.serializeToJSON());
        ready.AcceptTcpClient().Close();
        ready.Stop();
        // The middleware holds the joiner's READY until a second after the host's READY, which
        // leaves time to open this channel.
        var channel = new TcpListener(IPAddress.Loopback, 50000);
        channel.Start();
        return channel;
    }

    void Join()
    {
        Run("click Join Game", "type Player Name: Bob", "type Connect Game: Duel", "pick Space Craft: 1", "click Join");
    }

    // The level is asked for but not loaded, so that quit still closes the waiting room's listeners.
    void StartLoadsLevel2(int port)
    {
        game.Command("click Start");
        Engine.Frame();
        Assert.Equal(2, Engine.LevelToLoad);
        Engine.LevelToLoad = -1;
        // The middleware prints "port <- message" for each TCP message. START arrives on 20000
        // from the host and on 30000 from the joiner.
        Until(() => Output.Contains(port + " <- START"));
    }

    [Fact]
    public void MainMenuOpensTheFormsAndQuits()
    {
        Run("click New Game");
        Assert.True(Menu.GetComponent<NewGame>().enabled);
        Assert.False(Menu.GetComponent<GameMenu>().enabled);
        Run("click Back", "click Join Game");
        Assert.True(Menu.GetComponent<JoinGame>().enabled);
        Assert.False(Menu.GetComponent<GameMenu>().enabled);
        Run("click Back", "click Quit");
        Assert.True(game.Over);
    }

    [Fact]
    public void CreateGameMakesTheHostPlayer1AndRegistersTheBots()
    {
        CreateGame("2");
        PlayerController pc = GameMenu.playerController;
        // The host's ports 2000 and 2001 are the middleware's host receive and send ports. The
        // other player gets the joiner's 2009 and 2010.
        Assert.Equal(("Alice", "Player1", 2000, 2001, 2), (pc.activePlayer.playerName, pc.activePlayer.playerTag,
            pc.activePlayer.porticoReceivePort, pc.activePlayer.porticoSendPort, pc.activePlayer.spacecraftId));
        Assert.Equal(("Player2", 2009, 2010, GameEvent.NOT_READY), (pc.otherPlayer.playerTag,
            pc.otherPlayer.porticoReceivePort, pc.otherPlayer.porticoSendPort, pc.otherPlayer.status));
        Assert.Equal(("Duel", "2", 1), (pc.gameName, pc.agentNumber, pc.mapId));
        // One key per agent, named after the side's tag.
        Assert.Equal(new[] { "Player1Bot1Ship", "Player1Bot2Ship" }, pc.allyBots.Keys);
        Assert.Equal(new[] { "Player2Bot1Ship", "Player2Bot2Ship" }, pc.enemyBots.Keys);
        Assert.True(Menu.GetComponent<WaitGame>().enabled);
        Until(() => Output.Contains("20000 <- {\"eventType\":\"CREATE\",\"nickName\":\"Alice\""));
        Assert.Contains("Exception Occurred", Output);
    }

    [Theory]
    [InlineData("")]
    [InlineData("x")]
    public void AgentNumberOtherThanADigitBecomesZero(string agents)
    {
        CreateGame(agents);
        // Both an empty and a non-digit entry are stored as "0" and create no bots.
        Assert.Equal("0", GameMenu.playerController.agentNumber);
        Assert.Empty(GameMenu.playerController.allyBots);
        // The middleware prints this only after a connection on 20001 took the READY.
        Until(() => Output.Contains("READY -> 20001"));
    }

    [Fact]
    public void JoinMakesTheJoinerPlayer2()
    {
        // HostReady runs first so that the middleware's JOIN handler, which waits for a signalled
        // host, can answer.
        using var stop = new Stop(HostReady());
        Join();
        PlayerController pc = GameMenu.playerController;
        Assert.Equal(("Bob", "Player2", 2009, 2010, 1), (pc.activePlayer.playerName, pc.activePlayer.playerTag,
            pc.activePlayer.porticoReceivePort, pc.activePlayer.porticoSendPort, pc.activePlayer.spacecraftId));
        Assert.Equal(("Player1", 2000, 2001, GameEvent.NOT_READY), (pc.otherPlayer.playerTag,
            pc.otherPlayer.porticoReceivePort, pc.otherPlayer.porticoSendPort, pc.otherPlayer.status));
        Assert.True(Menu.GetComponent<WaitGameFromJoin>().enabled);
        Until(() => Output.Contains("30000 <- {\"eventType\":\"JOIN\",\"nickName\":\"Bob\""));
        Until(() => Output.Contains("READY -> 30001"));
    }

    [Fact]
    public void HostWaitingRoomTakesTheJoinerThenStarts()
    {
        CreateGame("2");
        Run("click Start");
        // Before READY the waiting room draws no Start button, so the click is reported as
        // unmatched.
        Assert.Contains("no button \"Start\"", Output);
        Until(() => Screen.Contains("Box \"READY\""));

        // Acts as the joiner on the host's player channel. NEW_PLAYER is answered with
        // HOST_PLAYER, carrying the host's name, craft, map and agent count as created.
        using var joiner = new TcpClient("127.0.0.1", 50000);
        byte[] newPlayer = Encoding.ASCII.GetBytes(new GameEvent { eventType = GameEvent.NEW_PLAYER, nickName = "Bob", spacecraftId = 1 }.serializeToJSON());
        joiner.GetStream().Write(newPlayer);
        var buffer = new byte[1024];
        var reply = JsonConvert.DeserializeObject<GameEvent>(Encoding.ASCII.GetString(buffer, 0, joiner.GetStream().Read(buffer)));
        Assert.Equal((GameEvent.HOST_PLAYER, "Alice", 2, 1, "2"), (reply.eventType, reply.nickName, reply.spacecraftId, reply.mapId, reply.agentNumber));

        // The joiner's name is drawn with a trailing space, followed by the READY box.
        Until(() => Screen.Contains("Label \"Bob \"\nBox \"READY\""));
        Assert.Equal(1, GameMenu.playerController.otherPlayer.spacecraftId);
        StartLoadsLevel2(20000);
        Assert.False(Menu.GetComponent<WaitGame>().enabled);
    }

    [Fact]
    public void JoinerWaitingRoomTakesTheHostThenStarts()
    {
        using var stop = new Stop(HostReady());
        Join();
        // Waits until the joiner's game has connected to the fake host channel.
        Until(stop.listener.Pending);
        using TcpClient host = stop.listener.AcceptTcpClient();
        var buffer = new byte[1024];
        var asked = JsonConvert.DeserializeObject<GameEvent>(Encoding.ASCII.GetString(buffer, 0, host.GetStream().Read(buffer)));
        Assert.Equal((GameEvent.NEW_PLAYER, "Bob", 1), (asked.eventType, asked.nickName, asked.spacecraftId));
        host.GetStream().Write(Encoding.ASCII.GetBytes(new GameEvent { eventType = GameEvent.HOST_PLAYER, nickName = "Alice", spacecraftId = 2, mapId = 1, agentNumber = "2" }.serializeToJSON()));

        Until(() => Screen.Contains("Label \"Alice \"\nBox \"READY\""));
        Frames(3);
        PlayerController pc = GameMenu.playerController;
        Assert.Equal(("Alice", 2, 1, "2"), (pc.otherPlayer.playerName, pc.otherPlayer.spacecraftId, pc.mapId, pc.agentNumber));
        // The joiner's bots are built from the host's agent count "2", with Player2 as allies.
        Assert.Equal(new[] { "Player2Bot1Ship", "Player2Bot2Ship" }, pc.allyBots.Keys);
        Assert.Equal(new[] { "Player1Bot1Ship", "Player1Bot2Ship" }, pc.enemyBots.Keys);
        StartLoadsLevel2(30000);
    }

    [Fact]
    public void MenuConnectionSendsTheGameNameKeptFromTheLastRun()
    {
        // The game name typed here is the one a new Game sends. The stub PlayerPrefs keeps values
        // in a file between instances.
        Run("click New Game", "type Game Name: Duel");
        var next = new Game();
        next.Frame();
        next.Command("send createNewGame");
        next.Command("send joinGame");
        // The middleware's 2002 handler prints "<type> event received for game <value>", and
        // Console output is captured.
        Assert.Contains("create event received for game Duel\n", Output);
        Assert.Contains("join event received for game Duel\n", Output);
    }

    [Fact]
    public void PlayerControllerBuildsCreateAndJoinEventsForTheActivePlayer()
    {
        var pc = new PlayerController { activePlayer = new GlobalUser { playerName = "Alice" } };
        var create = JsonConvert.DeserializeObject<GameEvent>(pc.createGameEvent());
        var join = JsonConvert.DeserializeObject<GameEvent>(pc.joinGameEvent());
        Assert.Equal(("CREATE", "Alice", "JOIN", "Alice"), (create.eventType, create.nickName, join.eventType, join.nickName));
    }

    [Fact]
    public void PlayerChannelCarriesARequestAndItsReply()
    {
        // The receiver listens on 50000 and answers "reply". The sender sends "request" and reads
        // that answer.
        var receiver = new TcpInstantReceiver("127.0.0.1", 50000);
        receiver.getAndSendData("reply");
        var sender = new TcpInstantSender("127.0.0.1", 50000);
        sender.sendAndGetData("request");
        Until(() => sender.newData && receiver.newData);
        sender.stopWorking();
        receiver.stopWorking();
        Assert.Equal(("request", "reply"), (receiver.comingData, sender.comingData));

        // Stopped while it sends or waits for a reply, the sender's worker ends without an unhandled
        // exception; the stop can land before or during the read, so it is tried a few times.
        var silent = new TcpListener(IPAddress.Loopback, 50000);
        // The listener's backlog completes connections, but nothing is accepted or answered, so
        // each sender is left waiting for a reply.
        silent.Start();
        for (int i = 0; i < 3; i++)
        {
            var waiting = new TcpInstantSender("127.0.0.1", 50000);
            waiting.sendAndGetData("request");
            waiting.stopWorking();
        }
        silent.Stop();
        Assert.DoesNotContain("Unhandled", Output);
    }

    [Fact]
    public void HostDropsMessagesOtherThanNewPlayer()
    {
        CreateGame("0");
        Until(() => Screen.Contains("Box \"READY\""));
        // A JOIN on the player channel instead of NEW_PLAYER must leave the other player NOT_READY
        // and undrawn.
        using (var joiner = new TcpClient("127.0.0.1", 50000))
            joiner.GetStream().Write(Encoding.ASCII.GetBytes(new GameEvent { eventType = GameEvent.JOIN_TYPE, nickName = "Eve" }.serializeToJSON()));
        Frames(20);
        Assert.Equal(GameEvent.NOT_READY, GameMenu.playerController.otherPlayer.status);
        Assert.DoesNotContain("Eve", Screen);
    }

    /// <summary>
    /// Wrapping the listener lets a using block stop it at the end of the test, freeing port 50000.
    /// </summary>
    sealed class Stop : System.IDisposable
    {
        internal readonly TcpListener listener;
        internal Stop(TcpListener listener) { this.listener = listener; }
        public void Dispose() => listener.Stop();
    }
}
