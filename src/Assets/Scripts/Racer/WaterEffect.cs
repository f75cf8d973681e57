/*
 * Sends OnBeginExtinguish when a collider with a Fire component enters this trigger and
 * OnEndExtinguish when it leaves.
 */
using UnityEngine;

public class WaterEffect : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		if(other.GetComponent<Fire>()) {
			other.SendMessage("OnBeginExtinguish");
		}
	}

	void OnTriggerExit(Collider other) {
		if(other.GetComponent<Fire>()) {
			other.SendMessage("OnEndExtinguish");
		}
	}
}
