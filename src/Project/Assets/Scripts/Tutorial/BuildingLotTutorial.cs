/*
 * Drives the tutorial on one building lot through messages the lot receives. Start applies the
 * lot's current building type as if construction had just finished. When that type matches
 * requiredBuildingType, either the item lot named by itemLotId is revealed with an arrow and an
 * ItemLotTutorial for itemName, or, with no item lot, all item lots are hidden and the arrow
 * points to the building menu's close button. Unselecting the lot restores the menus' arrow
 * buttons, sends completeFunction to TutorialController's object and removes this component.
 */
using UnityEngine;

public class BuildingLotTutorial : MonoBehaviour {
	public BuildingType requiredBuildingType = (BuildingType)(-1);

	public string itemLotId = string.Empty;
	public string itemName = string.Empty;

	/// <summary>
	/// Name of the method invoked on TutorialController's GameObject by message when the lot is
	/// unselected.
	/// </summary>
	public string completeFunction = string.Empty;

	private void Start(){
		OnCompleteConstruction(GetComponent<BuildingLot>().buildingType);
	}

	private void ConstructBuilding(BuildingType type){
		// Locks confirmation while a building is chosen, and shifts emphasis from the arrow to the
		// lot itself.
		UIBuildingMenu.SetConfirmButtonEnabled(false);

		TutorialController.instance.HighlightObject(gameObject);
		TutorialController.instance.HideArrow();
	}

	private void OnCompleteConstruction(BuildingType type){
		if (type == requiredBuildingType){
			if (itemLotId != string.Empty){
				// Every child item lot except the target is hidden and made unclickable; the
				// target gets the arrow, 30 units above it, and the highlight.
				ItemLot[] lots = gameObject.GetComponentsInChildren<ItemLot>();

				foreach(ItemLot lot in lots){
					lot.collider.enabled = true;
					if (lot.id == itemLotId){
						lot.SetItemHidden(false);

						ItemLotTutorial itemlot = lot.gameObject.AddComponent<ItemLotTutorial>();
						itemlot.itemName = itemName;

						TutorialController.instance.SetArrow(lot.transform, new Vector3(0, 30, 0), true);
						TutorialController.instance.HighlightObject(lot.gameObject);
					}
					else {
						lot.SetItemHidden(true);
						lot.collider.enabled = false;
					}
				}

				// The item menu is set to itemName alone with close and confirm off;
				// ItemLotTutorial turns confirm back on.
				UIItemMenu.SetSolo(itemName);

				UIItemMenu.SetCloseButtonEnabled(false);
				UIItemMenu.SetConfirmButtonEnabled(false);

				UIBuildingMenu.SetConfirmButtonEnabled(false);
			}
			else {
				ItemLot[] lots = gameObject.GetComponentsInChildren<ItemLot>();

				foreach(ItemLot lot in lots){
					lot.SetItemHidden(true);
					lot.collider.enabled = false;
				}

				UIBuildingMenu.SetCloseButtonEnabled(true);
				UIBuildingMenu.SetConfirmButtonEnabled(false);

				TutorialController.instance.HighlightObject(null);

				TutorialController.instance.SetArrow(UIBuildingMenu.GetCloseButton().transform, new Vector3(-30, 40, 0), false);
			}
		}
		else{
			// Any other building type just makes the item lots unclickable.
			ItemLot[] lots = gameObject.GetComponentsInChildren<ItemLot>();
			
			foreach(ItemLot lot in lots){
				lot.collider.enabled = false;
			}
		}
	}

	private void OnConfirm(){
		// Both confirm buttons are re-enabled and the arrow moves to the building menu's confirm
		// button.
		UIBuildingMenu.SetDisabled();

		UIItemMenu.SetConfirmButtonEnabled(true);
		UIBuildingMenu.SetConfirmButtonEnabled(true);

		TutorialController.instance.SetArrow(UIBuildingMenu.GetConfirmButton().transform, new Vector3(30, 40, 0), false);
	}

	private void OnSelectLot(){
		TutorialController.instance.HighlightObject(null);
		// The arrow goes 70 units above the menu button for the required building type.
		TutorialController.instance.SetArrow(UIBuildingMenu.GetButton(requiredBuildingType).transform, new Vector3(0, 70, 0), false);
	}

	private void OnUnselectLot(bool swap){
		// fixes arrows on swap item
		UIBuildingMenu bm = FindObjectOfType(typeof(UIBuildingMenu)) as UIBuildingMenu;
		if (bm){
			Transform tr1 = bm.transform.Find("Animation/UIPanel (Foreground)/Foreground/UIButton (Right)");
			Transform tr2 = bm.transform.Find("Animation/UIPanel (Foreground)/Foreground/UIButton (Left)");
			
			if (tr1){
				tr1.transform.gameObject.GetComponent<BoxCollider>().enabled = true;
				tr1.transform.gameObject.GetComponentInChildren<UISprite>().color = Color.white;
			}
			if (tr2){
				tr2.transform.gameObject.GetComponent<BoxCollider>().enabled = true;
				tr2.transform.gameObject.GetComponentInChildren<UISprite>().color = Color.white;
			}
		}
		
		UIItemMenu im = FindObjectOfType(typeof(UIItemMenu)) as UIItemMenu;
		if (im){
			Transform tr1 = im.transform.Find("Animation/UIPanel (Foreground)/Foreground/UIButton (Right)");
			Transform tr2 = im.transform.Find("Animation/UIPanel (Foreground)/Foreground/UIButton (Left)");
			
			if (tr1){
				tr1.transform.gameObject.GetComponent<BoxCollider>().enabled = true;
				tr1.transform.gameObject.GetComponentInChildren<UISprite>().color = Color.white;
			}
			if (tr2){
				tr2.transform.gameObject.GetComponent<BoxCollider>().enabled = true;
				tr2.transform.gameObject.GetComponentInChildren<UISprite>().color = Color.white;
			}
		}

		TutorialController.instance.gameObject.SendMessage(completeFunction);

		Destroy(this);
	}
}
