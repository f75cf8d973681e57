/*
 * Plays the coast guard minigame's tutorial popups in order from Start. Each stays up for its
 * maxDuration or until a NextStepTutorial message, with delay seconds between them. Completion is
 * kept in the user's data at the CoastGuard index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoastGuardTutorial : MinigameTutorial {
	public TutorialPopup[] popups;

	public float delay = 0.5f;

	private bool m_next;
	private bool doneTutorial  = false;

	public bool TutorialIsCompleted{
		get {return doneTutorial;}
	}

	private void Awake(){
		User.onDidLoad += HandleUserDidLoad;
		User.onWillSave += HandleUserWillSave;
		Messenger.AddListener("NextStepTutorial", Next);
	}

	private void OnDestroy(){
		User.onDidLoad -= HandleUserDidLoad;
		User.onWillSave -= HandleUserWillSave;
		Messenger.RemoveListener("NextStepTutorial", Next);
	}

	private void Start(){
		StartCoroutine("BeginTutorial");
	}

	private void HandleUserDidLoad(UserData data){
		doneTutorial = data.minigameTutorial[JobType.CoastGuard.ToIndex()];
	}
	
	private void HandleUserWillSave(UserData data){
		data.minigameTutorial[JobType.CoastGuard.ToIndex()] = doneTutorial;
	}
	
	public override void CompleteTutorial(){
		doneTutorial = true;

		User.instance.Save();
	}

	public override void Next(){
		m_next = true;
	}
	
	private IEnumerator BeginTutorial(){
		float time = 0f;
		
		for(int i = 0; i < popups.Length; i++){
			float length = popups[i].maxDuration;
			
			// Activating a popup destroys the one before it, so only the last remains.
			if (i-1 >= 0 && i-1 < popups.Length){
				if (popups[i-1] != null)
					Destroy(popups[i-1].gameObject);
			}
			
			popups[i].gameObject.SetActive(true);
			
			// Reset after the popup appears, so a NextStepTutorial during the delay does not skip
			// the next popup.
			m_next = false;
			time = 0f;
			
			while(time < length && !m_next){
				time += Time.deltaTime;
				yield return 0;
			}
			
			yield return new WaitForSeconds(delay);
		}
	}
}
