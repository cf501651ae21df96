using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The start: does the Unity player's part and no more. It runs the game's [RuntimeInitializeOnLoadMethod]s, loads
// the Startup scene with its GameApp, runs the first second of frames, then turns typed lines into the player's input.
public static class Player
{
    /// <summary>
    /// Set by Start; Show reads it, so Start must run before any "show".
    /// </summary>
    static GameApp app;

    // The start keeps its frames to the real clock, as a device does (the game's own timers read DateTime.Now);
    // the tests run them as fast as they can.
    static bool realTime;

    // Starts the game as the Unity player does: a fresh engine, the load-time methods, the Startup scene's GameApp.
    public static GameApp Start()
    {
        Engine.Reset();
        // Every static method with the attribute in the game's assembly, public or not, is invoked
        // with no arguments, in reflection order rather than Unity's load-type order.
        foreach (MethodInfo method in typeof(GameApp).Assembly.GetTypes()
                     .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                     .Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null))
        {
            method.Invoke(null, null);
        }
        Engine.Step();
        app = GameObject.Find("GameApp").GetComponent<GameApp>();
        Engine.Step();
        return app;
    }

    // One input line (see README); what it prints goes to output. False once the line asks to quit.
    public static bool Execute(string line, TextWriter output)
    {
        // Splits on single spaces only. A blank line is ignored and advances no frame.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "click": Deliver(arg, output, go => EventSystem.Click(go)); break;
            case "down": Deliver(arg, output, go => EventSystem.PointerDown(go)); break;
            case "up": Deliver(arg, output, go => EventSystem.PointerUp(go)); break;
            case "drag":
                if (words.Length == 4)
                {
                    // Invariant culture makes "0.5" parse the same under any system locale. "drag
                    // name dx dy" moves by a delta, while "drag name target" drags onto another
                    // active object.
                    var delta = new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
                    Deliver(arg, output, go => EventSystem.DragBy(go, delta));
                }
                else
                {
                    GameObject target = words.Length > 2 ? Engine.FindForInput(words[2]) : null;
                    if (target == null) output.WriteLine("no active object " + (words.Length > 2 ? words[2] : "(target missing)"));
                    else Deliver(arg, output, go => EventSystem.Drag(go, target));
                }
                break;
            // The text is the remaining words rejoined with single spaces, so runs of spaces
            // collapse.
            case "type": Deliver(arg, output, go => Type(go, string.Join(" ", words.Skip(2)))); break;
            // Key names match KeyCode case-insensitively, and a frame is stepped even when the
            // name is missing.
            case "key": if (arg == null) output.WriteLine("key name missing"); else Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); Engine.Step(); break;
            case "wait": Wait(float.Parse(arg ?? "1", CultureInfo.InvariantCulture)); break;
            case "show": Show(output); break;
            case "quit": return false;
            default: output.WriteLine("unknown input: " + line); break;
        }
        // The game asking to quit also ends the input loop.
        return !Application.quitRequested;
    }

    static void Wait(float seconds)
    {
        if (!realTime)
        {
            Engine.Run(seconds);
            return;
        }
        var clock = Stopwatch.StartNew();
        // Always runs at least one frame. Each sleep targets frame × FrameTime since the start, so
        // a slow frame shortens the next sleep instead of adding drift. With a 0.02 s frame, wait
        // 0.05 runs 3 frames ending near 60 ms.
        int frames = Math.Max(1, (int)Math.Ceiling(seconds / Engine.FrameTime));
        for (int frame = 1; frame <= frames; frame++)
        {
            Engine.Step();
            Thread.Sleep(Math.Max(0, (int)(frame * Engine.FrameTime * 1000 - clock.ElapsedMilliseconds)));
        }
    }

    // Typing into an active InputField (redeem codes).
    static bool Type(GameObject go, string text)
    {
        InputField field = go.GetComponents<InputField>().FirstOrDefault();
        // Returning false makes Deliver report that the object did not take the input.
        if (field == null || !field.isActiveAndEnabled) return false;
        field.text = text;
        return true;
    }

    static void Deliver(string name, TextWriter output, Func<GameObject, bool> send)
    {
        GameObject go = name == null ? null : Engine.FindForInput(name);
        if (go == null) output.WriteLine("no active object " + name);
        else if (!send(go)) output.WriteLine(name + " did not take the input");
        // Steps once whether or not the object was found, so each command advances the game
        // exactly one frame.
        Engine.Step();
    }

    // The active objects' Text contents (name: text), the open panels (the outermost active mediators) and, in a battle,
    // where each living fighter stands.
    static void Show(TextWriter output)
    {
        GameObject[] active = Engine.SceneObjects().Where(go => go.activeInHierarchy).ToArray();
        foreach (GameObject go in active)
            foreach (Text text in go.GetComponents<Text>())
                if (text.enabled && !string.IsNullOrEmpty(text.text)) output.WriteLine(go.name + ": " + text.text);
        // A panel counts as open only if no ancestor, starting from its parent, holds a mediator,
        // so nested mediators are left out.
        var panels = active.SelectMany(go => go.GetComponents<BaseMediator>()).Where(m => !HasMediatorAbove(m.transform.parent));
        output.WriteLine("open: " + string.Join(", ", panels.Select(m => m.GetType().Name)));
        if (app.Stage?.stageData is BattleData battle && battle.playerInfo != null)
            foreach (BattleEntity fighter in battle.entityComponent.players.Where(f => f.GetComponent<CurrentAttributeComponent>().IsAlive))
                output.WriteLine((fighter == battle.playerInfo ? "player" : fighter.nick) + " at " + fighter.GetComponent<MoveComponent>().pos);
    }

    static bool HasMediatorAbove(Transform t)
    {
        for (; t != null; t = t.parent)
            if (t.gameObject.GetComponents<BaseMediator>().Length > 0) return true;
        return false;
    }

    public static void Main(string[] args)
    {
        // Only the console run keeps real time; tests that call Start and Execute directly run
        // frames as fast as they can.
        realTime = true;
        Start();
        Wait(1f);
        string line;
        while ((line = Console.ReadLine()) != null && Execute(line, Console.Out)) { }
    }
}
