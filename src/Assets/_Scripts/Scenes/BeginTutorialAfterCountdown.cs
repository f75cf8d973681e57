/*
 * Once the countdown message arrives, sends BeginTutorial to this object's components, then
 * removes itself, which also unsubscribes.
 */
using UnityEngine;

public class BeginTutorialAfterCountdown : MonoBehaviour {

	private void Awake(){
		Messenger.AddListener("CompleteCountdown", OnCompleteCountdown);
	}

	private void OnDestroy(){
		Messenger.RemoveListener("CompleteCountdown", OnCompleteCountdown);
	}

	private void OnCompleteCountdown(){
		this.SendMessage("BeginTutorial");
		Destroy(this);
	}
}
