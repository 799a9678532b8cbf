// The example host: it does the Unity engine's part for this game and no more. There are no scene
// files, so it builds each scene's objects in code, sets the fields the inspector would set, wires
// buttons to the scripts' public methods, runs frames and turns typed commands into taps, keys and
// trigger events. Driving is the physics engine's part: `enter` and `leave` stand in for it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Thirty frames per simulated second; `wait` turns seconds into frames with the same 30, so the
/// two must change together.
/// </summary>
public static class Host
{
    const float FrameLength = 1f / 30;
    /// <summary>
    /// The current scene's buttons and what each one does. Tap accepts only objects in this map,
    /// and Build empties it on every scene load because the previous scene's objects are gone.
    /// </summary>
    static readonly Dictionary<GameObject, Action> buttons = new Dictionary<GameObject, Action>();
    // Blank placeholders for the bus paints.
    static readonly Texture[] paints = { new Texture { name = "YellowPaint" }, new Texture { name = "RedPaint" }, new Texture { name = "BluePaint" } };

    public static void Main()
    {
        Start();
        string line;
        // Stops at the end of input, or once the game has called Application.Quit even if lines
        // are left.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Do(line);
    }

    public static void Start()
    {
        // Build order: MainMenu is index 0, BusSelection is 1, and Level01 to Level10 are 2 to 11,
        // so Level03 is 4. Index-based loads and Application.loadedLevel follow this order.
        Engine.scenes = new[] { "MainMenu", "BusSelection" }.Concat(Enumerable.Range(1, 10).Select(n => "Level" + n.ToString("00"))).ToArray();
        Engine.build = Build;
        // Engine state is static and Start can be called again, as each test does, so a quit left
        // by an earlier run is cleared.
        Engine.quit = false;
        Engine.Load("MainMenu");
        // Load has already run the scripts' Start methods; this frame runs their first Update.
        Engine.Frame(FrameLength);
    }

