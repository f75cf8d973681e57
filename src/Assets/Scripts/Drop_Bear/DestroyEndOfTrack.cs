/*
 * Destroys this object on the first frame its assigned Runner reports the end of the track.
 */
using UnityEngine;

public class DestroyEndOfTrack : MonoBehaviour {
	public Runner runner;

	void Update () {
		if(runner.endOfTrack)
			Destroy(gameObject);
	}
}
