/*
 * Runs the program as a player would, for the tests. The constructor gives each game a fresh
 * temporary file for saved values, sets the machine language and captures console output. Launch
 * starts a Host, and Run, Play, Until and Drive then move it on by typed commands or single
 * frames, at 60 frames per simulated second. Find, Get and Set reach scene objects and non-public
 * fields by name for the assertions. Each game changes Console.Out and process-wide environment
 * variables, so the assembly turns off parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The start program as a player uses it: fresh saved values, typed commands, the printed output.</summary>
public sealed class Game : IDisposable
{
    /// <summary>
    /// Shared across instances. Each new game takes the next number, so two games in one process
    /// never share a prefs file, and the process id in the name keeps separate processes apart.
    /// </summary>
    static int count;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string prefs = Path.Combine(Path.GetTempPath(), $"prefs-{Environment.ProcessId}-{count++}.txt");
    public Host Host { get; private set; }

    public Game(string lang = "en_US.UTF-8")
    {
        // Removes a file left by an earlier run, so every game starts from fresh saved values.
        File.Delete(prefs);
        // Both variables are set for the whole process before Launch, so the Host started later
        // sees this game's file and language.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Environment.SetEnvironmentVariable("LANG", lang);
        Console.SetOut(output);
    }

    public string Output => output.ToString();
    public string Scene => Engine.loadedLevel;

    public Game Launch()
    {
        Host = new Host();
        Host.Start();
        return this;
    }

    public Game Run(params string[] commands)
    {
        foreach (var c in commands) Host.Run(c);
        return this;
    }

    /// <summary>Launches, waits for the menu and presses a play button; returns once the bull is running.</summary>
    public Game Play(bool starMode = false)
    {
        // The two points are the normal play button and the star-mode button. The one-second wait
        // leaves the menu time to appear, since it shows half a second after launch.
        Launch().Run("wait 1", starMode ? "click 880 350" : "click 132 362");
        Assert.True(Until(() => Scene == "smash", 3));
        Assert.True(Until(() => Player.gameState == "playGame", 3));
        return this;
    }

    /// <summary>Runs frames until the condition holds or the time is up.</summary>
    public bool Until(Func<bool> condition, float seconds)
    {
        // Each simulated second is 60 frames. With 2 seconds, the condition is tested before each
        // of 120 frames and once more after the last. If it already holds, true comes back without
        // running a frame.
        for (int i = 0; i < seconds * 60; i++)
        {
            if (condition()) return true;
            Host.Frames(1);
        }
        return condition();
    }

    public static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    public playerScript Player => Find<playerScript>("player");
    public setupScript Setup => Find<setupScript>("setup");
    public guiScript Gui => Find<guiScript>("Gui");
    public Transform Bull => GameObject.Find("player").transform;
    /// <summary>
    /// Picks the first scene object whose manScript has id -1; gives null if there is none.
    /// </summary>
    public manScript Rival => Engine.SceneObjects.Select(g => g.GetComponent<manScript>()).FirstOrDefault(m => m != null && m.id == -1);

    /// <summary>
    /// Looks the field up on the object's runtime type, including non-public ones. A misspelt name
    /// gives a null FieldInfo and so a NullReferenceException.
    /// </summary>
    public static object Get(object o, string field) => o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
    public static void Set(object o, string field, object value) => o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);

    /// <summary>The corner whose wall is within reach straight ahead: "left", "right" or null.</summary>
    public string CornerAhead(float reach = 1.2f) =>
        Physics.Raycast(Bull.position, Bull.forward, out var hit, reach, 1 << Scenes.Proxy) ? hit.collider.transform.parent.name : null;

    /// <summary>Plays for a while as a player would: turns at corners with the arrow keys and steps around barriers.</summary>
    public bool Drive(float seconds, Func<bool> until = null, Func<KeyCode?> steer = null)
    {
        // Stops early once the scene is no longer "smash". Keys go in for one frame and are
        // cleared right after it, so a held arrow lasts only while a corner is within reach.
        for (int i = 0; i < seconds * 60 && Scene == "smash"; i++)
        {
            if (until != null && until()) return true;
            var corner = CornerAhead();
            if (corner == "left") Input.heldKeys.Add(KeyCode.LeftArrow);
            if (corner == "right") Input.heldKeys.Add(KeyCode.RightArrow);
            var bull = GameObject.Find("bull");
            var lane = steer?.Invoke();
            // The barrier check and lane presses happen only every 10th frame, six times a
            // simulated second, and never while a corner is ahead. A barrier within 2.5 units in
            // front of the bull model sends it to the left when lane is below 3, otherwise to the
            // right.
            if (lane == null && corner == null && i % 10 == 0 && bull != null &&
                Physics.Raycast(bull.transform.position, Bull.forward, 2.5f, 1 << Scenes.Barrier))
                lane = (int)Get(Player, "lane") < 3 ? KeyCode.LeftArrow : KeyCode.RightArrow;
            if (lane != null && corner == null && i % 10 == 0) Input.pressedKeys.Add(lane.Value);
            Host.Frames(1);
            Input.heldKeys.Clear();
            Input.pressedKeys.Clear();
        }
        return until != null && until();
    }

    public void Dispose()
    {
        // Restores the real console, removes this game's saved values and clears the language for
        // the next game.
        Console.SetOut(console);
        File.Delete(prefs);
        Environment.SetEnvironmentVariable("LANG", null);
    }
}
