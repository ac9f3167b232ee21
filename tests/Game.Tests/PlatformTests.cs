/*
 * Runs the game as Android or iOS and checks its platform paths: touch and tilt input, confirm
 * alerts, billing, banners, social links, suspend and Game Center. PluginHost flags such as
 * AnswerPaid, BillingSupported and ScoresFail decide how the plugin side answers. Replies to
 * alerts and prompts are fed in with "answer" commands. Each ToMenu makes a new Host, so Logged
 * and host.Events only see events from that run.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlatformTests : Play
{
    const RuntimePlatform Android = RuntimePlatform.Android, iOS = RuntimePlatform.IPhonePlayer;

    /// <summary>
    /// Back repeats the Escape, one-frame and Settle sequence that returns the options screen to
    /// the main menu.
    /// </summary>
    void Back() { host.Run("key Escape"); host.Frame(); Settle(); }

    [Fact]
    public void AndroidTouchesPressTheButtonsAndTheAccelerometerSteersCalibratedOnResume()
    {
        // The setup runs after the menu is reached and before stage select.
        ToStage(() => RotationHandler.DELTA_ENERGY = 0, Android);
        var comet = Obj("Player").transform;
        float y = comet.localPosition.y;
        // Tilting makes the comet rise by more than 0.5 within 0.3 seconds.
        host.Run("tilt 0.4 0 -0.9");
        host.Wait(0.3f);
        Assert.True(comet.localPosition.y > y + 0.5f);
        host.Click("buttonPause");
        WaitForScreen(LoopHandler.PAUSE_STATE, 3);
        host.Click("buttonResume");
        WaitForScreen(LoopHandler.INGAME_STATE, 3);
        // The tilt command is never undone, yet after Resume the comet holds its height to two
        // decimals. The pose held at resume acts as the neutral one.
        y = comet.localPosition.y;
        host.Wait(0.3f);
        Assert.Equal(y, comet.localPosition.y, 2);
    }

    [Fact]
    public void AndroidAsksBeforeQuittingOrClearingAndCancelDoesNothing()
    {
        File.WriteAllLines(prefs, new[] { "stage1-unlock=2", "stage2-unlock=1" });
        ToMenu(Android);
        Go("buttonOptions");
        host.Click("buttonClear");
        Assert.True(Logged("alert \"Clear Data\""));
        // Cancel leaves progress alone, so stage 1 still reads 2. Answering Clear resets it to 1
        // and 0.
        host.Run("answer Cancel");
        Assert.Equal(2, LoopHandler.stagesUnlockedList[0]);
        host.Click("buttonClear");
        host.Run("answer Clear");
        Assert.Equal(new[] { 1, 0 }, LoopHandler.stagesUnlockedList[0..2]);
        Back();
        host.Click("buttonQuit");
        // Quit waits on the alert: host.Quit stays false until Quit is answered, and the billing
        // stop is logged on the way out.
        Assert.False(host.Quit);
        Assert.True(Logged("alert \"Quit Game\""));
        host.Run("answer Quit");
        Assert.True(host.Quit);
        Assert.True(Logged("billing stop"));
    }

    [Fact]
    public void AndroidStoreStaysLockedWhenUnpaidWarnsWhenUnsupportedAndUnlocksForGoodWhenPaid()
    {
        ToMenu(Android);
        Assert.True(Logged("banner created"));
        Go("buttonStore");
        host.Click("buttonBuy2");
        host.Wait(0.2f);
        // Without AnswerPaid the purchase comes back unpaid. Stage 10 stays at -1 and the buy
        // button stays up.
        Assert.True(Logged("billing purchase content_2_unlock.all.stages: unpaid"));
        Assert.Equal(-1, LoopHandler.stagesUnlockedList[9]);
        Assert.True(Shows("text storeText2: - Unlock all stages!") && Obj("buttonBuy2").active);

        // From here on, purchases are answered as paid. Buy1 removes the banner and buy2 unlocks
        // stage 10 (0) and hides its button.
        PluginHost.AnswerPaid = true;
        host.Click("buttonBuy1");
        host.Click("buttonBuy2");
        host.Wait(0.2f);
        Assert.True(Logged("banner destroyed"));
        Assert.True(Shows("text storeText1: - All banners removed!") && Shows("text storeText2: - All stages unlocked!"));
        Assert.Equal(0, LoopHandler.stagesUnlockedList[9]);
        Assert.False(Obj("buttonBuy2").active);

        // This restart reads the purchase back from prefs with billing reported unsupported. No
        // banner is made, stage 18 reads 0, and both buy buttons stay hidden because nothing is
        // left to buy.
        ToMenu(Android, setup: () => PluginHost.BillingSupported = false);
        Assert.False(Logged("banner created"));
        Assert.Equal(0, LoopHandler.stagesUnlockedList[17]);
        Go("buttonStore");
        Assert.False(Obj("buttonBuy1").active || Obj("buttonBuy2").active);
        // Empty prefs bring back a first run. Buying with billing unsupported then shows the "Not
        // supported" alert.
        File.WriteAllLines(prefs, new string[0]);
        ToMenu(Android, setup: () => PluginHost.BillingSupported = false);
        Go("buttonStore");
        host.Click("buttonBuy2");
        Assert.True(Logged("alert \"Not supported\""));
    }

    [Fact]
    public void AndroidLinksReviewSharingAndOpenFeintGoThroughTheirServicesOnlyWhileOnline()
    {
        ToMenu(Android);
        Assert.True(Logged("java OpenFeintFacade.init("));
        host.Click("buttonMoreGames");
        Assert.Contains(host.Events, e => e.StartsWith("java ") && e.EndsWith("AndroidMarketFacade.openAndroidMarket()"));
        Assert.Contains(host.Events, e => e.Contains("market://search"));
        host.Click("buttonSocialGaming");
        Assert.True(Logged("java OpenFeintFacade.openDashboard()"));
        host.Click("buttonSocialTwitter");
        host.Wait(0.2f);
        Assert.True(Logged("twitter login") && Logged("prompt \"Twitter\""));
        host.Run("answer Hello");
        Assert.True(Logged("twitter post \"Hello\"") && Logged("toast Message successfully posted!"));
        host.Click("buttonSocialFacebook");
        host.Wait(0.2f);
        Assert.True(Logged("facebook login") && Logged("facebook post "));
        // After logging out of both networks, the next clicks log in again, so each login event
        // appears twice.
        SocialNetworks.LogOut(SocialNetworks.TWITTER);
        SocialNetworks.LogOut(SocialNetworks.FACEBOOK);
        host.Click("buttonSocialTwitter");
        host.Click("buttonSocialFacebook");
        Assert.Equal(2, host.Events.Count(e => e == "twitter login"));
        Assert.Equal(2, host.Events.Count(e => e == "facebook login"));
        Go("buttonStart");
        Assert.True(Logged("review prompt"));

        // An offline run makes none of the login or review calls.
        ToMenu(Android, online: false);
        host.Click("buttonSocialTwitter");
        host.Click("buttonSocialFacebook");
        Go("buttonStart");
        Assert.False(Logged("twitter login") || Logged("facebook login") || Logged("review prompt"));
    }

    [Fact]
    public void AndroidSuspendWhilePlayingPauses()
    {
        ToStage(() => RotationHandler.DELTA_ENERGY = 0, Android);
        // Suspend and resume during play leave the game paused. The last banner event is "banner
        // shown".
        host.Run("suspend");
        host.Run("resume");
        WaitForScreen(LoopHandler.PAUSE_STATE, 3);
        Assert.True(LoopHandler.gameInPause);
        Assert.Equal("banner shown", host.Events.Last(e => e.StartsWith("banner")));
    }

    [Fact]
    public void GameCenterSignsInPostsScoresShowsAchievementsOnceAndRepostsAFailedScore()
    {
        ToMenu(iOS);
        Assert.Equal(SocialGaming.CONNECTED, SocialGaming.state);
        host.Click("buttonSocialGaming");
        Assert.True(Logged("game center leaderboards"));
        Go("buttonStart");
        host.Click("buttonPlay");
        WaitForPlay();
        // 500 energy brings up the "energy eater novice" text and the cup. About two seconds later
        // both are hidden, and the achievement is sent to Game Center only once.
        SocialGaming.totalEnergy = 500;
        WaitFor(() => Get<GUIText>("textCurrentUnlockedAchievement").enabled, 1);
        Assert.Equal("energy eater novice", Get<GUIText>("textCurrentUnlockedAchievement").text);
        Assert.True(Get<Renderer>("eCup").enabled);
        host.Wait(2.1f);
        Assert.False(Get<GUIText>("textCurrentUnlockedAchievement").enabled);
        Assert.Single(host.Events, e => e == "game center achievement energy_eater_novice");

        // The score post at game over fails. The stage timer is not shortened here, so the wait
        // allows up to 15 seconds.
        PluginHost.ScoresFail = true;
        WaitForScreen(LoopHandler.GAMEOVER_STATE, 15);
        host.Frame();
        var post = host.Events.Single(e => e.StartsWith("game center score"));
        Assert.EndsWith("to stage01: failed", post);

        ToMenu(iOS);
        // On the next start the same score is posted again, this time without the failure mark.
        Assert.Contains(post.Replace(": failed", ""), host.Events);
    }
}
