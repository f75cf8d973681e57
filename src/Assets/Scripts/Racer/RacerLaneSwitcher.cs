/*
 * Marks an arc where racers change lanes; it carries no data.
 */
using UnityEngine;

public class RacerLaneSwitcher : MonoBehaviour {

	void OnDrawGizmos() {

	}
}
