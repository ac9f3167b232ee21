using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A test's run of the game, started as the example starts it, with PlayerPrefs in a file of its own.</summary>
public abstract class Play : IDisposable
{
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".txt");
    protected Host host;

    protected Play() { Engine.PrefsPath = prefs; Host.FreshProcess(); }

    public void Dispose()
    {
        File.Delete(prefs);
        Assert.Empty(Engine.Errors);
    }

    protected Host Start(RuntimePlatform platform = RuntimePlatform.WindowsPlayer, int width = 960, int height = 640, bool online = true)
    {
        return host = new Host(platform, width, height, online);
    }

    /// <summary>Starts and plays through the splash to the main menu, ready for input.</summary>
    protected Host ToMenu(RuntimePlatform platform = RuntimePlatform.WindowsPlayer, bool online = true, Action setup = null)
    {
        Start(platform, online: online);
        if (setup != null) setup();
        WaitFor(() => LoopHandler.loopMainState == LoopHandler.MAIN_STATE, 20);
        Settle();
        return host;
    }

    /// <summary>Plays stage 1 from stage select until the comet is live and the HUD is in place.</summary>
    protected void ToStage(Action setup = null, RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
    {
        ToMenu(platform);
        if (setup != null) setup();
        Go("buttonStart");
        host.Click("buttonPlay");
        WaitFor(() => LoopHandler.loopMainState == LoopHandler.INGAME_STATE && PlayerHandler.state == PlayerHandler.LIVE &&
                      !Get<Renderer>("bgBlack").enabled, 10);
    }

    protected static bool Idle { get { return Get<CameraHandler>("Main Camera").camState == CameraHandler.IDLE; } }

    protected void WaitFor(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++) host.Frame();
        Assert.True(condition(), "still waiting after " + seconds + " s");
    }

    /// <summary>Waits until the game is on the given screen and reads its input.</summary>
    protected void WaitForScreen(int state, float seconds)
    {
        WaitFor(() => LoopHandler.loopMainState == state && LoopHandler.loopSubState == LoopHandler.UPDATE_STATE, seconds);
    }

    /// <summary>Waits until a stage plays with the comet live.</summary>
    protected void WaitForPlay()
    {
        WaitFor(() => LoopHandler.loopMainState == LoopHandler.INGAME_STATE && PlayerHandler.state == PlayerHandler.LIVE, 10);
    }

    /// <summary>Clicks the named control and lets the camera move finish.</summary>
    protected void Go(string button)
    {
        host.Click(button);
        Settle();
    }

    /// <summary>Waits until the screen's camera move is over and the screen reads input.</summary>
    protected void Settle()
    {
        int s = LoopHandler.loopMainState;
        var rest = s == LoopHandler.MAIN_STATE ? CameraHandler.MAIN_POS : s == LoopHandler.OPTIONS_STATE ? CameraHandler.OPTIONS_POS
                 : s == LoopHandler.STORE_STATE ? CameraHandler.STORE_POS : CameraHandler.STAGES_POS;
        WaitFor(() => Idle && LoopHandler.loopSubState == LoopHandler.UPDATE_STATE && Obj("Main Camera").transform.position == rest, 10);
    }

    protected static GameObject Obj(string name) { return Engine.Objects.FirstOrDefault(o => Engine.Name(o) == name); }
    protected static T Get<T>(string name) where T : Component { return (T)Obj(name).GetComponent(typeof(T)); }
    protected bool Logged(string start) { return host.Events.Any(e => e.StartsWith(start)); }
    protected bool Shows(string line) { return host.Show().Contains(line); }
}
