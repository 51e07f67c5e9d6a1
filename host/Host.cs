// Does Unity's part for the scripts: frames of 1/60 s, typed input, and the screen's text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public sealed class Host
{
    /// <summary>
    /// Seconds divides by this to turn a command's time into whole frames, so "wait 0.5" runs 0.5 /
    /// (1/60) = 30 calls of Engine.Frame.
    /// </summary>
    public const float FrameTime = 1f / 60;
    /// <summary>
    /// Holds the last text printed for each enabled GUIText. ShowTexts compares against it, so a
    /// text is printed only when it first shows or when it changes.
    /// </summary>
    readonly Dictionary<GUIText, string> shown = new Dictionary<GUIText, string>();

    public Host()
    {
        // Reset runs before the builder is set and before Start loads the first scene, so objects,
        // timers, time and input begin empty. Engine.Load calls the builder only after the old
        // scene's objects are killed.
        Engine.Reset();
        Engine.sceneBuilder = level =>
        {
            Console.WriteLine("scene: " + level);
            Scenes.Build(level);
        };
    }

    /// <summary>Loads the first scene.</summary>
    public void Start()
    {
        Engine.Load(Scenes.First);
        ShowTexts();
    }

    /// <summary>Runs one command; false on quit.</summary>
    public bool Run(string command)
    {
        // RemoveEmptyEntries lets words be split by several spaces. A blank line gives no words
        // and is ignored.
        var w = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        switch (w[0])
        {
            case "wait": Frames(Seconds(w, 1)); break;
            case "key":
                // ElementAtOrDefault gives null when no name follows, and TryParse then fails, so
                // a bare "key" prints the hint instead of throwing.
                if (!Enum.TryParse(w.ElementAtOrDefault(1), out KeyCode key)) { Console.WriteLine("keys: LeftArrow, RightArrow, UpArrow, Space"); break; }
                // At least one frame, so "key Space" is a one-frame tap and "key LeftArrow 0.5"
                // holds for 30 frames. The key is in pressedKeys only on the first frame, so
                // GetKeyDown is true once while GetKey stays true throughout.
                int n = Math.Max(1, Seconds(w, 2));
                for (int i = 0; i < n; i++)
                {
                    Input.heldKeys.Add(key);
                    if (i == 0) Input.pressedKeys.Add(key);
                    Frames(1);
                    Input.pressedKeys.Clear();
                }
                Input.heldKeys.Clear();
                break;
            case "click":
                // A missing or unreadable coordinate reads as 0. mouseDown lasts exactly one
                // frame.
                Input.mousePosition = new Vector3(Number(w, 1), Number(w, 2), 0);
                Input.mouseDown = true;
                Frames(1);
                Input.mouseDown = false;
                break;
            case "swipe":
                var dirs = new Dictionary<string, Vector2> { ["left"] = new Vector2(-100, 0), ["right"] = new Vector2(100, 0), ["up"] = new Vector2(0, 100), ["down"] = new Vector2(0, -100) };
                if (!dirs.TryGetValue(w.ElementAtOrDefault(1) ?? "", out var move)) { Console.WriteLine("swipe left|right|up|down"); break; }
                var from = new Vector2(Screen.width / 2, Screen.height / 2);
                // Runs six frames from the screen centre (512, 384): Began there, four Moved steps
                // of a fifth of the move each, then Ended at the full 100 pixels. For example,
                // "swipe right" ends at (612, 384).
                for (int i = 0; i <= 5; i++)
                    Touching(i == 0 ? TouchPhase.Began : i == 5 ? TouchPhase.Ended : TouchPhase.Moved, from + move * (i / 5f));
                break;
            case "touch":
                // Began comes on the first held frame and Stationary after it. One extra frame
                // then carries Ended, so even "touch 0" gives a Began frame and an Ended frame.
                int held = Math.Max(1, Seconds(w, 1));
                var at = new Vector2(Screen.width / 2, Screen.height / 2);
                for (int i = 0; i < held; i++) Touching(i == 0 ? TouchPhase.Began : TouchPhase.Stationary, at);
                Touching(TouchPhase.Ended, at);
                break;
            case "focus":
                // Only the word "lost" passes true; "back" or any other word passes false.
                Engine.Broadcast("OnApplicationPause", w.ElementAtOrDefault(1) == "lost");
                ShowTexts();
                break;
            case "screen": PrintScreen(); break;
            case "quit": return false;
            default: Console.WriteLine("commands: wait S, key NAME [S], click X Y, swipe DIR, touch S, focus lost|back, screen, quit"); break;
        }
        return true;
    }

    void Touching(TouchPhase phase, Vector2 position)
    {
        Input.touches = new[] { new Touch { phase = phase, position = position } };
        Frames(1);
        Input.touches = new Touch[0];
    }

    /// <summary>
    /// Rounds to the nearest frame: 0.01 s is 0.6 frames and becomes 1, while 0.005 s is 0.3 and
    /// becomes 0.
    /// </summary>
    static int Seconds(string[] w, int i) => (int)Math.Round(Number(w, i) / FrameTime);
    /// <summary>
    /// The invariant culture makes "0.5" parse the same on any locale. An absent or bad number
    /// gives 0.
    /// </summary>
    static float Number(string[] w, int i) => float.TryParse(w.ElementAtOrDefault(i), NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0;

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // ShowTexts runs after each frame rather than once per command, so a text that changes
            // and changes back during a wait is still printed.
            Engine.Frame(FrameTime);
            ShowTexts();
        }
    }

    /// <summary>
    /// Leaves out objects whose hierarchy is inactive, objects without a T, and disabled
    /// components.
    /// </summary>
    static IEnumerable<T> Enabled<T>() where T : Behaviour =>
        Engine.SceneObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null && c.enabled);

    // Prints a GUIText's text whenever it is shown or changes.
    void ShowTexts()
    {
        // Copied to a list so the removal pass below checks against a fixed set.
        var now = Enabled<GUIText>().ToList();
        foreach (var t in now)
            if (!shown.TryGetValue(t, out var old) || old != t.text)
            {
                shown[t] = t.text;
                // A blank text is still recorded, so it isn't compared again, but nothing is
                // printed for it.
                if (t.text.Trim() != "") Console.WriteLine($"{t.name}: {Flat(t.text)}");
            }
        // Forgets texts that are no longer enabled, so they print again when they reappear, even
        // with the same text.
        foreach (var gone in shown.Keys.Where(t => !now.Contains(t)).ToList()) shown.Remove(gone);
    }

    /// <summary>
    /// Turns both platform and bare newlines into spaces, so each text prints on one console line.
    /// </summary>
    static string Flat(string s) => s.Replace(Environment.NewLine, " ").Replace("\n", " ");

    void PrintScreen()
    {
        foreach (var g in Enabled<GUITexture>())
            Console.WriteLine($"  {g.name}: {g.texture?.name ?? "-"} at {g.GetScreenRect()}" + (g.color.a != 0.5f ? $" alpha {g.color.a:F2}" : ""));
        foreach (var t in Enabled<GUIText>())
            Console.WriteLine($"  {t.name}: \"{Flat(t.text)}\"");
    }
}
