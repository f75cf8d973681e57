/*
 * Confirm button for either a building or an item purchase. In Building mode it sends the last
 * type set by an icon to the target lot as ConstructBuilding, then refreshes the price colors. In
 * Item mode it purchases, or on Cancel resets, every ItemLot under the target's parent.
 */
using UnityEngine;

public class UIConfirmConstruction : MonoBehaviour {
	
	public enum ConfirmType{
	    Building,
	    Item
	}
	
	public ConfirmType type;
	private BuildingType buildingType = (BuildingType)(-1);
	
	[HideInInspector]
	public GameObject target;
	
	UISprite m_sprite;
	UIBuildingMenu m_uiBuildingMenu;
	
	private bool m_inputEnabled = true;

	void Awake() {
		m_sprite = gameObject.GetComponentInChildren<UISprite>();
	    if ( type == ConfirmType.Building) {
			// The building menu is looked up only in Building mode; Item-mode buttons never use
			// it.
			m_uiBuildingMenu = FindObjectOfType(typeof(UIBuildingMenu)) as UIBuildingMenu;
	    }
	}
	
	void OnClick() {

		if (m_inputEnabled) {
		   if ( type == ConfirmType.Building) {
				target.SendMessage("ConstructBuilding", buildingType);
				
				// Refreshes every icon's lock color against the studs left after the purchase.
				m_uiBuildingMenu.BroadcastMessage("IsLocked", SendMessageOptions.DontRequireReceiver);

		   }else if (type == ConfirmType.Item) {
				ItemLot[] items = target.transform.parent.GetComponentsInChildren<ItemLot>();
				for (int i = 0; i < items.Length; ++i) {
					// Buys every ItemLot found under the target's parent, then saves the user
					// once.
					items[i].Purchase();
				}
				SingletonBehaviour<User>.instance.Save();
		   }
		}
	}
	
	public void Cancel() {
       if ( type == ConfirmType.Item) {
			ItemLot[] items = target.transform.parent.GetComponentsInChildren<ItemLot>();
			// Resets only while input is enabled, and only in Item mode.
			if (m_inputEnabled) {
				for (int i = 0; i < items.Length; ++i) {
					items[i].Reset();
				}
			}
       }
	}
	
	public void SetBuilding(BuildingType type) {
		buildingType = type;
	}
	
	public void SetInputEnabled(bool b) {
		// A disabled button turns grey and also loses its collider, so it stops receiving clicks.
		m_sprite.color = b ? Color.white : Color.gray;
		m_inputEnabled = b;
		collider.enabled = b;
	}
}
