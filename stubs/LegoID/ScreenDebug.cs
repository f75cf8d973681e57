// Stand-in for the LEGO ID SDK's ScreenDebug: the lines it would show on screen; ClearLog empties them.
using System.Collections.Generic;
using UnityEngine;

public class ScreenDebug : MonoBehaviour
{
	public readonly List<string> log = new List<string>();

	public void ClearLog()
	{
		log.Clear();
	}
}
