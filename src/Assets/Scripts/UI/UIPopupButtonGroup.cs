/*
 * Lays out a row of popup buttons centred on x = 0 at a fixed spacing, hiding at most one by its
 * PopupButtonType index; Show and HideWithoutChanges toggle a single button without moving the
 * others.
 */
using UnityEngine;

public class UIPopupButtonGroup : MonoBehaviour {
	public GameObject[] buttons;
	public float spacing = 200f;

	/// <summary>
	/// Shows all.
	/// </summary>
	public void ShowAll() {
		Hide(PopupButtonType.NONE);
	}

	public void Hide(PopupButtonType type) {
		int amount = buttons.Length;
		if((int)type < amount && (int)type > -1) {
			amount--;
		}
		// Centres the visible buttons: 4 buttons with one hidden leave 3, so with spacing 200 left
		// starts at -200 and they sit at -200, 0 and 200. An index outside the array hides no
		// button and lays out all of them.
		float left = -((amount - 1) * spacing * 0.5f);

		for(int i = 0; i < buttons.Length; i++) {
			if(i == (int)type) {
				buttons[i].SetActive(false);
			}
			else {
				 buttons[i].SetActive(true);
				 Vector3 pos = buttons[i].transform.localPosition;
				 pos.x = left;
				 buttons[i].transform.localPosition = pos;
                left += spacing;
				
			}
		}
	}

    /// <summary>
    /// Shows one button.
    /// </summary>
    public void Show(PopupButtonType type) {
		for(int i = 0; i < buttons.Length; i++) {
			if(i == (int)type) {
				buttons[i].SetActive(true);
			}
		}
	}
	/// <summary>
	/// Hides one button without repositioning the others
	/// </summary>
	public void HideWithoutChanges(PopupButtonType type) {
		for(int i = 0; i < buttons.Length; i++) {
			if(i == (int)type) {
				buttons[i].SetActive(false);
			}
		}
	}
}