    // Runs one typed command, then at least one frame, and one more after a scene load so that the
    // new scene has run its first frame.
    public static void Do(string line)
    {
        // Splits at the first space only, so the argument keeps any further spaces. For example,
        // "wait  2" gives the command wait and, after trimming, the argument "2".
        var words = line.Trim().Split(' ', 2);
        var argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "tap": Tap(argument); break;
            case "key":
                // Enum.TryParse also accepts numbers, so "key 27" presses Escape. A name outside
                // KeyCode is reported and nothing is pressed.
                if (Enum.TryParse(argument, out KeyCode key)) Engine.Press(key);
                else Console.WriteLine("Unknown key: " + argument);
                break;
            case "wait":
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                    Console.WriteLine("Not a number of seconds: " + argument);
                // A failed parse leaves seconds at 0. For n frames' worth of seconds the loop runs
                // n-1 frames and the frame after the switch adds one, so wait 1 runs 30, wait 0.5
                // runs 15 and wait 0 runs one. A scene load inside the loop does not stop it.
                for (var frame = 1; frame < seconds * 30 && !Engine.quit; frame++)
                    Engine.Frame(FrameLength);
                break;
            // These send the trigger messages the physics engine would send when the bus touches
            // or leaves the named object.
            case "enter": Trigger(argument, "OnTriggerEnter"); break;
            case "leave": Trigger(argument, "OnTriggerExit"); break;
            case "show": Show(); break;
            case "": break;
            default: Console.WriteLine("Unknown command: " + words[0]); break;
        }
        if (!Engine.quit && Engine.Frame(FrameLength))
            Engine.Frame(FrameLength);
    }

    static void Tap(string name)
    {
        // Find sees only active objects, so a button under a hidden panel counts as not shown. If
        // two active buttons share a name, the one made first wins.
        var button = GameObject.Find(name);
        // The checks run in order: the button must be in this scene's map, no tap passes while
        // LoadingScreen is active, and a level button is refused while its lock image shows. For
        // "Level03Button", Substring(5, 2) is "03", which gives LevelLockImage3. Level01 has no
        // lock image, so it is never refused.
        if (button == null || !buttons.ContainsKey(button))
            Console.WriteLine("No button " + name + " is shown");
        else if (GameObject.Find("LoadingScreen") != null)
            Console.WriteLine("The loading screen covers " + name);
        else if (name.StartsWith("Level") && GameObject.Find("LevelLockImage" + int.Parse(name.Substring(5, 2))) != null)
            Console.WriteLine(name + " is locked");
        else
            buttons[button]();
    }

    static void Trigger(string name, string message)
    {
        var target = GameObject.Find(name);
        // The bus is the active object tagged Player, which only level scenes make. Its Collider
        // is the argument a trigger method receives, as with Unity's OnTriggerEnter(Collider).
        var bus = GameObject.FindGameObjectWithTag("Player");
        if (target == null || bus == null)
            Console.WriteLine("No bus and trigger " + name + " are shown");
        else
            target.SendMessage(message, bus.GetComponent<Collider>());
    }

    static void Show()
    {
        Console.WriteLine(Application.loadedLevelName + (Time.timeScale == 0 ? ", time frozen" : ", time running") + (AudioListener.pause ? ", sound paused" : ", sound on"));
        // Objects that are inactive, or that sit under an inactive parent, are left out; the rest
        // print in creation order.
        foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            // An entry is null when the object lacks that component or holds the default (origin,
            // no constraints, no clip, no true bool), and null entries are dropped below. BusDoor,
            // for example, prints as "BusDoor, at (2.0, 0.0, 30.0)".
            var parts = new[]
            {
                o.name,
                o.GetComponent<Text>() is Text text ? "text " + text.text : null,
                o.GetComponent<Light>() is Light light ? "light " + light.intensity : null,
                o.GetComponent<Renderer>()?.material.mainTexture is Texture paint ? "paint " + paint.name : null,
                o.transform.position.Equals(new Vector3()) ? null : "at " + o.transform.position,
                o.GetComponent<Rigidbody>() is Rigidbody body && body.constraints != RigidbodyConstraints.None ? "frozen " + body.constraints : null,
                o.GetComponent<Animation>()?.playing is string clip ? "playing " + clip : null,
                o.GetComponent<Animator>()?.bools.Where(b => b.Value).Select(b => b.Key).ToArray() is { Length: > 0 } on ? "animator " + string.Join(" ", on) : null,
            };
            Console.WriteLine("  " + string.Join(", ", parts.Where(part => part != null)));
        }
    }

    static void Build(string scene)
    {
        buttons.Clear();
        // Every scene other than the two menus gets the same level layout, so Level01 to Level10
        // differ only in name and build index.
        if (scene == "MainMenu") BuildMainMenu();
        else if (scene == "BusSelection") BuildBusSelection();
        else BuildLevel();
    }

    static void BuildMainMenu()
    {
        // Fields are set before any Start runs because Load calls StartAll only after the builder
        // returns, just as inspector values are in place before Start.
        var menu = Make("MainMenu").AddComponent<MainMenu>();
        menu.LoadingScreen = Make("LoadingScreen");
        // Both sound buttons call one method, Sound.
        Button("SoundOnButton", null, menu, "Sound");
        Button("SoundOffButton", null, menu, "Sound");
        foreach (var method in new[] { "Play", "RateUs", "MoreGames" })
            Button(method + "Button", null, menu, method);
        // The lock images and level buttons are children of this panel, so hiding the panel hides
        // them from Find and Tap.
        menu.LevelSelectionPanel = Make("LevelSelectionPanel");
        var levels = menu.LevelSelectionPanel.AddComponent<LevelSelectionManager>();
        for (var n = 1; n <= 10; n++)
        {
            var level = "Level" + n.ToString("00");
            if (n > 1)
                typeof(LevelSelectionManager).GetField("LevelLockImage" + n).SetValue(levels, Make("LevelLockImage" + n, menu.LevelSelectionPanel));
            // Each level button calls the manager method named after its scene; for example,
            // Level04Button calls Level04.
            Button(level + "Button", menu.LevelSelectionPanel, levels, level);
        }
    }

    static void BuildBusSelection()
    {
        var selection = Make("BusSelectionManager").AddComponent<BusSelectionManager>();
        selection.busBody = Make("BusBody");
        selection.busBody.AddComponent<Renderer>();
        selection.textureArray = paints;
        // The script gets the Select button so it can hide or show it; the tests expect it hidden
        // for a paint the total score has not reached.
        selection.selectButton = Button("SelectButton", null, selection, "SelectVehicleButton");
        Button("NextButton", null, selection, "NextTexture");
        Button("PreviousButton", null, selection, "PreviousTexture");
        Score("TotalScore", true);
    }

    static void BuildLevel()
    {
        var manager = Make("GameManager").AddComponent<GameManager>();
        manager.carTextures = paints;
        // Each pair names a panel and the methods of the buttons under it; an empty name puts
        // Pause and Ads at top level. Button names are the method plus "Button", so several panels
        // have a RestartButton or a MainMenuButton. Tap reaches whichever is active, or the
        // earliest made if more than one is.
        foreach (var (panel, methods) in new[] { ("", "Pause Ads"), ("LevelPausedPanel", "Resume Restart MainMenu Back MoreGames"), ("LevelCompletePanel", "NextLevel Restart MainMenu"), ("LevelOverPanel", "Restart MainMenu"), ("ExitConformationPanel", "Yes No") })
        {
            var parent = panel == "" ? null : Make(panel);
            foreach (var method in methods.Split(' '))
                Button(method + "Button", parent, manager, method);
        }
        var timer = Make("Timer").AddComponent<Timer>();
        timer.timer = 90;
        timer.Timertext = timer.gameObject.AddComponent<Text>();
        Score("Score", false);

        var bus = Make("Bus");
        // Trigger and FindGameObjectWithTag find the bus by this tag.
        bus.tag = "Player";
        // The Rigidbody carries the position constraints that the tests expect a passenger stop to
        // set and clear.
        bus.AddComponent<Rigidbody>();
        bus.AddComponent<Collider>();
        bus.AddComponent<Renderer>();
        var lights = bus.AddComponent<IndicatorLightsSystem>();
        // The indicators are children of the bus, so they are hidden or destroyed with it.
        lights.leftIndicator = Make("LeftIndicator", bus).AddComponent<Light>();
        lights.rightIndicator = Make("RightIndicator", bus).AddComponent<Light>();
        Button("LeftIndicatorButton", null, lights, "leftIndicatorFunction");
        Button("RightIndicatorButton", null, lights, "rightIndicatorFunction");

        Make("MainCamera");
        // Positions are (x, 0, z). The stop's children sit at x 7 or 8 and z 30 or 31, beside the
        // stop at (5, 0, 30).
        Make("BusDoor", null, 2, 30);
        var stop = Make("PassengerStop", null, 5, 30).AddComponent<PassengerSystem>();
        stop.SecondaryCamera = Make("SecondaryCamera");
        stop.walkAnim = new AnimationClip { name = "Walk" };
        stop.idleAnim = new AnimationClip { name = "Idle" };
        stop.ChildModel = Make("ChildModel", stop.gameObject, 7, 30);
        stop.ChildModel.AddComponent<Animation>();
        stop.ChildModel.AddComponent<AnimationController>();
        stop.ChildModel1 = Make("ChildModel1", stop.gameObject, 7, 31);
        stop.ChildModel2 = Make("ChildModel2", stop.gameObject, 8, 30);
        stop.ChildModel3 = Make("ChildModel3", stop.gameObject, 8, 31);
        foreach (var child in new[] { stop.ChildModel1, stop.ChildModel2, stop.ChildModel3 })
            child.AddComponent<Animator>();
        Make("DropPoint", null, 0, 200).AddComponent<PassengerDrop>();
        Make("GameOverCollider", null, 0, 100).AddComponent<GameOverCollider>();
        Make("SelfDestructor", null, 0, 50).AddComponent<SelfDestructor>();
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float z = 0)
    {
        var made = new GameObject(name);
        // A null parent makes a top-level object.
        made.transform.parent = parent?.transform;
        // The position is stored as given, even for a child; it is not an offset from the parent.
        made.transform.position = new Vector3(x, 0, z);
        return made;
    }

    // A button calls its target's public method by name, as a button's click event in a scene does.
    static GameObject Button(string name, GameObject parent, Component target, string method)
    {
        // The button object carries only its Transform; its action lives in the map, not on the
        // object.
        var button = Make(name, parent);
        // SendMessage reaches every component on the target's object that has the method, so
        // sibling components can answer too.
        buttons[button] = () => target.gameObject.SendMessage(method);
        return button;
    }

    static void Score(string name, bool total)
    {
        var score = Make(name).AddComponent<ScoreSystem>();
        // True on bus selection and false in a level; each ScoreSystem writes into its own Text.
        score.totalScore = total;
        score.scoreText = score.gameObject.AddComponent<Text>();
    }
}
