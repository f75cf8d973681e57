/*
 * Activates every fence object when a collider tagged Player enters this trigger.
 */
using UnityEngine;

public class CloseRoad : MonoBehaviour {
	public GameObject[] fence;
	
	void OnTriggerEnter (Collider other){
		if (other.tag == "Player"){
			for (int i = 0; i < fence.Length; i++) {
				fence[i].SetActive(true);
			}
		}
	}
}
