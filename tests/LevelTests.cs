using System.Net.Sockets;
using System.Text;
using model;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    static Vector3 Position(string name) => Find(name).transform.position;

    [Fact]
    public void HostLevelIsSetUpForPlayer1WhoFliesForward()
    {
        // Host side with one agent, so exactly one bot exists per side.
        Level("Player1", "1");
        Frames(2);
        Assert.Null(Find("Player2Camera"));
        Assert.Null(Find("Player2Map"));
        Assert.False(Script<characterMovement>("Player2").enabled);
        Assert.False(Script<ConnectionManager>("Player2").enabled);
        Assert.False(Script<rotateShip>("Player2Ship").enabled);
        Assert.NotNull(Find("Player1Bot1Ship"));
        Assert.Null(Find("Player1Bot2Ship"));
        Assert.Null(Find("Player2Bot4Name"));
        Assert.Same(Find("Player1Camera").camera, Camera.main);
        Assert.True(Script<playername>("Player2Bot1Name").enabled);

        float z = Position("Player1").z;
        Run("key up 10");
        // One frame at 200 units a second moves the ship 200/30, about 6.67, along z.
        Assert.Equal(z + 200f / 30, Position("Player1").z, 2);
        Frames(9);
        // After ten frames of up, about 1/3 s, pitch is -50/3 degrees, which is 50 degrees a
        // second. eulerAngles reports it wrapped as 360 - 16.67 = 343.33.
        Assert.Equal(360 - 50f / 3, Find("Player1").transform.eulerAngles.x, 1);
    }

    [Fact]
    public void JoinerShipFliesWithFewerThanFourAgents()
    {
        Level("Player2", "1");
        Frames(2);
        float z = Position("Player2").z;
        Frames(3);
        // The joiner flies toward negative z: three frames at 200/30 each take 20 units off z.
        Assert.Equal(z - 3 * 200f / 30, Position("Player2").z, 2);
        Assert.False(Script<characterMovement>("Player1").enabled);
        Assert.Null(Find("Player1Camera"));
    }

    [Fact]
    public void BoostIsBoundedAndPauseToggles()
    {
        Level("Player1");
        var flight = Script<characterMovement>("Player1");
        Run("key space 310");
        Frames(309);
        // 310 frames with space held put speed at the 500 cap.
        Assert.Equal(500, flight.speed);
        Assert.InRange(Find("Player1OuterCoreLeft").particleEmitter.maxSize, 59.99f, 60.1f);
        Frames(2);
        // Two frames after the hold ends, speed has fallen to 498, one per frame.
        Assert.Equal(498, flight.speed);
        Assert.InRange(Find("Player1OuterCoreRight").particleEmitter.maxSize, 59.8f, 59.95f);

        Run("key p");
        Vector3 paused = Position("Player1");
        Run("key right 3");
        Frames(2);
        // With timeScale 0 the stub's deltaTime is 0, so holding right moves nothing while paused.
        Assert.Equal((true, 0f, paused), (flight.pauseFlag, Time.timeScale, Position("Player1")));
        Run("key p");
        Assert.Equal((false, 1f), (flight.pauseFlag, Time.timeScale));
    }

    [Fact]
    public void ShipRollsBanksWithinFortyFiveAndLevelsOut()
    {
        Level("Player1");
        var roll = Script<rotateShip>("Player1Ship");
        Run("key e 5");
        Frames(4);
        // Five frames of e give 5, one degree per frame.
        Assert.Equal(5, roll.angle);
        Run("key q 8");
        Frames(7);
        // Eight frames of q from 5 give 5 - 8 = -3.
        Assert.Equal(-3, roll.angle);
        Frames(3);
        // With no key held the roll returns one degree per frame, so three frames take -3 back to
        // 0.
        Assert.Equal(0, roll.angle);

        float x = Position("Player1").x;
        Run("key right 50");
        Frames(49);
        // Fifty frames would give 50 degrees, but the bank stops at 45.
        Assert.Equal(45, roll.angle);
        // Yaw turns 50 degrees a second for 50/30 s, which is 83.3 degrees.
        Assert.Equal(50 * 50f / 30, Find("Player1").transform.eulerAngles.y, 1);
        // About 199 of it from flying the turn at 200 a second, the rest from the strafe at speed/10 a second.
        Assert.Equal(210, Position("Player1").x - x, 0);
        Frames(45);
        // Forty-five frames level the bank from 45 to 0 at one degree per frame.
        Assert.Equal(0, roll.angle);
    }

    [Fact]
    public void SyncSendsOwnPlayerAndBotsAndMovesTheOpponent()
    {
        Level("Player1", "1");
        // Sending from the joiner's receive port 2009 makes the middleware record this client as
        // the joiner. Data the host sends to 2001 is then relayed here.
        using var joiner = new UdpClient("127.0.0.1", 2009);
        joiner.Client.ReceiveTimeout = 5000;
        joiner.Send(Encoding.ASCII.GetBytes("I am connected."));
        var data = new Container { user = new UserData { pX = 10, pY = 20, pZ = 3000, dY = 180, lEAX = 30, isFired = 1 } };
        data.aiAgents.Add(new UserData { id = "Player2Bot1Ship", pX = 7, pZ = 2500 });
        byte[] sent = Encoding.ASCII.GetBytes(JsonConvert.SerializeObject(data));
        using var sender = new UdpClient();
        // The middleware relays 2010 traffic only after the game has handshaked on 2000, so the
        // packet is resent each frame until Player2 reaches z 3000.
        Until(() => sender.Send(sent, sent.Length, "127.0.0.1", 2010) > 0 && Position("Player2").z == 3000);

        Frames(1);
        Assert.Equal("(10.0, 20.0, 3000.0)", Position("Player2").ToString());
        Assert.Equal(30, Find("Player2Ship").transform.localEulerAngles.x, 1);
        Assert.Equal("(7.0, 0.0, 2500.0)", Position("Player2Bot1Ship").ToString());
        // The stub Debug.DrawLine prints "[line] start -> end" using Vector3.ToString. Finding the
        // fire point's position as a start shows that isFired produced a shot line.
        Assert.Contains("[line] " + Position("Player2FireLeft"), Output);

        IPEndPointAny(out var from);
        var mine = JsonConvert.DeserializeObject<Container>(Encoding.ASCII.GetString(joiner.Receive(ref from)));
        Assert.Equal(("Player1", "Player1Bot1Ship"), (mine.user.id, mine.aiAgents[0].id));
        Assert.True(mine.user.pZ > -10000);
        joiner.Send(Encoding.ASCII.GetBytes("exit"));
        sender.Send(Encoding.ASCII.GetBytes("exit"), 4, "127.0.0.1", 2010);
    }

    /// <summary>
    /// Gives UdpClient.Receive an endpoint to overwrite with the sender's address.
    /// </summary>
    static void IPEndPointAny(out System.Net.IPEndPoint any) => any = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);

    [Fact]
    public void TenHitsDestroyEitherShipAndTheCountRestarts()
    {
        Level("Player1");
        // The opponent fires on each of ten frames, enough to destroy Player1.
        GameMenu.playerController.otherPlayer.isFired = 1;
        Frames(10);
        GameMenu.playerController.otherPlayer.isFired = 0;
        Until(() => Output.Contains("[explosion] size 5000 at"));
        // The hit counter is back at 10 after the kill.
        Assert.Equal(10, Script<Hit>("Player2FireLeft").countDown);

        Run("mouse");
        Assert.Equal(1, GameMenu.playerController.activePlayer.isFired);
        // Splitting into three parts means "[sound] laserSound" was printed twice.
        Assert.Equal(3, Output.Split("[sound] laserSound").Length);
        for (int i = 0; i < 9; i++)
            Run("mouse");
        Assert.Contains("opponent is destroyed", Script<Log>("Player1").gameLog);
        Assert.Equal(10, Script<Hit>("Player1FireLeft").countDown);
        // Five parts means four size-5000 explosions in all.
        Until(() => Output.Split("[explosion] size 5000 at").Length == 5);
        Assert.Contains("[explosion] size 100 at", Output);
    }

    [Fact]
    public void CrashExplodesAndStopsTheShip()
    {
        Level("Player1");
        Frames(2);
        // Placing Player2 20 units ahead on z puts the two ships in collision.
        Find("Player2").transform.position = Position("Player1") + new Vector3(0, 0, 20);
        Frames(2);
        Assert.False(Script<characterMovement>("Player1").enabled);
        Assert.False(Script<rotateShip>("Player1Ship").enabled);
        Assert.False(Find("Player1OuterCoreLeft").particleEmitter.emit || Find("Player1OuterCoreRight").particleEmitter.emit);
        Assert.False(Script<FireLeft>("Player1FireLeft").enabled || Script<FireRight>("Player1FireRight").enabled);
        // The explosion sound is printed directly before the fire sound.
        Assert.Contains("[sound] explosionSound\n[sound] fireSound", Output);
        Assert.Contains("[explosion] size 500 at", Output);
    }

    [Fact]
    public void AllyBotsFollowAndEnemyBotsMirrorTheTable()
    {
        Level("Player1", "1");
        // Enemy bots are placed from the table entry, not from their own flight.
        GameMenu.playerController.enemyBots["Player2Bot1Ship"] = new UserData { id = "Player2Bot1Ship", pX = 1, pY = 2, pZ = 3, dY = 90 };
        Frames(2);
        Assert.Equal("(1.0, 2.0, 3.0)", Position("Player2Bot1Ship").ToString());
        Assert.Equal(90, Find("Player2Bot1Ship").transform.eulerAngles.y, 1);

        float gap = Vector3.Distance(Position("Player1Bot1Ship"), Position("Player1"));
        Frames(30);
        Assert.True(Vector3.Distance(Position("Player1Bot1Ship"), Position("Player1")) < gap);
        // The ally bot writes its own position back into the allyBots table.
        Assert.Equal(Position("Player1Bot1Ship").z, GameMenu.playerController.allyBots["Player1Bot1Ship"].pZ);
    }

    [Fact]
    public void NameLabelsShowNamesWhileTheShipIsVisible()
    {
        Level("Player1", "1");
        Frames(3);
        Assert.Equal(("Alice", "Bob", "Bot1"), (Find("Player1NameText").guiText.text, Find("Player2NameText").guiText.text, Find("Player2Bot1Name").guiText.text));
        Assert.True(Find("Player2NameText").guiText.enabled);
        // Both sides go through Vector3.ToString, so they are compared to one decimal. The label
        // sits at the viewport point one unit above the ship.
        Assert.Equal(Camera.main.WorldToViewportPoint(Position("Player2Ship") + Vector3.up).ToString(), Position("Player2NameText").ToString());

        // Moves Player2 5000 units behind Player1 along z.
        Find("Player2").transform.position = Position("Player1") + new Vector3(0, 0, -5000);
        Frames(1);
        Assert.False(Find("Player2NameText").guiText.enabled);
    }

    [Fact]
    public void MiniMapStaysAboveThePlayer()
    {
        Level("Player1");
        Frames(5);
        // The map camera is 50 units straight above the player.
        Assert.Equal((Position("Player1") + new Vector3(0, 50, 0)).ToString(), Position("Player1Map").ToString());
    }

    [Fact]
    public void ZoomStaysWithinFiftyAndNinety()
    {
        Level("Player1");
        // The stub maps "Mouse ScrollWheel" to 0.1 per frame while wheelup is held. Twenty frames
        // are enough to reach the lower limit.
        Run("key wheelup 20");
        Frames(19);
        Assert.Equal(50, Camera.main.fieldOfView);
        Run("key wheeldown 50");
        Frames(49);
        Assert.Equal(90, Camera.main.fieldOfView);
    }

    [Fact]
    public void SkyboxFollowsTheMap()
    {
        Level("Player2", map: 2);
        Frames(1);
        // Map 2 gives the skybox material named mat3.
        Assert.Equal("mat3", RenderSettings.skybox.name);
    }

    [Fact]
    public void EachPlayerFliesTheModelOfItsCraft()
    {
        Level("Player2", hostCraft: 1, joinerCraft: 2);
        Frames(1);
        Assert.Equal((true, false, false), (Find("Player1Fighter1") != null, Find("Player1Fighter2") != null, Find("Player1_object_1") != null));
        // Craft 1 places the left core at this local offset.
        Assert.Equal("(9.0, 1.5, -1.0)", Find("Player1OuterCoreLeft").transform.localPosition.ToString());
        Assert.Equal((false, true, false), (Find("Player2Fighter1") != null, Find("Player2Fighter2") != null, Find("Player2_object_4") != null));
    }

    [Fact]
    public void LogPanelShowsTheLastFiveMessages()
    {
        Level("Player1");
        Frames(1);
        for (int i = 1; i <= 6; i++)
            Script<Log>("Player1").logging("message " + i);
        Run("click Logs");
        // The box lists the newest message first, each followed by a newline. Only five fit, so
        // message 1 is dropped.
        Assert.Contains("Box \"message 6\nmessage 5\nmessage 4\nmessage 3\nmessage 2\n\"", Screen);
        Run("click Logs");
        // A second click hides the panel.
        Assert.DoesNotContain("message", Screen);
    }
}
