/*
 * On click, broadcasts this object's UI sound type; no listener is required.
 */
using UnityEngine;

public class UIAudioSendMessage : MonoBehaviour {
	public UIAudio.Audio type;
	void OnClick()
	{
		Messenger<UIAudio.Audio>.Broadcast("UI_Audio", type, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
