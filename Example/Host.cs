// The host's part: a person's hands on the device (typed commands) and what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Host
{
    /// <summary>
    /// Every line the engine and the plugins send to Output, in order, plus the lines a show
    /// command adds. A caller can read what one command added by keeping the count from before it.
    /// </summary>
    public readonly List<string> Events = new List<string>();
    /// <summary>
    /// Set once from the platform: on Android and iPhone a click goes in as a touch, on every other
    /// platform as the mouse.
    /// </summary>
    readonly bool touch;

    /// <summary>Starts the player: scene 0, whose GameLoader loads the game's scene.</summary>
    public Host(RuntimePlatform platform = RuntimePlatform.WindowsPlayer, int width = 960, int height = 640, bool online = true, Action<string> echo = null)
    {
        // FreshProcess comes first so the scripts start from their first static values. Output and
        // LevelLoader are set before Scene.Load(0), so output during the load is caught and any
        // level the engine loads is built by Scene.Load.
        FreshProcess();
        Engine.Reset();
        Engine.SetPlatform(platform);
        Engine.SetScreen(width, height);
        Engine.SetReachability(online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
        Engine.Output = PluginHost.Output = s => { Events.Add(s); if (echo != null) echo(s); };
        Engine.LevelLoader = Scene.Load;
        touch = platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        Scene.Load(0);
        Engine.Start();
    }

    public bool Quit { get { return Engine.HasQuit; } }

    // A new run starts as a new process would: the scripts' and plugins' static fields as they
    // were before anything ran (a run of its own needs none of this; tests restart in one process).
    static readonly List<(FieldInfo field, object value)> initial =
        new[] { typeof(LoopHandler).Assembly, typeof(PluginHost).Assembly }.SelectMany(a => a.GetTypes())
        .Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToList();

    public static void FreshProcess()
    {
        // Arrays go back as copies, so the saved ones stay untouched for the next run. Any other
        // collection comes back as a new empty one of its type, whatever it held; this goes
        // through its parameterless constructor, and Activator throws if there is none. All other
        // values are set back as they were read.
        foreach (var (field, value) in initial)
            field.SetValue(null, value is Array a ? a.Clone() : value is System.Collections.ICollection ? Activator.CreateInstance(value.GetType()) : value);
    }

    public void Frame()
    {
        // Once the game quits, frames stop, so Wait and Click then pass no time.
        if (Quit) return;
        // Plugin answers queued before this frame come in ahead of the engine's step, so a plugin
        // call is answered on the next frame at the soonest.
        PluginHost.Deliver();
        Engine.Step();
    }

    public void Wait(float seconds)
    {
        // Sixty frames a second, rounded: 0.5 s gives 30 frames, 0.01 s gives 1 (0.6 rounds to 1),
        // and 0.008 s gives none (0.48 rounds to 0). The loop stops early on quit.
        for (int i = 0; i < Math.Round(seconds * 60) && !Quit; i++) Frame();
    }

    /// <summary>Presses the named object where the camera shows it: held two frames, then released.</summary>
    public void Click(string name)
    {
        // The first active object of that name in the engine's order is used; inactive ones are
        // passed over, and if none is found the method throws.
        var go = Engine.Objects.FirstOrDefault(o => Engine.Name(o) == name && o.active);
        if (go == null) throw new ArgumentException("no active object named " + name);
        Vector3 v = Engine.WorldToViewport(go.transform.position);
        // Viewport (0..1) to pixels: v = (0.5, 0.25) on a 960 by 640 screen gives (480, 160).
        var at = new Vector3(v.x * Screen.width, v.y * Screen.height, 0);
        // Held for two frames: a touch begins and then stays still, or the mouse button is down on
        // both frames.
        for (int i = 0; i < 2; i++)
        {
            if (touch) Engine.SetTouch(new Vector2(at.x, at.y), i == 0 ? TouchPhase.Began : TouchPhase.Stationary);
            else Engine.SetMouse(at, true);
            Frame();
        }
        // Released, then one more frame so the release is seen; a whole click takes three frames.
        if (touch) Engine.ClearTouches(); else Engine.SetMouse(at, false);
        Frame();
    }

    public void Run(string line)
    {
        // Only the first space splits: "axis Horizontal 1" gives "axis" and "Horizontal 1". Its
        // numbers are 0 (the word does not parse) and 1, which is why axis reads nums[1].
        var words = line.Trim().Split(new[] { ' ' }, 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        // A command short of numbers, such as "wait" alone, throws IndexOutOfRangeException when
        // it reads nums.
        var nums = arg.Split(' ').Where(s => s != "").Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0).ToArray();
        switch (words[0])
        {
            // A blank line passes no frame.
            case "": break;
            case "wait": Wait(nums[0]); break;
            case "click": Click(arg); break;
            // Key names must be KeyCode members written with their exact case; an unknown name
            // throws. The key gets one frame.
            case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg)); Frame(); break;
            // axis and tilt pass no frame: their values are read on the next frame that runs.
            case "axis": Engine.SetAxis(arg.Split(' ')[0], nums[1]); break;
            case "tilt": Engine.SetAcceleration(new Vector3(nums[0], nums[1], nums[2])); break;
            case "answer": PluginHost.Answer(arg); Frame(); break;
            case "suspend": Engine.Pause(true); Frame(); break;
            case "resume": Engine.Pause(false); Frame(); break;
            // These lines go into Events but not through echo; Program prints them itself.
            case "show": foreach (var s in Show()) Events.Add(s); break;
            default: throw new ArgumentException("unknown command: " + line);
        }
    }

    /// <summary>What the screen shows: each visible control with its texture, each visible text.</summary>
    public List<string> Show()
    {
        var shown = new List<string>();
        foreach (var go in Engine.Objects)
            foreach (var c in Engine.Components(go))
            {
                // For each component: an enabled GUIText on an active object is shown. Otherwise a
                // visible renderer with nonzero alpha shows its object's TextMesh text, if there
                // is a TextMesh and its text is not empty. Failing that it shows its texture's
                // name, and nothing if there is no texture.
                var gui = c as GUIText;
                var r = c as Renderer;
                if (gui != null && gui.enabled && go.active) shown.Add("text " + Engine.Name(go) + ": " + gui.text);
                else if (r != null && r.isVisible && r.material.color.a > 0)
                {
                    var mesh = go.GetComponent(typeof(TextMesh)) as TextMesh;
                    if (mesh != null) { if (mesh.text != "") shown.Add("text " + Engine.Name(go) + ": " + mesh.text); }
                    else if (r.material.mainTexture != null) shown.Add("control " + Engine.Name(go) + ": " + Engine.Name(r.material.mainTexture));
                }
            }
        return shown;
    }
}
