/*
 * Plays interface sound effects in reply to "UI_Audio" messages. Awake subscribes PlayAudio and
 * registers a "UI" source on this object, and OnDestroy unsubscribes. PlayAudio maps each Audio
 * value to one clip name and plays it as a one-shot on that source, so senders such as
 * UIAudioSendMessage pass only the enum value.
 */
using UnityEngine;

public class UIAudio : MonoBehaviour {
	////////////
	public enum Audio{
		ButtonClick,
		DisabledElement,
		ErrorMessage,
		GenericSelection,
		ListScroll,
		UnlockedElement,
		PieceCollected,
		Zoom,
		FailureJingle,
		SucessJingle,
		Pause,
		StudCollected,
		NoStud,
		CountDown,
		CountDownGo
	}
	////////////
	// Use this for initialization
	void Awake () {
	
		// Added here and removed under the same message name and delegate in OnDestroy, so the two
		// calls must change together.
		Messenger<Audio>.AddListener("UI_Audio", PlayAudio);
		// Registers the "UI" channel on this object, which every PlayOneShot in PlayAudio targets
		// by the same name.
		AudioManager.instance.AddAudioSource(gameObject, "UI");
	}

	void OnDestroy()
	{
		Messenger<Audio>.RemoveListener("UI_Audio", PlayAudio);
	}
	///////////////
	void PlayAudio(Audio audio)
	{
		// Every Audio value has a case here; a value added without a case plays nothing.
		switch(audio)
		{
			case Audio.ButtonClick:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_button_click");
			break;

			case Audio.DisabledElement:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_disabled_element_click");
			break;

			case Audio.ErrorMessage:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_error_message");
			break;

			case Audio.GenericSelection:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_Generic_selection_click");
			break;

			case Audio.ListScroll:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_list_scroll");
			break;

			case Audio.UnlockedElement:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_vehicle_minifig_unlocked");
			break;

			case Audio.PieceCollected:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_vehicle_piece_collected");
			break;

			case Audio.Zoom:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_zoom_direction_click");
			break;

			case Audio.FailureJingle:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_failure_jingle");
			break;	

			case Audio.SucessJingle:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_success_jingle");
			break;

			case Audio.Pause:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_pause");
			break;

			case Audio.StudCollected:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_stud_collected");
			break;

			case Audio.NoStud:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_neighborhood_too_expensive");
			break;

			case Audio.CountDown:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_starting_countdown_1_2_3");
			break;

			case Audio.CountDownGo:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_starting_countdown_go");
			break;		

		}
	}
}
