/*
 * Button that broadcasts "CreateBuilding" with its building type when clicked.
 */
using UnityEngine;

public class UISelectBuilding : MonoBehaviour {

	public UILabel label;
	public BuildingType buildingType;
	
	void OnClick() {
		Messenger<BuildingType>.Broadcast("CreateBuilding", buildingType, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
}
