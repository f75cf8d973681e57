/*
 * Guides the player through the mission panel on the same object. Each tutorial hides the arrow,
 * disables exit, grays every child through SetColor and lights tabs in turn. It then points the
 * arrow at the exit button and enables it.
 */
using UnityEngine;
using System.Collections;

public class MissionTutorial : MonoBehaviour {
	private UIMission m_uiMission;

	private void Awake(){
		m_uiMission = GetComponent<UIMission>();
	}
	
	public void StartMissionBuildingsTutorial(){
		StartCoroutine(MissionBuildingsTutorial());
	}

	private IEnumerator MissionBuildingsTutorial(){
		TutorialController.instance.HideArrow();

		m_uiMission.SetExitButtonEnabled(false);
		
		BroadcastMessage("SetColor", Color.gray);
		
		m_uiMission.tabs[0].BroadcastMessage("SetColor", Color.white);

		yield return new WaitForSeconds(2f);

		TutorialController.instance.SetArrow(m_uiMission.exitButton.transform, new Vector3(0f, 35f, 0f), false);

		m_uiMission.SetExitButtonEnabled(true);
	}

	public void StartMissionJobsTutorial(){
		StartCoroutine(MissionJobsTutorial());
	}

	private IEnumerator MissionJobsTutorial(){
		TutorialController.instance.HideArrow();

		m_uiMission.SetExitButtonEnabled(false);

		BroadcastMessage("SetColor", Color.gray);

		m_uiMission.tabs[0].BroadcastMessage("SetColor", Color.white);
		
		yield return new WaitForSeconds(2f);

		// The jobs variant lights tab 0 for 2 seconds, then tab 1 for 2 more, so exit unlocks
		// after 4 seconds; tabs needs at least two entries.
		m_uiMission.tabs[0].BroadcastMessage("SetColor", Color.gray);
		m_uiMission.tabs[1].BroadcastMessage("SetColor", Color.white);
		
		yield return new WaitForSeconds(2f);

		TutorialController.instance.SetArrow(m_uiMission.exitButton.transform, new Vector3(0f, 35f, 0f), false);
		m_uiMission.SetExitButtonEnabled(true);
	}

	public void SetExitFunction(GameObject target, string function){
		// Routes the exit button's click to function on target through a UIButtonMessage on the
		// DestroyTargetOnClick object, reusing one if present.
		DestroyTargetOnClick dt = m_uiMission.exitButton.GetComponent<DestroyTargetOnClick>();

		UIButtonMessage bm = dt.gameObject.GetOrAddComponent<UIButtonMessage>();
		bm.target = target;
		bm.functionName = function;
	}
}
