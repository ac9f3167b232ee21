/*
 * Covers start-up and the main menu on desktop. The screen layout for each size, the saved
 * settings and progress read at start, the splash, camera moves between screens, and quitting are
 * each checked against LoopHandler statics and scene objects.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    /// <summary>
    /// Each row gives the width, height, expected deviceScreenAR and bgMain x-scale. The ratio is
    /// not the plain quotient. Portrait 640x960 and square 1000x1000 both give 1.5, and 864x480
    /// (1.8) gives 1.77 like 1280x720.
    /// </summary>
    [Theory]
    [InlineData(960, 640, 1.5f, 34.5f)]
    [InlineData(640, 960, 1.5f, 34.5f)]
    [InlineData(1024, 768, 1.33f, 34.35f)]
    [InlineData(800, 480, 1.66f, 38.4f)]
    [InlineData(1024, 600, 1.7f, 39.3f)]
    [InlineData(1280, 720, 1.77f, 41f)]
    [InlineData(1280, 800, 1.6f, 38.4f)]
    [InlineData(864, 480, 1.77f, 41f)]
    [InlineData(1000, 1000, 1.5f, 34.5f)]
    public void StartUpLaysTheScreenOutForItsRatio(int width, int height, float ratio, float backgroundScale)
    {
        Start(width: width, height: height);
        // One frame is enough for the layout to be set.
        host.Frame();
        Assert.Equal(ratio, LoopHandler.deviceScreenAR);
        Assert.Equal(backgroundScale, Obj("bgMain").transform.localScale.x);
    }

    [Fact]
    public void StartUpReadsSavedSettingsAndProgressWithFirstRunDefaults()
    {
        File.WriteAllLines(prefs, new[] { "musicOn=0", "stage2-unlock=2", "stage2-stars=3", "stage2-minutes=1", "stage2-seconds=7" });
        Start();
        host.Frame();
        Assert.Equal(0, LoopHandler.enableMusic);
        Assert.Equal(1, LoopHandler.enableSound);
        // Stored values override the defaults: music 0 and stage 2 at 2. Missing ones take
        // first-run values: sound 1, stage 1 at 1, stage 3 at 0 and stage 10 at -1.
        Assert.Equal(new[] { 1, 2, 0 }, LoopHandler.stagesUnlockedList[0..3]);
        Assert.Equal(-1, LoopHandler.stagesUnlockedList[9]);
        Assert.Equal(3, LoopHandler.starsCollectedList[1]);
        Assert.Equal(7, LoopHandler.playTimeSecondsList[1]);
        Assert.Equal(SocialGaming.ACHIEVEMENTS_COUNT, LoopHandler.achievementsUnlocked.Length);
    }

    [Fact]
    public void SplashFadesTheLogoInAndOutThenTheMainMenuFollowsWithItsMusic()
    {
        Start();
        host.Frame();
        var logo = Get<Renderer>("eLogo");
        WaitFor(() => LoopHandler.loopSubState == LoopHandler.UPDATE_STATE, 10);
        Assert.Equal(LoopHandler.SPLASH_STATE, LoopHandler.loopMainState);
        // Once the splash reads input, the logo is fully opaque and the menu music has started.
        Assert.Equal(1f, logo.material.color.a);
        Assert.True(Logged("play HomeTownProud325"));
        WaitFor(() => LoopHandler.loopMainState == LoopHandler.MAIN_STATE, 10);
        // Unity's null comparison shows that the logo was destroyed on the way to the main menu.
        Assert.True(logo == null);
        Settle();
        Assert.True(Shows("control buttonStart: button_start_512"));
    }

    [Fact]
    public void MainMenuButtonsMoveTheCameraAndBackOrEscapeReturns()
    {
        ToMenu();
        Go("buttonOptions");
        Assert.Equal(LoopHandler.OPTIONS_STATE, LoopHandler.loopMainState);
        Assert.True(Obj("Main Camera").transform.position == CameraHandler.OPTIONS_POS);
        // A menu button plays energy_absorb.
        Assert.True(Logged("sound energy_absorb"));
        host.Run("key Escape");
        host.Frame();
        Settle();
        Assert.Equal(LoopHandler.MAIN_STATE, LoopHandler.loopMainState);

        Go("buttonStore");
        Assert.Equal(LoopHandler.STORE_STATE, LoopHandler.loopMainState);
        Go("buttonBack2");
        Assert.Equal(LoopHandler.MAIN_STATE, LoopHandler.loopMainState);

        // Back3, clicked during the move, is dropped, so the game still ends on stage select
        // showing Stage-1.
        host.Click("buttonStart");
        host.Click("buttonBack3");      // the camera still moves: dropped
        Settle();
        Assert.Equal(LoopHandler.STAGES_STATE, LoopHandler.loopMainState);
        Assert.True(Obj("Main Camera").transform.position == CameraHandler.STAGES_POS);
        Assert.True(Shows("text textStageNumber: Stage-1"));
        Go("buttonBack3");
        Assert.Equal(LoopHandler.MAIN_STATE, LoopHandler.loopMainState);
    }

    [Fact]
    public void QuitButtonOrEscapeOnTheMainMenuEndsTheDesktopRun()
    {
        ToMenu();
        host.Click("buttonQuit");
        Assert.True(host.Quit);

        // A new ToMenu gives a new Host whose Quit is false, so Escape alone on the main menu must
        // end the run.
        ToMenu();
        host.Run("key Escape");
        Assert.True(host.Quit);
    }
}
