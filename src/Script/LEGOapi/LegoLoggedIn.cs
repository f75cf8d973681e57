/*
 * Writes a received string to the hosting page's browser console.
 */
using UnityEngine;

public class LegoLoggedIn : MonoBehaviour
{
	public void onLoggedIn (string str)
	{
		Application.ExternalCall("console.log",str);
	}
}
