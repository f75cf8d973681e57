/*
 * On start, destroys this tutorial object when its job is set and either that job's minigame
 * tutorial is done or the tutorial stage is Completed or ShowVehicleUnlocked.
 */
using UnityEngine;

public class DestroyTutorial : MonoBehaviour {
	public JobType job = (JobType)(-1);
	
	private bool destroy;

	private void Start(){
		if (job.ToIndex() >= 0){
			if (User.instance.GetMinigameTutorialCompleted(job)){
				Destroy(gameObject);
			}
			else{
				TutorialStage stage = User.instance.GetTutorialStage();

				if (stage == TutorialStage.Completed || stage == TutorialStage.ShowVehicleUnlocked){
					Destroy(gameObject);
				}
			}
		}
	}
}
