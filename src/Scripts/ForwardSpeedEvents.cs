/*
 * Relays each OnSpeedEvent to target unless target is unset or is this object.
 */
using UnityEngine;

public class ForwardSpeedEvents : MonoBehaviour {

	public GameObject target;

	void OnSpeedEvent(SpeedEvent speedEvent) {
		if (null != target && target != gameObject) {
			target.SendMessage("OnSpeedEvent", speedEvent, SendMessageOptions.DontRequireReceiver);
		}
	}
}
