using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>To store up jobs on the map. Used with mini-games, activated missions would destroyed map items.
/// Important: jobs are closed lists, meaning that number of jobs equals number of missions, unless jobs are removed from gameplay.
/// A job becomes reusable on the next one each time a mission ends unless the max number of missions allow to spawn a new one.</summary>
public class JobDispatcher : MonoBehaviour {
		
	[HideInInspector]
	public List<JobType> jobType;

	//Number of missions desired in the level
	[HideInInspector]
	public List<int> numberMissions;

	/// <summary>
	/// A Job stays here while free. It moves to the closed list when it holds a sign.
	/// </summary>
	private List<Job> m_openList = new List<Job>();
	private List<DispatchedJob> m_closedList = new List<DispatchedJob>();

	struct DispatchedJob {

		public Job node;
		public JobType type;
		public BuildingLot lot;

		public DispatchedJob(Job node, JobType type, BuildingLot lot) {

			this.node = node;
			this.type = type;
			this.lot = lot;
		}
	}

	/// <summary>
	/// One counter per ToIndex slot, shared by all dispatchers. Every dispatcher's Awake replaces
	/// it, clearing the counts.
	/// </summary>
	static int[] s_dispatchCount = new int[Enum.GetValues(typeof(JobType)).Length];

	/// <summary>bound to send message to all JobDispatcher found in the scene to find jobs.</summary>
	/// <returns><c>true</c>, if dispatch was globally executed, <c>false</c> otherwise.</returns>
	/// <param name="type">job type.</param>
	/// <param name="lot">if set, can be used as a reference with RemoveJob.</param>
	public static bool GlobalDispatch(JobType type, BuildingLot lot) {

		// Shuffled so no dispatcher is favoured; the first one that succeeds stops the search.
		JobDispatcher[] dispatchers = FindObjectsOfType(typeof(JobDispatcher)) as JobDispatcher[];
		dispatchers.Shuffle();
		for (int i  = 0; i < dispatchers.Length; ++i) {
			if (dispatchers[i].Dispatch(type, lot)) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>bound to send message to all JobDispatcher found in the scene to remove a job.</summary>
	/// <returns><c>true</c>, if a job was removed, <c>false</c> otherwise.</returns>
	/// <param name="lot">if set, can be used as a reference for restoring it.</param>
	public static bool GlobalRemove(BuildingLot lot) {
		
		// Stops at the first dispatcher holding the lot. A null lot matches any job dispatched
		// without one.
		JobDispatcher[] dispatchers = FindObjectsOfType(typeof(JobDispatcher)) as JobDispatcher[];
		for (int i  = 0; i < dispatchers.Length; ++i) {
			if (dispatchers[i].RemoveJob(lot)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>Returns the count for the job set in this job dispatcher.
	/// This method exists because it was already decided that job counts have to match number of missions per level, which is dynamic according to land mark settings.</summary>
	/// <returns>The count for type.</returns>
	/// <param name="type">Type.</param>
	public int GetCountForType(JobType type) {

		int index = type.ToIndex();
		// numberMissions is indexed by ToIndex here but paired by position with jobType in
		// DispatchJobs, so jobType must list types in ToIndex order.
		if (index < 0 || index >= type.GetLength()) {
			return 0;
		}

		return numberMissions[index];
	}
	
	void Awake() {
		s_dispatchCount = new int[Enum.GetValues(typeof(JobType)).Length];
		Job[] jobs = gameObject.GetComponentsInChildren<Job>();
		for (int i = 0; i < jobs.Length; ++i)
		{
			// The id is the neighborhood id plus "_J" and the 1-based child order, so reordering
			// children changes ids. Needs a Neighborhood on the same object.
			jobs[i].id = gameObject.GetComponent<Neighborhood>().neighborhoodId + "_J" + (i + 1).ToString();
		}
	}
	
	///<summary>Register jobs in this dispatcher lands.</summary>
	public void RegisterJobs() {
		
		Job[] jobs = gameObject.GetComponentsInChildren<Job>();
		for (int i = 0; i < jobs.Length; ++i) {
			// Leaves out the job whose id matches the last completed job.
			if(jobs[i].id != User.instance.GetLastCompletedJob() || string.IsNullOrEmpty(User.instance.GetLastCompletedJob()))
			{
				m_openList.Add(jobs[i]);
			}
		}
		
		m_openList.Shuffle();
	}
	
	///<summary>Dispatch jobs in this dispatcher lands.</summary>
	public void DispatchJobs() {
		// Runs once per dispatcher; later calls do nothing.
		if (m_dispatched) {
			return;
		}

		for(int i = 0; i < jobType.Count; ++i)
		{
			// A failed Dispatch just yields fewer signs than asked.
			for (int j = 0; j < numberMissions[i]; ++j)
			{
				Dispatch(jobType[i]);
			}
		}

		m_dispatched = true;
	}

	/// <summary>Adds a job to the open list.</summary>
	public void AddJob(Job job) {
		m_openList.Add(job);
		m_openList.Shuffle();
	}
	
	/// <summary>
	/// Drops the job from play without destroying its sign and without returning it to the open
	/// list.
	/// </summary>
	public bool RemoveJob(Job job) {
		
		for (int i = 0; i < m_closedList.Count; ++i) {
			if (m_closedList[i].node == job) {
				m_closedList.RemoveAt(i);
				return true;
			}
		}
		
		if (m_openList.Contains(job)) {
			m_openList.Remove(job);
			m_openList.Shuffle();
			return true;
		}
		
		return false;
	}
	
	public bool RemoveJob(BuildingLot lot) {
		
		for (int i = 0; i < m_closedList.Count; ++i) {
			if (m_closedList[i].lot == lot) {
				// The sign is destroyed before the node goes back to the open list.
				m_closedList[i].node.transform.DestroyAllChildren();
				m_openList.Add(m_closedList[i].node);
				m_openList.Shuffle();
				m_closedList.RemoveAt(i);
				return true;
			}
		}
		
		return false;
	}

	private bool m_dispatched = false;

	public bool Dispatch(JobType type, BuildingLot lot = null) {
		
		//to prevent birth in water or land depends of icon type
		List<Job> jobs = new List<Job>();
		for (int i = 0; i < m_openList.Count; ++i) {
			int test = (int)type;
			int openlist = (int)m_openList[i].availableJobs;
			// A job matches only if it offers every bit of the requested type.
			if ((openlist & test) == test) {
				jobs.Add(m_openList[i]);
			}
		}
		
		if (jobs.Count <= 0) {
			return false;
		}
		
		// Picks the job with the largest summed distance to dispatched jobs. With none dispatched
		// every total is 0, so jobs[0] of the shuffled list wins. Ties keep the earlier job.
		float distance = 0f;
		Job dispatchNode = jobs[0];
		foreach (Job job in jobs) {
			float total = 0f;
			for(int i = 0; i < m_closedList.Count; ++i) {
				//greatest total in distance
				total += Vector3.Distance(job.transform.position, m_closedList[i].node.transform.position);
			}
			if (total > distance) {
				distance = total;
				dispatchNode = job;
			}
		}
		
		// Difficulty counts down from the top level. With level 2, countMax is 3, and dispatch
		// counts 0, 1, 2, 3 give 2, 1, 0, 2.
		int countMax = MinigameLauncher.instance.GetDifficultyLevel(type) + 1;
		int difficulty = s_dispatchCount[type.ToIndex()] % countMax;
		difficulty -= (countMax - 1);
		difficulty = Mathf.Abs(difficulty);

		//difficulty regarding the dispatch count
		GameObject sign = JobController.instance.CreateSign(type, difficulty);
		// With no sign prefab the job stays open and the counter is unchanged.
		if(!sign) {
			return false;
		}
		sign.transform.parent = dispatchNode.transform;
		sign.transform.position = dispatchNode.transform.position;

		// With several dispatches, the last one becomes the current job.
		User.instance.SetCurrentJob(dispatchNode.id);

		m_openList.Remove(dispatchNode);
		m_closedList.Add(new DispatchedJob(dispatchNode, type, lot));
		s_dispatchCount[type.ToIndex()]++;

		return true;
	}
}
