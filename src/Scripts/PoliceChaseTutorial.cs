/*
 * Holds the tutorial back until the countdown finishes, then starts the BeginTutorial coroutine by
 * name.
 */
using UnityEngine;

public class PoliceChaseTutorial : TutorialSequence
{
	protected override void Awake()
	{
		// The listener added here is removed again in OnDestroy.
		Messenger.AddListener("CompleteCountdown", OnCompleteCountdown);
		beginOnStart = false;
		base.Awake();
	}
	
	protected override void OnDestroy()
	{
		Messenger.RemoveListener("CompleteCountdown", OnCompleteCountdown);
		base.OnDestroy();
	}
	
	private void OnCompleteCountdown()
	{
		StartCoroutine("BeginTutorial");
	}
}
