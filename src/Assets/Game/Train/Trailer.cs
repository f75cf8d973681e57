/*
 * Drags a body behind a target point. Each LateUpdate it turns in the horizontal plane from its
 * axle (or itself) toward the target, then places itself so the target sits at offset in its local
 * space.
 */
using UnityEngine;
using System.Collections;

public class Trailer : MonoBehaviour {
	public Transform target;
	public Transform axle;
	public Vector3 offset = new Vector3(0, 0, 1);
	public bool editorLockRotation = true; 

	/// <summary>
	/// Waits one frame, snaps to the target's facing, then unparents so only this script moves it.
	/// </summary>
	IEnumerator Start() {
		yield return null;

		if(target) {
			transform.rotation = Quaternion.LookRotation(target.forward);
			transform.position = target.position - transform.TransformDirection(offset);
		}

		transform.parent = null;
	}

	void Update() {
		if (!Application.isPlaying && target) {
			Vector3 point = target.position;
			Vector3 anchor = (axle ? axle : transform).position;
			Vector3 direction = new Vector3(point.x - anchor.x, 0, point.z - anchor.z);
			Quaternion rotation = Quaternion.LookRotation(direction);
			// With editorLockRotation, outside play mode it copies the target's facing instead of
			// aiming at the target.
			transform.rotation =  (!Application.isPlaying && editorLockRotation) ? Quaternion.LookRotation(target.forward) : rotation;
			transform.position = point - transform.TransformDirection(offset);
		}
	}

	void LateUpdate() {
		if(target) {
			Vector3 point = target.position;
			Vector3 anchor = (axle ? axle : transform).position;
			Vector3 direction = new Vector3(point.x - anchor.x, 0, point.z - anchor.z);
			Quaternion rotation = Quaternion.LookRotation(direction);

			transform.rotation = rotation;
			transform.position = point - transform.TransformDirection(offset);
		}
	}

	void OnDrawGizmos() {
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position + transform.TransformDirection(offset), 0.15f);
	}
}
