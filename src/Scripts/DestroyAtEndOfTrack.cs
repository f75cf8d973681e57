/*
 * Destroys its own game object whenever EndOfTrack is invoked.
 */
using UnityEngine;

public class DestroyAtEndOfTrack : MonoBehaviour {

	void EndOfTrack(Track track) {
		Destroy(this.gameObject);
	}
}
