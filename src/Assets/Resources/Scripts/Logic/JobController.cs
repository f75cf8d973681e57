/*
 * Instantiates the sign prefab for a job type at the world origin and passes the difficulty to its
 * click launcher. Prefabs are looked up by ToIndex, and the method returns null when that slot is
 * empty.
 */
using UnityEngine;

public class JobController : SingletonBehaviour<JobController> {

	[HideInInspector]
	public GameObject[] signPrefabs;

	public GameObject CreateSign(JobType jobType, int difficulty)
	{
		int index = jobType.ToIndex();
		if (null != signPrefabs[index])
		{
			GameObject gameObject = Instantiate(signPrefabs[index], Vector3.zero, Quaternion.identity) as GameObject;
			LaunchMinigameOnClick launchMinigame = gameObject.GetComponent<LaunchMinigameOnClick>();
			launchMinigame.difficulty = difficulty;
			return gameObject;
		}
		return null;
	}
}
