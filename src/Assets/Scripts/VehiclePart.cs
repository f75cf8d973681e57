using UnityEngine;

public class VehiclePart : Clickable
{
	public VehicleType vehicleType;

	protected override void OnClick()
	{
		Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.PieceCollected, MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger<VehicleType>.Broadcast("ShowPopupVehiclePart", vehicleType, MessengerMode.DONT_REQUIRE_LISTENER);

		SingletonBehaviour<VehiclePartController>.instance.CollectVehiclePart(vehicleType, 1, true);

		Messenger.Broadcast("CheckRewards", MessengerMode.DONT_REQUIRE_LISTENER);

		Object.Destroy(gameObject);
	}
}
