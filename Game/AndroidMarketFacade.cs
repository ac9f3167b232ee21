/*
 * Opens an app's store page on Android by passing the current Unity activity and an app URI to a
 * Java plugin object, then calling its openAndroidMarket method.
 */
using System;
using UnityEngine;



public class AndroidMarketFacade : IDisposable
{
	
	public AndroidMarketFacade ()
	{
	}
	

	public static void OpenAndroidMarket(string appURI){

		//get the current activity
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
				
			//call the plugin
			using (AndroidJavaObject jca = new AndroidJavaObject("com.CyroLin.AndroidMarket.AndroidMarketFacade", jo, appURI))
			{	
				// The using blocks release each Java reference once this call returns.
				jca.Call ("openAndroidMarket");
			
			}
		}
		
	}
	
	
    public void Dispose(){
	
	}
	
	
	
}
