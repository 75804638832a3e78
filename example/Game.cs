/*
 * The engine's part in running the game: the frame, the level that the game asks for, and the
 * player's typed commands turned into input, one command a frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the per-frame input that typed commands queue up and hands it to the engine around each
/// Engine.Frame; Program calls Command only while Ready, and Frame once a loop.
/// </summary>
class Game
{
    internal const string Help = "commands: click <button> | type <caption>: <text> | pick <caption>: <cell> | key <key> [frames] | mouse | wait <frames> | show [name] | send <method> | quit";

    /// <summary>
    /// Key name to the number of frames it stays down; Frame counts each one down and drops it at
    /// zero.
    /// </summary>
    readonly Dictionary<string, int> held = new Dictionary<string, int>();
    bool mouse;
    /// <summary>
    /// Frames still to run before Ready turns true again.
    /// </summary>
    int waiting;

    internal Game()
    {
        Engine.Clear();
        Scenes.Lobby();
    }

    internal bool Ready => waiting == 0;
    internal bool Over => Engine.Quitting;

    internal void Command(string line)
    {
        // For "type Name: Bob", words are "type" and "Name: Bob", the colon is at 4, caption is
        // "Name:" with its colon, and value is "Bob".
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        int colon = rest.IndexOf(':');
        string caption = colon < 0 ? rest : rest.Substring(0, colon + 1);
        string value = colon < 0 ? "" : rest.Substring(colon + 1).Trim();
        string[] key = rest.Split(' ');
        switch (words[0])
        {
            case "click": GUI.Click = rest; break;
            case "type": GUI.TypeAfter = caption; GUI.Typed = value; break;
            // A pick or wait whose number does not parse matches no case and falls to default,
            // printing Help.
            case "pick" when int.TryParse(value, out int cell): GUI.PickAfter = caption; GUI.Picked = cell; break;
            // Repeating a key replaces its count; "key w 5" holds w for five frames, and a missing
            // or bad count holds it for one.
            case "key": held[key[0]] = key.Length > 1 && int.TryParse(key[1], out int n) ? n : 1; break;
            case "mouse": mouse = true; break;
            case "wait" when int.TryParse(rest, out int frames): waiting = frames; break;
            case "show": Show(rest); break;
            case "send": Console.WriteLine(Engine.Broadcast(rest) == 0 ? "no script has " + rest : "sent " + rest); break;
            case "quit": Application.Quit(); break;
            case "": break;
            default: Console.WriteLine(Help); break;
        }
    }

    internal void Frame()
    {
        // Input is set before the frame so scripts read this frame's keys, and the mouse press
        // lasts that one frame only.
        Input.Set(held.Keys, mouse);
        mouse = false;
        Engine.Frame();
        // ToList copies the keys because removing from the dictionary while enumerating it would
        // throw.
        foreach (string k in held.Keys.ToList())
            if (--held[k] == 0)
                held.Remove(k);
        if (waiting > 0)
            waiting--;
        if (GUI.Click != null)
            Console.WriteLine("no button \"" + GUI.Click + "\" to click");
        if (GUI.TypeAfter != null || GUI.PickAfter != null)
            Console.WriteLine("no field after \"" + (GUI.TypeAfter ?? GUI.PickAfter) + "\"");
        // A request still set after the frame is reported as unmatched above, and clearing all
        // three makes each last one frame.
        GUI.Click = GUI.TypeAfter = GUI.PickAfter = null;
        if (Engine.LevelToLoad == 2)
        {
            // Clear also resets LevelToLoad to -1, so the load happens once.
            Engine.Clear();
            Scenes.Level2();
            Console.WriteLine("level 2 loaded");
        }
        else if (Engine.LevelToLoad >= 0)
        {
            Console.WriteLine("no level " + Engine.LevelToLoad);
            Engine.LevelToLoad = -1;
        }
    }

    // What the last GUI pass drew, then the objects whose name holds the filter.
    static void Show(string filter)
    {
        Console.WriteLine("-- screen --");
        foreach (string drawn in GUI.Drawn)
            Console.WriteLine("  " + drawn);
        Console.WriteLine("-- scene -- skybox: " + RenderSettings.skybox?.name);
        // An empty filter, as from a bare "show", matches every object, since every string
        // contains the empty one.
        foreach (GameObject o in GameObject.scene.Where(o => o.name.Contains(filter, StringComparison.OrdinalIgnoreCase)))
        {
            var parts = new List<string> { o.activeInHierarchy ? "active" : "inactive", "pos " + o.transform.position, "rot " + o.transform.eulerAngles };
            parts.AddRange(o.components.OfType<MonoBehaviour>().Where(s => s.enabled).Select(s => s.GetType().Name));
            if (o.guiText)
                parts.Add("text \"" + o.guiText.text + "\" " + (o.guiText.enabled ? "shown" : "hidden"));
            if (o.renderer)
                parts.Add(o.renderer.isVisible ? "visible" : "not visible");
            if (o.camera)
                parts.Add("fov " + o.camera.fieldOfView);
            if (o.particleEmitter)
                parts.Add("jet " + (o.particleEmitter.emit ? "on" : "off") + " size " + o.particleEmitter.maxSize.ToString("0.0"));
            Console.WriteLine("  " + o.name + ": " + string.Join(", ", parts));
        }
    }
}
