using System;
using System.IO;
using System.Threading;
using AssemblyCSharpfirstpass;
using model;
using UnityEngine;
using Xunit;

// The scripts use fixed ports and static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as example/ does, beside the middleware stand-in in this process, and reads what
// both print.
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    internal readonly Game game;

    protected GameTest()
    {
        eleron.Middleware.Start();
        Console.SetOut(TextWriter.Synchronized(output));
        game = new Game();
    }

    protected string Output => output.ToString();
    protected static string Screen => string.Join("\n", GUI.Drawn);

    // Each command takes effect at the next frame, as typed.
    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            game.Command(command);
            game.Frame();
        }
    }

    protected void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            game.Frame();
    }

    protected void Until(Func<bool> done)
    {
        for (int i = 0; i < 400 && !done(); i++)
        {
            game.Frame();
            Thread.Sleep(10);
        }
        Assert.True(done());
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Script<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    // Level 2 as the lobby leaves it: Alice hosts as Player1, Bob joins as Player2.
    protected void Level(string player, string agents = "0", int map = 0, int hostCraft = 0, int joinerCraft = 0)
    {
        Engine.LevelToLoad = 2;
        game.Frame();
        PlayerController pc = GameMenu.playerController;
        pc.agentNumber = agents;
        pc.mapId = map;
        GlobalUser host = User("Alice", "Player1", 2000, hostCraft), joiner = User("Bob", "Player2", 2009, joinerCraft);
        pc.activePlayer = player == "Player1" ? host : joiner;
        pc.otherPlayer = player == "Player1" ? joiner : host;
        string other = pc.otherPlayer.playerTag;
        for (int i = 1; i <= int.Parse(agents); i++)
        {
            pc.allyBots.Add(player + "Bot" + i + "Ship", new UserData { id = player + "Bot" + i + "Ship" });
            pc.enemyBots.Add(other + "Bot" + i + "Ship", new UserData { id = other + "Bot" + i + "Ship" });
        }
    }

    static GlobalUser User(string name, string tag, int port, int craft)
    {
        var user = new GlobalUser { playerName = name, playerTag = tag, porticoReceivePort = port, porticoSendPort = port + 1, spacecraftId = craft };
        user.setTag();
        return user;
    }

    public void Dispose() => game.Command("quit");
}
