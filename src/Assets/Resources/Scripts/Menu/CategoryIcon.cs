using UnityEngine;

public class CategoryIcon : MonoBehaviour {

	public VehicleType vehicleType;
	
	void OnClick() {
		Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.GenericSelection, MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger<VehicleType>.Broadcast("SelectCategory", vehicleType, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
