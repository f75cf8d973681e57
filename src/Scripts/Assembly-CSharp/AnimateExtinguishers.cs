using UnityEngine;
using System.Collections;

// Turns on/off the extinguishers during the intro & outro cinematic
public class AnimateExtinguishers : MonoBehaviour {
	
	// Extinguishers & FireBall
	public GameObject[] targets;
	public bool loop = false;

	void Start () {
		StartCoroutine(Play());
	}

	// Disable the targets, enable them after 3.5s, disable them again after 4.06s,
	// then wait 5s before optionally looping.
	IEnumerator Play() {
		if (targets != null)
		{
			foreach(GameObject target in targets) {
			target.SetActive(false);
			}
		}

		// One cycle lasts 3.5 + 4.06 + 5 = 12.56 s, with all targets switched together.
		yield return new WaitForSeconds(3.5f);

		if (targets != null)
		{
			foreach(GameObject target in targets) {
			target.SetActive(true);
			}
		}

		yield return new WaitForSeconds(4.06f);

		if (targets != null)
		{
			foreach(GameObject target in targets) {
			target.SetActive(false);
			}
		}
		
		yield return new WaitForSeconds(5.0f);

		// Reset starts a fresh coroutine and this one finishes straight after, so only one cycle
		// runs at a time.
		if (loop)		
			Reset();
	}
	
	void Reset() {
		StartCoroutine(Play());
	}

}
