/*
 * Turns left clicks into lot selection. Clicks on the GUI layer are ignored. A hit on an ItemLot
 * collider in the 3D GUI layer broadcasts that lot's ID, even when it is already active. A miss
 * clears an active selection only if the click lands on the 2D GUI layer.
 */
using UnityEngine;

public class UIItemLotInput : MonoBehaviour
{
	public Camera UICam;

	private ItemLot m_active;
	
	void Awake() {
		m_active = null;
	}

	private void Update() {
		RaycastHit hit;
		int gui = 1 << LayerMask.NameToLayer("GUI");
		if (Input.GetMouseButtonDown(0) && !Physics.Raycast(UICam.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, gui)) {
			int ground = 1 << LayerMask.NameToLayer("3D GUI");
			if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, ground)) {
				ItemLot itemLot = hit.collider.GetComponent<ItemLot>();
				if (null != itemLot) {
					if (m_active != itemLot) {
						m_active = itemLot;
					}
					Select(m_active);
				}
			} else if (m_active) {
				int clear = 1 << LayerMask.NameToLayer("2D GUI");
				if (Physics.Raycast(UICam.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, clear)) {
					Unselect();
				}
			}
		}
	}

	private void Select(ItemLot itemLot) {
		m_active = itemLot;
		Messenger<string>.Broadcast("OnSelectItemLot", m_active.id, MessengerMode.DONT_REQUIRE_LISTENER);
	}	
	
	private void Unselect() {
		// Broadcasts only while a lot is active, so repeated misses send nothing.
		if (null != m_active) {
			Messenger.Broadcast("OnUnselectItemLot", MessengerMode.DONT_REQUIRE_LISTENER);
			m_active = null;
		}
	}
}
