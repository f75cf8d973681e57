/*
 * Hides target, shows it 2.5s later, hides it again after 5.06s, then waits 5s and, if loop is
 * set, starts a fresh coroutine for the next cycle.
 */
using UnityEngine;
using System.Collections;

public class AnimateObject : MonoBehaviour {
	public GameObject target;
	public bool loop = false;

	// Use this for initialization
	void Start () {
		StartCoroutine(Play());
	}
	
	IEnumerator Play()
	{
		if(target != null) {
			
			target.SetActive (false);
		}
		
		yield return new WaitForSeconds(2.5f);

		if (target != null) {
			
			target.SetActive (true);
		}
		
		yield return new WaitForSeconds(5.06f);

		if(target != null) {
			
			target.SetActive (false);
		}

		yield return new WaitForSeconds(5);

		if (loop)		
			Reset();
	}
	
	void Reset() {
		StartCoroutine(Play());
	}
}
