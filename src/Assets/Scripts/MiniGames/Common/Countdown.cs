using UnityEngine;
using System.Collections;

public class Countdown : MonoBehaviour
{
	void Awake()
	{
		Messenger<float>.AddListener("StartCountdown", OnStartCountdown);
	}

	void OnDestroy()
	{
		Messenger<float>.RemoveListener("StartCountdown", OnStartCountdown);
	}

	void OnStartCountdown(float seconds)
	{
		StopAllCoroutines();
		StartCoroutine(CountDown(seconds));
	}

	IEnumerator CountDown(float seconds)
	{
		for (float left = seconds; left > 0f; left -= 1f)
		{
			Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.CountDown, MessengerMode.DONT_REQUIRE_LISTENER);
			yield return new WaitForSeconds(Mathf.Min(left, 1f));
		}

		Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.CountDownGo, MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger.Broadcast("CompleteCountdown", MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
