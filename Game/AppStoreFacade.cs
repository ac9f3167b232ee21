/*
 * Opens the app store by passing a string to a statically linked native openAppStore function.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class AppStoreFacade : MonoBehaviour
{

	[DllImport("__Internal", EntryPoint = "openAppStore")]
	private static extern float openAppStore(string str);


	public static void OpenAppStore(string str)
	{
		openAppStore(str);
	}

}
