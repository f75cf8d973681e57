// Stand-in for the LEGO ID SDK's ScreenDebug: its on-screen log, where nothing here writes, so ClearLog has nothing to clear.
using UnityEngine;

public class ScreenDebug : MonoBehaviour
{
	public void ClearLog()
	{
	}
}
