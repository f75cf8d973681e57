/*
 * On click, while the tutorial stage is the default value or MissionBuildings, finds a tutorial
 * building lot and sends it OnConfirm.
 */
using UnityEngine;

public class UIBuildingConstructButtonTutorial : MonoBehaviour
{
	void OnClick()
	{
		if( SingletonBehaviour<TutorialController>.instance.stage == default(TutorialStage) ||
			SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.MissionBuildings)
		{
			BuildingLotTutorial lot = FindObjectOfType(typeof(BuildingLotTutorial)) as BuildingLotTutorial;
			if(lot)
				lot.SendMessage("OnConfirm");
		}
	}
}
