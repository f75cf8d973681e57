/*
 * On start, replaces each nonzero mission count in the sibling JobDispatcher with that job type's
 * difficulty level plus one. Zero counts stay zero.
 */
using UnityEngine;

[RequireComponent(typeof(JobDispatcher))]
public class LandmarkJobs : MonoBehaviour
{
	private JobDispatcher m_dispatcher;
	
	void Start() {
		m_dispatcher = GetComponent<JobDispatcher>();	
		for(int i = 0; i < m_dispatcher.jobType.Count; ++i)
		{
			if(m_dispatcher.numberMissions[i] != 0)
				m_dispatcher.numberMissions[i] = MinigameLauncher.instance.GetDifficultyLevel(m_dispatcher.jobType[i]) + 1;
		}
	}
}
