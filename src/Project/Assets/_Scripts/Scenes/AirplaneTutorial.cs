/*
 * Shows the airplane minigame's tutorial popups one after another and records whether the tutorial
 * is done in the user's saved data. OnBeginTutorial polls each frame for the TutorialObject and
 * inserts the popup matching its lane state at position 3, so popups needs at least three entries.
 * It then plays the sequence, and a CrashedTutorial message skips to the next popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AirplaneTutorial : MinigameTutorial {
	public TutorialPopup[] popupsLanes;
	public TutorialPopup[] popups;

	public float delay = 0.5f;

	private TutorialObject tutorialObject;
	private TrackLane m_lane;
	private List<TutorialPopup> m_popups = new List<TutorialPopup>(); 
	private bool m_next;
	private bool doneTutorial  = false;

	public bool TutorialIsCompleted{
		get {return doneTutorial;}
	}

	private void Awake(){
		User.onDidLoad += HandleUserDidLoad;
		User.onWillSave += HandleUserWillSave;
		Messenger.AddListener("CrashedTutorial", Next);

		for(int i = 0; i < popups.Length; i++){
			m_popups.Add(popups[i]);
		}
	}

	private void HandleUserDidLoad(UserData data){
		// Completion is stored per job in minigameTutorial at the Airport index, read on load and
		// written on save.
		doneTutorial = data.minigameTutorial[JobType.Airport.ToIndex()];
	}

	private void HandleUserWillSave(UserData data){
		data.minigameTutorial[JobType.Airport.ToIndex()] = doneTutorial;
	}

	public override void CompleteTutorial(){
		doneTutorial = true;

		User.instance.Save();
	}

	public void OnBeginTutorial(){
		StartCoroutine("GetLane");
	}

	public override void Next(){
		m_next = true;
	}
	
	private IEnumerator BeginTutorial(){
		yield return new WaitForEndOfFrame();

		float time = 0f;
		
		for(int i = 0; i < m_popups.Count; i++){
			float length = m_popups[i].maxDuration;

			// Each new popup destroys the previous one; the last one stays up.
			if (i-1 >= 0 && i-1 < m_popups.Count){
				if (m_popups[i-1] != null)
					Destroy(m_popups[i-1].gameObject);
			}

			m_popups[i].gameObject.SetActive(true);

			// Cleared after showing, so a Next sent during the delay is dropped; e.g. maxDuration
			// 5 and delay 0.5 keeps a popup up at most about 5.5 seconds.
			m_next = false;
			time = 0f;
			
			while(time < length && !m_next){
				time += Time.deltaTime;
				yield return 0;
			}
			
			yield return new WaitForSeconds(delay);
		}
	}

	private IEnumerator GetLane(){
		while(tutorialObject == null){
			tutorialObject = FindObjectOfType(typeof(TutorialObject)) as TutorialObject;
			yield return 0;
		}

		m_lane = tutorialObject.GetComponentInChildren<TrackLane>();

		if (!m_lane.IsLaneSet(TrackLane.Lane.Left)){
			m_popups.Insert(3, popupsLanes[0]);
		} else {
			m_popups.Insert(3, popupsLanes[1]);
		}

		StartCoroutine("BeginTutorial");
	}

	private void OnDestroy(){
		User.onDidLoad -= HandleUserDidLoad;
		User.onWillSave -= HandleUserWillSave;
		Messenger.RemoveListener("CrashedTutorial", Next);
	}
}
