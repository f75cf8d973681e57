using UnityEngine;

/// <summary>Handles vehicle icon on spin click. Sending its name to the spin.</summary>
public class VehicleIcon : MonoBehaviour {

	public string vehicle;
	
	void OnClick() {
		// Plays the selection sound, then sends the name; neither broadcast needs a listener.
		Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.GenericSelection, MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger<string>.Broadcast("SelectVehicle", vehicle, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
