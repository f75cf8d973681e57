/*
 * Inside the jobs tutorial minigame, disables the City popup button one frame after start; on a
 * win it disables Restart and completes the jobs tutorial.
 */
using UnityEngine;
using System.Collections;

public class JobsTutorial : MonoBehaviour {
	private void Awake(){
		Messenger<JobType, bool>.AddListener("CompleteMinigame", OnCompleteMinigame);
	}

	private void OnDestroy(){
		Messenger<JobType, bool>.RemoveListener("CompleteMinigame", OnCompleteMinigame);
	}

	private IEnumerator Start(){
		yield return 0;

		UIPopupController.DisablePopupButton(PopupButtonType.City);
	}

	private void OnCompleteMinigame(JobType type, bool win){
		if (win){
			UIPopupController.DisablePopupButton(PopupButtonType.Restart);

			TutorialController.instance.CompleteJobsTutorial();
		}
	}
}
