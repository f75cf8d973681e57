/*
 * Marks an arc as a funnel and supplies its narrowed lane width.
 */
using UnityEngine;

public class RacerLaneFunnel : MonoBehaviour {
	public float width = 2;

	void OnDrawGizmos() {

	}
}
