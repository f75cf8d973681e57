/*
 * RunningOnRetinaIOS returns false on every call.
 */
using UnityEngine;

public class UniWebViewHelper 
{
	public static bool RunningOnRetinaIOS() {
		return false;
	}
}
