/*
 * When a Player or Enemy enters its trigger, knocks the object off its track. It plays a skid
 * sound, pauses camera following, sends OnDerail and Launch, then eases the object toward a point
 * 10 units along the force for resetTime seconds. It then moves the Runner back by m_setBack,
 * restores the saved rigidbody flags, sends OnRerail and turns following back on. A hit while
 * already derailed flips the set-back sign, so the runner is moved forward instead.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof (Rigidbody))]
public class Derailer : MonoBehaviour {

	private bool m_kinematic, m_gravity;
	public float resetTime = 1.0f;
	public float setBack = 10.0f;
	private float m_setBack = 10.0f;
	private bool m_derailed = false;
	public bool derailed {
		get { return m_derailed; }
	}

	private RotateYDuration spin;
	private CameraFollow follow;

	private float m_time;
	private Vector3 m_direction;

	void Awake() {
		if (null == follow && gameObject.CompareTag("Player")) {
			follow = Camera.main.GetComponent<CameraFollow>();
		}

		m_setBack = setBack;
	}

	void Derail(Vector3 force) {

		if (m_derailed)
			return;

		// start skidding audio
		if (gameObject.CompareTag("Player")) {
			Messenger<RacerAudio.Audio, string>.Broadcast("Audio", RacerAudio.Audio.PlayerSkidmark, null, MessengerMode.DONT_REQUIRE_LISTENER);
		}
		else {
			Messenger<RacerAudio.Audio, string>.Broadcast("Audio", RacerAudio.Audio.OpponentSkidmark, null, MessengerMode.DONT_REQUIRE_LISTENER);
		}

		if (null != follow) {
			follow.enabled = false;
		}

		m_kinematic = rigidbody.isKinematic;
		m_gravity = rigidbody.useGravity;

		SendMessage("OnDerail", SendMessageOptions.DontRequireReceiver);
		BroadcastMessage("Launch", SendMessageOptions.DontRequireReceiver);

		m_derailed = true;

		m_direction = force.normalized * 10.0f + transform.position;
		
		StartCoroutine(RerailAfterSeconds(resetTime));
	}

	IEnumerator RerailAfterSeconds(float time) {
		m_time = 0;
		while (m_time < time) {
			m_time += Time.fixedDeltaTime;
			// The lerp factor is the elapsed time, so with resetTime 1 the object reaches
			// m_direction on the final step.
			transform.position = Vector3.Lerp(transform.position, m_direction, m_time);
			yield return 0;
		}

		GetComponent<Runner>().Move(-m_setBack);
		rigidbody.isKinematic = m_kinematic;
		rigidbody.useGravity = m_gravity;
		SendMessage("OnRerail", SendMessageOptions.DontRequireReceiver);
		m_derailed = false;

		if (null != follow) {
			follow.enabled = true;
		}

		Messenger<RacerAudio.Audio, string>.Broadcast("Audio", RacerAudio.Audio.Skidmark, null, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player" || other.tag == "Enemy") {
			if (m_derailed) {
				m_setBack = -setBack;
			}
			Derail(transform.forward * 10f);
		} else {
			m_setBack = setBack;
		}
	}
}
