using System;
using UnityEngine;



/// <summary>
/// The game's side of the OpenFeint Java plugin, reached through AndroidJavaObject like
/// AndroidMarketFacade. The plugin answers sign-in and achievement lists by messages to
/// SocialGaming (PlayerLoggedIn, PlayerLoggedOut, AchievementsUnlockedList, AchievementsLockedList);
/// the user id and the signed-in flag are read back from its static fields.
/// </summary>
public class OpenFeintFacade : IDisposable
{
	private const string PLUGIN_CLASS = "OpenFeintFacade";
	
	public OpenFeintFacade ()
	{
	}
	
	
	public void Init(string gameName, string productKey, string productSecret, string appId, int flags){
		CallPlugin("init", gameName, productKey, productSecret, appId, flags);
	}
	
	public string GetUserUniqueID(){
		using (AndroidJavaClass jc = new AndroidJavaClass(PLUGIN_CLASS))
		{
			return jc.GetStatic<string>("userUniqueID");
		}
	}
	
	public bool isUserLoggedIn(){
		using (AndroidJavaClass jc = new AndroidJavaClass(PLUGIN_CLASS))
		{
			return jc.GetStatic<bool>("userLoggedIn");
		}
	}
	
	public void OpenDashboard(){
		CallPlugin("openDashboard");
	}
	
	public void SubmitScore(string leaderboardId, int score){
		CallPlugin("submitScore", leaderboardId, score);
	}
	
	public void UnlockAchievement(int achievementId){
		CallPlugin("unlockAchievement", achievementId);
	}
	

	/// <summary>
	/// Each call builds a new plugin object from the current activity, as AndroidMarketFacade does;
	/// the using blocks release every Java reference.
	/// </summary>
	private static void CallPlugin(string method, params object[] args){

		//get the current activity
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			//call the plugin
			using (AndroidJavaObject jof = new AndroidJavaObject(PLUGIN_CLASS, jo))
			{
				jof.Call (method, args);
			}
		}
	}
	
	
    public void Dispose(){
	
	}
}
