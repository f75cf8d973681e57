// Stand-in for Samsung's Zirconia licence service: no licence can be had here, so every check answers EZIRCONIA_NOT_PURCHASED (11) to the asking object in a later frame, as the native plugin's UnitySendMessage does.
using UnityEngine;

public static class ZirconiaService
{
	public static void CheckLicense(string gameObjectName, bool checkLocalOnly)
	{
		PlayerLoop.Post(() =>
		{
			GameObject go = GameObject.Find(gameObjectName);
			if (go != null) go.SendMessage("OnZirconiaCallback", "11");
		});
	}
}
