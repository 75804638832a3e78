/*
 * Stand-in for the Unity engine, not the engine: the immediate-mode GUI, input, time, screen,
 * application, PlayerPrefs and Debug, as the game's scripts use them. Input and GUI answer what
 * the host queued for the frame; the GUI records what each pass drew.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class GUIContent
    {
        internal readonly string text;
        public GUIContent(string text) { this.text = text; }
    }

    public static class GUI
    {
        public static bool enabled { get; set; } = true;
        public static Color contentColor { get; set; }

        internal static List<string> Drawn = new List<string>();
        static string caption;
        // What the host queued: a button's text, or a caption with the text or cell for its field.
        internal static string Click, TypeAfter, Typed, PickAfter;
        internal static int Picked;

        internal static void Clear()
        {
            Click = TypeAfter = Typed = PickAfter = null;
            Drawn = new List<string>();
        }

        internal static void BeginCall()
        {
            enabled = true;
            caption = null;
        }

        static void Draw(string kind, string text) => Drawn.Add(kind + " \"" + text + "\"" + (enabled ? "" : " (disabled)"));

        /// <summary>
        /// Does nothing, so later controls are not offset by the group as in Unity. Every GUI call
        /// in this stub ignores its Rect anyway.
        /// </summary>
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }

        public static void Box(Rect position, string text)
        {
            Draw("Box", text);
            caption = text.Trim();
        }

        public static void Box(Rect position, GUIContent content) => Box(position, content.text);

        public static void Label(Rect position, string text)
        {
            Draw("Label", text);
            caption = text.Trim();
        }

        public static bool Button(Rect position, string text) => Button(position, new GUIContent(text));

        public static bool Button(Rect position, GUIContent content)
        {
            Draw("Button", content.text);
            if (!enabled || Click != content.text.Trim())
                return false;
            Click = null;
            return true;
        }

        public static string TextField(Rect position, string text, int maxLength)
        {
            if (enabled && TypeAfter != null && TypeAfter == caption)
            {
                text = Typed.Length > maxLength ? Typed.Substring(0, maxLength) : Typed;
                TypeAfter = null;
            }
            Draw("TextField", text);
            return text;
        }

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
        {
            if (enabled && PickAfter != null && PickAfter == caption && Picked >= 0 && Picked < texts.Length)
            {
                selected = Picked;
                PickAfter = null;
            }
            Draw("SelectionGrid", string.Join(" | ", texts.Select((t, i) => i == selected ? "[" + t + "]" : t)));
            return selected;
        }

        public static int SelectionGrid(Rect position, int selected, Texture[] images, int xCount) =>
            SelectionGrid(position, selected, images.Select(i => i?.name).ToArray(), xCount);
    }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
        static bool mouseDown;

        internal static void Set(IEnumerable<string> keys, bool leftMouseDown)
        {
            before = held;
            held = new HashSet<string>(keys);
            mouseDown = leftMouseDown;
        }

        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(string name) => held.Contains(name) && !before.Contains(name);
        public static bool GetKeyUp(string name) => !held.Contains(name) && before.Contains(name);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        /// <summary>
        /// Returns the raw -1, 0 or 1 with no smoothing, unlike Unity, whose GetAxis eases toward
        /// the raw value.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        public static float GetAxisRaw(string axisName) => axisName switch
        {
            "Vertical" => Axis("up", "down"),
            "Horizontal" => Axis("right", "left"),
            "Mouse ScrollWheel" => Axis("wheelup", "wheeldown") / 10,
            _ => throw new ArgumentException("Input Axis " + axisName + " is not setup."),
        };

        static float Axis(string positive, string negative) => (held.Contains(positive) ? 1 : 0) - (held.Contains(negative) ? 1 : 0);
    }

    public static class Time
    {
        internal const float Step = 1f / 30;
        internal static float time;
        public static float timeScale { get; set; } = 1;
        /// <summary>
        /// A fixed 1/30 second per frame times timeScale, where Unity measures the real frame time.
        /// </summary>
        public static float deltaTime => Step * timeScale;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1024 by 768, whereas Unity reports the actual window size.
        /// </summary>
        public static int width => 1024;
        public static int height => 768;
    }

    public static class Application
    {
        public static bool runInBackground { get; set; }

        // The host loads the level once the frame ends.
        public static void LoadLevel(int index) => Engine.LevelToLoad = index;

        public static void Quit()
        {
            if (Engine.Quitting)
                return;
            Engine.Quitting = true;
            Engine.Broadcast("OnApplicationQuit");
        }
    }

    // Kept in a file in the user's application data, outside the game, between runs.
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "unity-standin", "PlayerPrefs.json");
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
            : new Dictionary<string, string>();

        public static string GetString(string key) => Values.TryGetValue(key, out string value) ? value : "";

        /// <summary>
        /// Each change is written to the file at once, where Unity writes PlayerPrefs on Save or at
        /// quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            if (GetString(key) == value && Values.ContainsKey(key))
                return;
            Values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(Values));
        }
    }

    public static class Debug
    {
        static readonly object gate = new object();

        public static void Log(object message)
        {
            lock (gate)
                Console.WriteLine(message);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) =>
            Log("[line] " + start + " -> " + end);
    }
}
