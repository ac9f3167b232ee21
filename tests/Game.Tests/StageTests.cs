/*
 * Plays stages on desktop and checks the timer, steering, time-out, pause, stage clear and
 * last-stage rules. Setup callbacks shorten stages, build energy elements and set checkpoint
 * timers so that each outcome comes within seconds. The results are read from GUIText texts,
 * renderer state, LoopHandler states and stored PlayerPrefs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests : Play
{
    static string Text(string name) { return Get<GUIText>(name).text; }
    /// <summary>
    /// On needs both the renderer and the object to be active. A button counts as shown only then.
    /// </summary>
    static bool On(string name) { return Get<Renderer>(name).enabled && Obj(name).active; }

    [Fact]
    public void PlayCountsTheTimerDownAndSteersTheCometWithinItsLimit()
    {
        ToStage();
        Assert.True(Logged("play travelize_full"));
        host.Wait(1.1f);
        string before = Text("textCheckPointTimer");
        host.Wait(1);
        // Substring(3) takes the seconds after "mm:". One second of play lowers them by 1.
        Assert.Equal(int.Parse(before.Substring(3)) - 1, int.Parse(Text("textCheckPointTimer").Substring(3)));
        var comet = Obj("Player").transform;
        host.Run("axis Vertical 1");
        host.Wait(1.5f);
        // Holding up for 1.5 seconds clamps the comet exactly at PLAYER_Y_LIMIT. Holding down then
        // moves it more than 2 below that within half a second.
        Assert.Equal(PlayerHandler.PLAYER_Y_LIMIT, comet.localPosition.y);
        host.Run("axis Vertical -1");
        host.Wait(0.5f);
        Assert.True(comet.localPosition.y < PlayerHandler.PLAYER_Y_LIMIT - 2);
    }

    [Fact]
    public void TimeOutKillsTheCometShowsGameOverAndRetryOrMenuFollow()
    {
        ToStage(() => RotationHandler.DELTA_ENERGY = 0);
        // A 1.5 s timer runs out within the 3 s wait. The timer then shows 00:00 and game over
        // follows.
        StageHandler.timerCheckPoint = 1.5f;
        WaitFor(() => Get<GUIText>("textTimeOut").enabled, 3);
        Assert.Equal("00:00", Text("textCheckPointTimer"));
        WaitForScreen(LoopHandler.GAMEOVER_STATE, 8);
        Assert.True(Logged("sound game_over"));
        Assert.True(Get<GUIText>("textGameOver").enabled);
        Assert.StartsWith("score= ", Text("textStatTotalScore"));
        Assert.True(On("buttonRetry") && On("buttonMenu") && !On("buttonResume"));
        // Clicking the frame swaps the stat page, from total score to traveled and burned counts.
        host.Click("frameInGame");
        Assert.StartsWith("traveled= ", Text("textStatTraveledMeters"));
        Assert.True(Get<GUIText>("textStatBurnedBirdCount").enabled && !Get<GUIText>("textStatTotalScore").enabled);

        host.Click("buttonRetry");
        WaitForPlay();
        // Retry starts the stage again with the timer back above 55 s.
        Assert.True(StageHandler.timerCheckPoint > 55);

        StageHandler.timerCheckPoint = 0.5f;
        WaitForScreen(LoopHandler.GAMEOVER_STATE, 8);
        host.Click("buttonMenu");
        WaitFor(() => LoopHandler.loopMainState == LoopHandler.MAIN_STATE, 8);
        Settle();
        Assert.True(Shows("control buttonStart: button_start_512"));
        Assert.True(Logged("play HomeTownProud325"));
    }

    [Fact]
    public void PauseButtonEscapeOrSuspendPauseAndResumeContinues()
    {
        ToStage(() => RotationHandler.DELTA_ENERGY = 0);
        host.Click("buttonPause");
        WaitForScreen(LoopHandler.PAUSE_STATE, 3);
        // Pausing sets timeScale to 0, so the checkpoint timer does not change over a second of
        // waiting.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(On("buttonResume") && On("buttonRetry") && On("buttonMenu") && Get<GUIText>("textPause").enabled);
        float timer = StageHandler.timerCheckPoint;
        host.Wait(1);
        Assert.Equal(timer, StageHandler.timerCheckPoint);
        // Each frame click toggles the stat text on and off.
        host.Click("frameInGame");
        Assert.True(Get<GUIText>("textStatTraveledMeters").enabled);
        host.Click("frameInGame");
        Assert.False(Get<GUIText>("textStatTraveledMeters").enabled);
        host.Click("buttonResume");
        WaitForScreen(LoopHandler.INGAME_STATE, 3);
        host.Wait(0.5f);
        Assert.True(StageHandler.timerCheckPoint < timer);

        host.Run("key Escape");
        WaitForScreen(LoopHandler.PAUSE_STATE, 3);
        host.Click("buttonResume");
        WaitForScreen(LoopHandler.INGAME_STATE, 3);
        host.Run("suspend");
        // Suspending during play also pauses.
        WaitFor(() => LoopHandler.loopMainState == LoopHandler.PAUSE_STATE, 1);
    }

    [Fact]
    public void PassingTheLastBlockClearsTheStageStoresProgressAndNextOrRetryPlaysTheNextStage()
    {
        // Each stage's block holds an energy that the comet eats, leaving its sparkle under the block.
        ToStage(() =>
        {
            // Stages 1 and 2 are shortened to 10 and each is given one energy element, so each
            // clears quickly.
            StageHandler.MAX_STAGE_1_LENGHT = 10; StageHandler.MAX_STAGE_2_LENGHT = 10; RotationHandler.DELTA_ENERGY = 0;
            for (int stage = 1; stage <= 2; stage++) ElementTests.Build(stage, () => ElementTests.Element<EnergyHandler>("energy", 7));
        });
        WaitForScreen(LoopHandler.STAGECLEAR_STATE, 30);
        // The comet eats the single energy, so maxEnergy is 1.
        Assert.Equal(1, ScoreHandler.maxEnergy);
        Assert.True(Logged("sound comet_victory_fanfare"));
        Assert.True(Get<GUIText>("textStageClear").enabled && On("buttonNextStage"));
        // Clearing stage 1 stores 2 for it, unlocks stage 2 with 1, and stores a play time that
        // matches the lists.
        Assert.Equal(2, PlayerPrefs.GetInt("stage1-unlock"));
        Assert.Equal(1, PlayerPrefs.GetInt("stage2-unlock"));
        Assert.Equal(new[] { LoopHandler.playTimeMinutesList[0], LoopHandler.playTimeSecondsList[0] },
                     new[] { PlayerPrefs.GetInt("stage1-minutes"), PlayerPrefs.GetInt("stage1-seconds") });
        Assert.True(PlayerPrefs.GetInt("stage1-seconds") > 0);

        host.Click("buttonNextStage");
        WaitForPlay();
        Assert.Equal(2, StageHandler.currentStage);
        // Stage 2 starts with 00:59 on its timer.
        Assert.Equal("00:59", Text("textCheckPointTimer"));
        WaitForScreen(LoopHandler.STAGECLEAR_STATE, 30);
        Assert.Equal(2, PlayerPrefs.GetInt("stage2-unlock"));
        Assert.False(StageHandler.isGameComplete);

        // Retry after clearing stage 2 plays stage 2 again, with a fresh timer.
        host.Click("buttonRetry");
        WaitForPlay();
        Assert.Equal(2, StageHandler.currentStage);
        Assert.Equal("00:59", Text("textCheckPointTimer"));
    }

    [Fact]
    public void ClearingTheLastStageMarksTheGameCompleteWithNoNextStage()
    {
        // The purchase key and stage18-unlock=1 make stage 18 playable from the start.
        File.WriteAllLines(prefs, new[] { "content_2_unlock.all.stages=1", "stage18-unlock=1" });
        ToMenu(setup: () => { StageHandler.MAX_STAGE_18_LENGHT = 10; RotationHandler.DELTA_ENERGY = 0; });
        Go("buttonStart");
        // Seventeen right clicks move from stage 1 to stage 18.
        for (int i = 0; i < 17; i++) host.Click("buttonArrowRight");
        host.Click("buttonPlay");
        WaitForScreen(LoopHandler.STAGECLEAR_STATE, 40);
        Assert.Equal(18, StageHandler.currentStage);
        Assert.True(StageHandler.isGameComplete);
        Assert.False(On("buttonNextStage"));
        // Clearing stage 18 sets isGameComplete, hides Next Stage and stores 2 for the stage.
        Assert.Equal(2, PlayerPrefs.GetInt("stage18-unlock"));
    }
}
