/*
 * Drives the desktop menu screens (options, clear, store and stage select) through host clicks and
 * keys. After each step it checks LoopHandler statics, PlayerPrefs values and the lines returned
 * by host.Show. Some tests write "key=value" progress into the test's own prefs file before the
 * first ToMenu. A second ToMenu starts a new Host on that same file, which acts as a restart and
 * shows whether the stored values are read back.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// The -99 default lets a test tell a key that was never stored from a stored 0, as the store
    /// test does for the purchase key.
    /// </summary>
    int Pref(string key) { return PlayerPrefs.GetInt(key, -99); }

    [Fact]
    public void OptionsToggleMusicSoundAndHintsStoreThemAndARestartReadsThemBack()
    {
        ToMenu();
        Go("buttonOptions");
        host.Click("buttonMusic");
        host.Click("buttonMusic");      // the music still fades out: dropped
        // The sprite is the off one because only the first of the two clicks took effect.
        Assert.True(Shows("control buttonMusic: button_music_off_256"));
        // One second lets the fade finish before isPlaying is read.
        host.Wait(1);
        Assert.False(Get<AudioSource>("Music").isPlaying);
        host.Click("buttonSound");
        Assert.Equal(0, LoopHandler.enableSound);
        // Sound events are counted before the HowTo click and again after it, so an equal count
        // shows that a click with sound off plays nothing.
        int sounds = host.Events.Count(e => e.StartsWith("sound"));
        host.Click("buttonHowTo");
        Assert.Equal(sounds, host.Events.Count(e => e.StartsWith("sound")));
        // Turning hints off stores 1 under every howTo1-show … howToN-show key. After the restart
        // each entry of howToTextsNeededList reads back as true.
        Assert.All(Enumerable.Range(1, LoopHandler.HOWTO_TEXTS_COUNT), i => Assert.Equal(1, Pref("howTo" + i + "-show")));
        Assert.Equal(new[] { 0, 0, 0 }, new[] { Pref("musicOn"), Pref("soundOn"), Pref("howToOn") });
        // Escape needs one frame to be read before Settle can wait on the camera move back to the
        // main menu.
        host.Run("key Escape");
        host.Frame();
        Settle();
        Assert.Equal(LoopHandler.MAIN_STATE, LoopHandler.loopMainState);

        // This is the restart: a fresh Host on the same prefs file.
        ToMenu();
        Assert.Equal(new[] { 0, 0, 0 }, new[] { LoopHandler.enableMusic, LoopHandler.enableSound, LoopHandler.enableHowToPlay });
        Assert.All(LoopHandler.howToTextsNeededList, Assert.True);
        Go("buttonOptions");
        Assert.True(Shows("control buttonMusic: button_music_off_256"));
        host.Click("buttonMusic");
        host.Wait(1);
        Assert.True(Get<AudioSource>("Music").isPlaying);
        Assert.Equal(1, Pref("musicOn"));
    }

    [Fact]
    public void ClearOnDesktopPutsProgressBackToFirstRunAndItStaysClearedAfterARestart()
    {
        File.WriteAllLines(prefs, new[] { "stage1-unlock=2", "stage2-unlock=1", "stage1-stars=3", "stage1-minutes=1", "stage1-seconds=9", "howTo3-show=1" });
        ToMenu();
        Go("buttonOptions");
        // On desktop the clear acts at once, with no alert to confirm. The Android test has to
        // answer one first.
        host.Click("buttonClear");
        Assert.True(Logged("sound check_point"));
        // The first two entries are 1 and 0, so stage 1 is open and stage 2 is locked. Hint 3 is
        // index 2 of howToTextsNeededList.
        Assert.Equal(new[] { 1, 0 }, LoopHandler.stagesUnlockedList[0..2]);
        Assert.Equal(0, LoopHandler.starsCollectedList[0]);
        Assert.False(LoopHandler.howToTextsNeededList[2]);

        ToMenu();
        Assert.Equal(new[] { 1, 0, 0, 0 }, new[] { LoopHandler.stagesUnlockedList[0], LoopHandler.stagesUnlockedList[1], LoopHandler.playTimeMinutesList[0], LoopHandler.playTimeSecondsList[0] });
        Go("buttonStart");
        // A zero play time is shown as --:-- rather than 00:00.
        Assert.True(Shows("text textPlayTime: --:--"));
        Assert.True(Shows("control eStar1Menu: star_empty_256"));
    }

    [Fact]
    public void StoreOnDesktopOnlyAnimatesTheBuyButtonsAndBackReturns()
    {
        ToMenu();
        Go("buttonStore");
        int sounds = host.Events.Count(e => e.StartsWith("sound"));
        host.Click("buttonBuy1");
        host.Click("buttonBuy2");
        // Each buy click adds exactly one sound event, so the two clicks add 2. No billing event
        // is logged and the purchase key stays absent.
        Assert.Equal(sounds + 2, host.Events.Count(e => e.StartsWith("sound")));
        Assert.True(Get<ButtonStandardHandler>("buttonBuy2").enabled);
        Assert.False(Logged("billing"));
        Assert.Equal(-99, Pref("content_2_unlock.all.stages"));
        // Index 9 (stage 10) keeps -1. The Android purchase test shows this becoming 0 once paid.
        Assert.Equal(-1, LoopHandler.stagesUnlockedList[9]);
        Go("buttonBack2");
        Assert.Equal(LoopHandler.MAIN_STATE, LoopHandler.loopMainState);
    }

    [Fact]
    public void StageSelectStepsThroughTheStagesAndPlaysOnlyAnOpenOne()
    {
        ToMenu();
        Go("buttonStart");
        // At stage 1 the left arrow is disabled.
        Assert.False(Get<ButtonArrowHandler>("buttonArrowLeft").enabled);
        // Three clicks move from stage 1 to stage 4, which is padlocked on a first run.
        for (int i = 0; i < 3; i++) host.Click("buttonArrowRight");
        var shown = host.Show();
        Assert.Contains("text textStageNumber: Stage-4", shown);
        Assert.Contains("text textWorldName: Blue Ocean", shown);
        Assert.Contains("control ePadlock: padlock_256", shown);
        Assert.Contains("control eSnapshot: sea_snapshot_512", shown);
        host.Click("buttonPlay");
        host.Wait(1);
        // Play on a locked stage leaves the game on stage select, and bgBlack stays transparent.
        Assert.Equal(LoopHandler.STAGES_STATE, LoopHandler.loopMainState);
        Assert.Equal(0f, Get<Renderer>("bgBlack").material.color.a);

        // Fourteen more clicks (3 to 16) reach stage 18, the last one, where the right arrow is
        // disabled.
        for (int i = 3; i < 17; i++) host.Click("buttonArrowRight");
        Assert.True(Shows("text textWorldName: The Outer Space"));
        Assert.True(Shows("text textStageNumber: Stage-18"));
        Assert.False(Get<ButtonArrowHandler>("buttonArrowRight").enabled);
        for (int i = 0; i < 17; i++) host.Click("buttonArrowLeft");
        Assert.True(Shows("text textStageNumber: Stage-1"));
        Assert.False(Shows("control ePadlock: padlock_256"));

        host.Click("buttonPlay");
        // Play on the open stage 1 fades bgBlack to opaque and reaches INGAME_STATE within 5
        // seconds.
        WaitFor(() => LoopHandler.loopMainState == LoopHandler.INGAME_STATE, 5);
        Assert.Equal(1f, Get<Renderer>("bgBlack").material.color.a);
        Assert.Equal(1, StageHandler.currentStage);
    }

    [Fact]
    public void ProgressStoredOnStageClearShowsOnStageSelectAfterARestart()
    {
        File.WriteAllLines(prefs, new[] { "stage1-unlock=2", "stage2-unlock=1", "stage1-stars=2", "stage1-minutes=1", "stage1-seconds=5" });
        ToMenu();
        Go("buttonStart");
        var shown = host.Show();
        // With stage1-stars=2, stars 1 and 2 are filled and star 3 is empty. Minutes 1 and seconds
        // 5 show as 01:05.
        Assert.Contains("control eStar2Menu: star_fill_256", shown);
        Assert.Contains("control eStar3Menu: star_empty_256", shown);
        Assert.Contains("text textPlayTime: 01:05", shown);
        host.Click("buttonArrowRight");
        // Stage 2 is unlocked (stage2-unlock=1) but has no stored time, so it shows --:--.
        Assert.False(Shows("control ePadlock: padlock_256"));
        Assert.True(Shows("text textPlayTime: --:--"));
    }
}
