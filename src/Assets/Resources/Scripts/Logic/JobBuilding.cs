/*
 * On start, sends this object's Job flags upward as AddBuilding.
 */
using UnityEngine;

public class JobBuilding : MonoBehaviour {
	
	void Start() {
		Job job = gameObject.GetComponent<Job>();

		SendMessageUpwards("AddBuilding", job.availableJobs, SendMessageOptions.DontRequireReceiver);
	}
}
