// Stand-ins for the Android and iOS plugins that the scripts call: billing (IABAndroid*), dialogs
// (EtceteraAndroid*), ads (AdMobAndroid*), Game Center (GameCenter*), Twitter and Facebook.
// They are billing, ad and sign-in services and are not rebuilt: each does plainly what the scripts
// need, logs its calls through PluginHost.Output, and answers through its manager's events on the
// next frame (PluginHost.Deliver), as the device's plugin would. Billing answers unpaid.
using System;
using System.Collections.Generic;

/// <summary>The host's side of the plugin stand-ins: their log, their answers, and what a test sets.</summary>
public static class PluginHost
{
    static Queue<Action> answers = new Queue<Action>();
    public static Action<string> Output = s => { };
    /// <summary>The open Android dialog ("alert" or "prompt"), or null.</summary>
    public static string OpenDialog { get; internal set; }
    /// <summary>What the device's billing service reports after init.</summary>
    public static bool BillingSupported = true;
    /// <summary>False: every purchase comes back unpaid. Only a test's own call sets it.</summary>
    public static bool AnswerPaid;
    /// <summary>Makes Game Center score posts fail.</summary>
    public static bool ScoresFail;

    internal static void Log(string s) { Output(s); }
    internal static void Later(Action a) { answers.Enqueue(a); }

    /// <summary>Delivers the answers the plugins owe (call once a frame).</summary>
    public static void Deliver()
    {
        int n = answers.Count;
        for (int i = 0; i < n; i++) answers.Dequeue()();
    }

    /// <summary>The person answers the open dialog: a button's text, or the prompt's text ("Cancel" cancels).</summary>
    public static void Answer(string text)
    {
        string dialog = OpenDialog;
        OpenDialog = null;
        Log("answer " + text);
        if (dialog != null) EtceteraAndroidManager.Answered(dialog, text);
    }
}

// ---- billing -----------------------------------------------------------------------------------
public static class IABAndroid
{
    public static void init(string publicKey)
    {
        PluginHost.Log("billing init");
        PluginHost.Later(() => IABAndroidManager.Supported(PluginHost.BillingSupported));
    }
    public static void purchaseProduct(string productId)
    {
        bool paid = PluginHost.AnswerPaid;
        PluginHost.Log("billing purchase " + productId + (paid ? ": paid" : ": unpaid"));
        PluginHost.Later(() => IABAndroidManager.Purchased(productId, paid));
    }
    public static void stopBillingService() { PluginHost.Log("billing stop"); }
}

public static class IABAndroidManager
{
    public static event Action<bool> billingSupportedEvent;
    public static event Action<string, string> purchaseSignatureVerifiedEvent;
    public static event Action<string> purchaseSucceededEvent, purchaseCancelledEvent, purchaseRefundedEvent;
    public static event Action transactionsRestoredEvent;
    internal static void Supported(bool supported) { if (billingSupportedEvent != null) billingSupportedEvent(supported); }
    internal static void Purchased(string id, bool paid)
    {
        var e = paid ? purchaseSucceededEvent : purchaseCancelledEvent;
        if (e != null) e(id);
    }
}

// ---- dialogs -----------------------------------------------------------------------------------
public static class EtceteraAndroid
{
    public static void showAlert(string title, string message, string positiveButton)
    {
        PluginHost.OpenDialog = "alert";
        PluginHost.Log("alert \"" + title + "\": " + message + " [" + positiveButton + "]");
    }
    public static void showAlert(string title, string message, string positiveButton, string negativeButton)
    {
        PluginHost.OpenDialog = "alert";
        PluginHost.Log("alert \"" + title + "\": " + message + " [" + positiveButton + "] [" + negativeButton + "]");
    }
    public static void showAlertPrompt(string title, string message, string promptHint, string promptText, string positiveButton, string negativeButton)
    {
        PluginHost.OpenDialog = "prompt";
        PluginHost.Log("prompt \"" + title + "\": " + message + " \"" + promptText + "\" [" + positiveButton + "] [" + negativeButton + "]");
    }
    public static void showToast(string text, bool useShortDuration) { PluginHost.Log("toast " + text); }
    public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, string bundleId)
    {
        PluginHost.Log("review prompt \"" + title + "\" for " + bundleId);
    }
}

public static class EtceteraAndroidManager
{
    public static event Action<string> alertButtonClickedEvent;
    public static event Action<string> promptFinishedWithTextEvent;
    public static event Action promptCancelledEvent;
    internal static void Answered(string dialog, string text)
    {
        if (dialog == "alert") { if (alertButtonClickedEvent != null) alertButtonClickedEvent(text); }
        else if (text == "Cancel") { if (promptCancelledEvent != null) promptCancelledEvent(); }
        else if (promptFinishedWithTextEvent != null) promptFinishedWithTextEvent(text);
    }
}

// ---- ads -----------------------------------------------------------------------------------------
public enum AdMobAndroidAd { Banner }

