// The start: registers the scenes and prefabs, loads a scene, plays a key script and prints what a player would see.
// Key script lines: "<seconds> press|release <KeyCode>", "<seconds> click <button> [arg]", "<seconds> show".
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Start
{
    public static void Main(string[] args)
    {
        // The first argument is the scene number handed to SceneManager.Load and the second, if
        // given, is a key script path; with no script Continue gets no lines, so the scene is
        // loaded but not one frame is stepped.
        int scene = int.Parse(args[0]);
        string[] script = args.Length > 1 ? File.ReadAllLines(args[1]) : new string[0];
        Play(scene, script, Console.Out);
    }

    public static void Play(int scene, string[] script, TextWriter output)
    {
        Console.SetOut(output);
        // Clears every object, input state and pending destroy, puts timeScale back to 1 and
        // reseeds Random with 1, so the same scene and script give the same output on each run.
        Engine.Reset();
        // A fresh start: the game's static state begins as the program loads it.
        TutState.tutPhase = 0; PauseMenu.gamePaused = PauseMenu.gameOver = false; Languages.lang = 0;
        Scenes.Register();
        SceneManager.Load(scene);
        clock = 0f;
        Continue(script);
    }

    /// <summary>
    /// Shared by Play and Continue: seconds of scene time played so far, counted in whole steps of
    /// Time.step.
    /// </summary>
    static float clock;

    /// <summary>Goes on playing the loaded scene; times are counted from the scene's start.</summary>
    public static void Continue(params string[] script)
    {
        foreach (var line in script.Select(l => l.Trim()).Where(l => l != "" && !l.StartsWith("#")))
        {
            var part = line.Split(' ');
            float at = float.Parse(part[0], System.Globalization.CultureInfo.InvariantCulture);
            // Whole frames run until the clock reaches the line's time, so a line falling between
            // two steps acts at the first step at or after it, and a time already passed acts at
            // once with no step.
            while (clock < at) { Engine.Step(); clock += Time.step; }
            switch (part[1])
            {
                case "press": Input.Press(Enum.Parse<KeyCode>(part[2])); break;
                case "release": Input.Release(Enum.Parse<KeyCode>(part[2])); break;
                case "click": Click(part[2], part.Length > 3 ? part[3] : null); break;
                case "show": Show(clock); break;
            }
        }
    }

    static void Click(string button, string arg)
    {
        Console.WriteLine("click " + button + (arg != null ? " " + arg : ""));
        // Inactive objects and disabled components are searched too; the first behaviour whose
        // type has a public method of that name gets the call, and if none has one only the echo
        // line is printed.
        var all = Engine.objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
        foreach (var b in all)
        {
            var m = b.GetType().GetMethod(button);
            if (m == null) continue;
            // The optional argument is parsed as an int and passed as the only parameter; without
            // it the method is called with none.
            m.Invoke(b, arg == null ? null : new object[] { int.Parse(arg) });
            return;
        }
    }

    public static void Show(float clock)
    {
        Console.WriteLine($"-- t={clock:0.00}s scene {SceneManager.current} timeScale {Time.timeScale} paused {PauseMenu.gamePaused} gameOver {PauseMenu.gameOver}");
        var rooms = Camera.main?.GetComponent<WorldRooms>();
        var ws = Camera.main?.GetComponent<WorldState>();
        // On the menu the camera has no WorldRooms, so the room line is skipped there.
        if (rooms != null && rooms.curr != null)
            Console.WriteLine($"   room {rooms.curr.number[0]},{rooms.curr.number[1]} contains {rooms.curr.contains} level {ws.getLevel()} camera {Camera.main.transform.position}");
        foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            var st = o.GetComponent<MyState>();
            // Minions print only while following, in a short form naming their parent.
            if (st != null && o.tag != "Minnion")
                Console.WriteLine($"   {o.name} {o.tag} at {o.transform.position} hp {st.getHP()} lives {st.getLives()} alive {st.isAlive()} action {st.getAction()} dir {st.getDir()} anim {o.GetComponent<Animator>()?.state} following {st.isFollowing()}");
            else if (st != null && st.isFollowing())
                Console.WriteLine($"   {o.name} following {st.getParent().name} hp {st.getHP()}");
            var t = o.GetComponent<Text>();
            if (t != null && t.text != "") Console.WriteLine($"   text {o.name}: {t.text.Replace("\n", " | ")}");
            var tm = o.GetComponent<TMPro.TextMeshPro>();
            if (tm != null) Console.WriteLine($"   text {o.name}: {tm.text.Replace("\n", " | ")}");
            var g = o.GetComponent<CanvasGroup>();
            // Text objects that also carry a CanvasGroup, such as the hints, show their text but
            // not their alpha.
            if (g != null && o.GetComponent<Text>() == null) Console.WriteLine($"   {o.name} alpha {g.alpha:0.00}");
        }
    }
}
