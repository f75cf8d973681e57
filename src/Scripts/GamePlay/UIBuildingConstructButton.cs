/*
 * One icon in the building menu. Clicking it sends its type, or (BuildingType)(-1) for the remove
 * icon, to the confirm button and to the target lot. Hovering previews the type on the lot, and
 * the cost label turns red when the user cannot afford it.
 */
using UnityEngine;

public class UIBuildingConstructButton : MonoBehaviour {
	
	public GameObject target;
	public BuildingType buildingType = (BuildingType)(-1);
	[HideInInspector]
	public UIConfirmConstruction confirmBuilding = null;
	public bool removeBuilding = false;
	public UISprite sprite;
	
	private UILabel m_label;
	private UISprite m_box;
	private UISprite m_selected;
	
	void Start() {
		Transform costTransform = transform.Find("Cost");
		m_box = transform.Find("Box").gameObject.GetComponent<UISprite>();
		m_selected = transform.Find("Selected").gameObject.GetComponent<UISprite>();
		if (null != costTransform) {
			m_label = costTransform.gameObject.GetComponentInChildren<UILabel>();
			if (m_label) {
				// The price is shown with thousands separators and a dollar sign; for example
				// 12500 becomes "12,500$".
				m_label.text = string.Format("{0:#,###0}",SingletonBehaviour<BuildingController>.instance.GetPrice(buildingType)) + "$";
			}
		}
		
		// clean up debugging only components
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		if (panel) {
			Destroy(panel);
		}
	}
	
	void OnClick() {
		// play the selection sound only when it is clicked so we can only hear from the user interaction
		Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.GenericSelection, MessengerMode.DONT_REQUIRE_LISTENER);
		if (removeBuilding) {
			confirmBuilding.SetBuilding((BuildingType)(-1));
			target.SendMessage("SetSelectedBuilding", (BuildingType)(-1));
		}
		else {
			confirmBuilding.SetBuilding(buildingType);
			target.SendMessage("SetSelectedBuilding", buildingType);
		}
	}
	
	public void SetLocked(bool locked) {
		if (m_label) {
			// Red marks a locked button; otherwise the label takes the icon sprite's color.
			m_label.color = locked ? Color.red : sprite.color;
		}
	}
	
	public void IsLocked() {
		if (m_label) {
			// Recomputes the lock from the current studs. For example, 900 studs against a price
			// of 1000 gives -100, so the label turns red.
			m_label.color = SingletonBehaviour<User>.instance.GetStuds() - SingletonBehaviour<BuildingController>.instance.GetPrice(buildingType) < 0 ? Color.red : sprite.color;
		}
	}
	
	void OnMouseOver() {
		// Mouse over previews this type on the lot; mouse out shows the lot's selected type again.
		target.SendMessage("SetVisibleBuilding", buildingType);
	}
	
	void OnMouseOut() {
		target.SendMessage("SetSelectedVisible");
	}
	
	void OnHover(bool hover) {	
		// Hovering raises both sprites' depth by 2 so the hovered icon draws above its neighbours.
		m_box.depth = (hover) ? 3 : 1;
		m_selected.depth = (hover) ? 4 : 2;
	}
}