public static class AdMobAndroid
{
    public static void init(string publisherId) { PluginHost.Log("ads init"); }
    public static void createBanner(AdMobAndroidAd type, float xPos, float yPos)
    {
        PluginHost.Log("banner created at " + xPos + "," + yPos);
        PluginHost.Later(AdMobAndroidManager.Received);
    }
    public static void destroyBanner() { PluginHost.Log("banner destroyed"); }
    public static void hideBanner(bool shouldHide) { PluginHost.Log(shouldHide ? "banner hidden" : "banner shown"); }
    /// <summary>
    /// This stub gives 1 on every device, unlike the AdMob plugin, which reports the device's
    /// screen density; InitPlayerPrefs scales the banner's position by it.
    /// </summary>
    public static float getScreenDensity() { return 1f; }
}

public static class AdMobAndroidManager
{
    public static event Action receivedAdEvent;
    internal static void Received() { if (receivedAdEvent != null) receivedAdEvent(); }
}

// ---- Game Center ---------------------------------------------------------------------------------
public enum GameCenterLeaderboardTimeScope { Today }

public class GameCenterAchievement
{
    public string identifier;
    public float percentComplete;
}

public static class GameCenterBinding
{
    internal static bool authenticated;
    /// <summary>
    /// This stub always answers true, unlike the Game Center plugin, which reports whether the
    /// device has Game Center.
    /// </summary>
    public static bool isGameCenterAvailable() { return true; }
    public static void authenticateLocalPlayer()
    {
        PluginHost.Log("game center sign-in");
        PluginHost.Later(() =>
        {
            authenticated = true;
            GameCenterManager.Authenticated();
        });
    }
    public static bool isPlayerAuthenticated() { return authenticated; }
    public static string playerIdentifier() { return authenticated ? "G:local" : null; }
    public static void reportAchievement(string identifier, float percent)
    {
        PluginHost.Log("game center achievement " + identifier);
        PluginHost.Later(() => GameCenterManager.Reported(GameCenterManager.Achievement, identifier));
    }
    public static void resetAchievements() { PluginHost.Log("game center achievements reset"); }
    public static void reportScore(long score, string leaderboardId)
    {
        bool fail = PluginHost.ScoresFail;
        PluginHost.Log("game center score " + score + " to " + leaderboardId + (fail ? ": failed" : ""));
        PluginHost.Later(() => GameCenterManager.Reported(fail ? GameCenterManager.ScoreFailed : GameCenterManager.ScoreFinished, leaderboardId));
    }
    public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope) { PluginHost.Log("game center leaderboards " + timeScope); }
}

public static class GameCenterManager
{
    internal const int Achievement = 0, ScoreFinished = 1, ScoreFailed = 2;
    public static event Action playerAuthenticated, playerLoggedOut;
    public static event Action<string> playerFailedToAuthenticate, reportScoreFinished, reportScoreFailed, reportAchievementFinished;
    public static event Action<List<GameCenterAchievement>> achievementsLoaded;
    internal static void Authenticated() { if (playerAuthenticated != null) playerAuthenticated(); }
    internal static void Reported(int what, string id)
    {
        var e = what == Achievement ? reportAchievementFinished : what == ScoreFinished ? reportScoreFinished : reportScoreFailed;
        if (e != null) e(id);
    }
}

// ---- Twitter and Facebook ------------------------------------------------------------------------
public static class TwitterAndroid
{
    internal static bool loggedIn;
    public static void init(string consumerKey, string consumerSecret)
    {
        PluginHost.Log("twitter init");
        PluginHost.Later(TwitterAndroidManager.Initialized);
    }
    public static bool isLoggedIn() { return loggedIn; }
    public static void showLoginDialog()
    {
        PluginHost.Log("twitter login");
        PluginHost.Later(() =>
        {
            loggedIn = true;
            TwitterAndroidManager.LoggedIn("player");
        });
    }
    public static void logout() { loggedIn = false; PluginHost.Log("twitter logout"); }
    public static void postUpdate(string update) { PluginHost.Log("twitter post \"" + update + "\""); }
}

public static class TwitterAndroidManager
{
    public static event Action<string> loginDidSucceedEvent, loginDidFailEvent;
    public static event Action twitterInitializedEvent;
    internal static void Initialized() { if (twitterInitializedEvent != null) twitterInitializedEvent(); }
    internal static void LoggedIn(string user) { if (loginDidSucceedEvent != null) loginDidSucceedEvent(user); }
}

public static class FacebookAndroid
{
    internal static bool loggedIn;
    public static void init(string appId) { PluginHost.Log("facebook init"); }
    public static bool isSessionValid() { return loggedIn; }
    public static void showLoginDialog()
    {
        PluginHost.Log("facebook login");
        PluginHost.Later(() =>
        {
            loggedIn = true;
            FacebookAndroidManager.Raise(true);
        });
    }
    public static void logout() { loggedIn = false; PluginHost.Log("facebook logout"); }
    public static void showPostMessageDialog() { Posted("facebook post dialog"); }
    public static void showPostMessageDialogWithOptions(string link, string linkName, string linkToImage, string caption)
    {
        Posted("facebook post " + link + " \"" + caption + "\"");
    }
    static void Posted(string what)
    {
        PluginHost.Log(what);
        PluginHost.Later(() => FacebookAndroidManager.Raise(false));
    }
}

public static class FacebookAndroidManager
{
    public static event Action authDidSucceedEvent, dialogDidSucceedEvent, dialogWasCancelledEvent;
    public static event Action<string> authDidFailEvent;
    internal static void Raise(bool auth) { var e = auth ? authDidSucceedEvent : dialogDidSucceedEvent; if (e != null) e(); }
}
