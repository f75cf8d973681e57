/*
 * Broadcasts "InitVideo" with videoName when clicked. It also does so once, automatically, on the
 * first Start on this device, which it tracks with a PlayerPrefs flag.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class LaunchVideo : MonoBehaviour {

	private const string SAVE_KEY = "TrailerVideo";

	public string videoName = string.Empty;

	// Use this for initialization
	void Start () {
        // The key is shared by every instance, so only the first one ever started plays
        // automatically.
        var flag = PlayerPrefs.GetInt(SAVE_KEY, 0) == 1 ? true : false;
        if (!flag)
        {
            PlayerPrefs.SetInt(SAVE_KEY, 1);
            PlayerPrefs.Save();
            OnClick();
		}
	}

	void OnClick() {
		Messenger<string>.Broadcast("InitVideo", videoName, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
