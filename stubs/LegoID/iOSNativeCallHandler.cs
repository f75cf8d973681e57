// Stand-in for the LEGO ID SDK's iOSNativeCallHandler: records the native windows it is asked to show.
using UnityEngine;

public class iOSNativeCallHandler
{
	public static int noConnectionWindowsShown;

	public static void ShowNoConnectionWindow()
	{
		noConnectionWindowsShown++;
		Debug.Log("No connection window shown");
	}
}
