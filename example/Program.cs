/*
 * Starts the game as the engine does: the lobby first, then a frame loop of about 30 frames a
 * second that takes the player's typed commands from standard input, one a frame.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

static class Program
{
    static void Main()
    {
        var game = new Game();
        Console.WriteLine(Game.Help);
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        while (!game.Over)
        {
            game.Frame();
            Thread.Sleep(33);
            if (game.Ready && lines.TryTake(out string line))
                game.Command(line);
            else if (game.Ready && lines.IsCompleted)
                game.Command("quit");
        }
        Environment.Exit(0);
    }
}
