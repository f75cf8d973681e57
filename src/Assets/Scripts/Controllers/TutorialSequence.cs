/*
 * Runs a minigame tutorial as an ordered list of popups. Each popup is activated in turn, and the
 * sequence waits until that popup's maxDuration passes or Next() is called, then waits a fixed
 * delay. Completion is a per-job flag that is read from UserData on the User load event and
 * written back on the save event, so CompleteTutorial reaches saved data only at the next save.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialSequence : MinigameTutorial
{
	public TutorialPopup[] popups;
	public float delay = 0.5f;
	public bool beginOnStart = true;
	public JobType job;

	protected bool m_next;
	protected bool doneTutorial;

	public bool TutorialIsCompleted { get { return doneTutorial; } }

	/// <summary>
	/// Subscribing in Awake lets a load that happens before Start fill the flag. OnDestroy removes
	/// both handlers.
	/// </summary>
	protected virtual void Awake()
	{
		User.onDidLoad				+= HandleUserDidLoad;
		User.onWillSave				+= HandleUserWillSave;
	}

	void Start()
	{
		if(beginOnStart)
			StartCoroutine("BeginTutorial");
	}
	
	void HandleUserDidLoad(UserData data)
	{
		doneTutorial 	= data.minigameTutorial[job.ToIndex()];
	}
	
	void HandleUserWillSave(UserData data)
	{
		data.minigameTutorial[job.ToIndex()]	= doneTutorial;
	}

	public override void CompleteTutorial()
	{
		doneTutorial = true;
	}
	
	public override void Next()
	{
		m_next = true;
	}
	
	IEnumerator BeginTutorial()
	{
		for(int i = 0 ; i < popups.Length ; i++)
		{
			float time = 0f;
			// Null entries are skipped with no wait and no delay.
			if(null != popups[i])
			{
				float length = popups[i].maxDuration;
				popups[i].gameObject.SetActive(true);
				
				// The flag is reset before waiting so that a Next() from the previous popup does
				// not cut this one short.
				m_next = false;
				while(time < length && !m_next)
				{
					time += Time.deltaTime;
					yield return 0;
				}
				
				yield return new WaitForSeconds(delay);
			}
		}
	}

	protected virtual void OnDestroy()
	{
		User.onDidLoad				-= HandleUserDidLoad;
		User.onWillSave				-= HandleUserWillSave;
	}
}
