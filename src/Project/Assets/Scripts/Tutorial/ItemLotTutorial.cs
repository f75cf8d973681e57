/*
 * Added by BuildingLotTutorial to the target item lot; it guides the player to itemName's menu
 * button, then points at confirm and removes itself.
 */
using UnityEngine;

public class ItemLotTutorial : MonoBehaviour {
	public string itemName;

	private void OnSelectLot(){
		if (string.IsNullOrEmpty(itemName)){
			// With no item name, selection goes straight to the completion step.
			OnCompleteConstruction(string.Empty);
		}
		else {
			TutorialController.instance.HighlightObject(null);
			TutorialController.instance.SetArrow(UIItemMenu.GetButton(itemName).transform, new Vector3(0, 70, 0), false);
		}
	}

	private void OnCompleteConstruction(string itemName){
		UIItemMenu.SetDisabled();

		UIItemMenu.SetCloseButtonEnabled(false);
		UIItemMenu.SetConfirmButtonEnabled(true);
		
		TutorialController.instance.SetArrow(UIItemMenu.GetConfirmButton().transform, new Vector3(30, 40, 0), false);

		Destroy(this);
	}
}
