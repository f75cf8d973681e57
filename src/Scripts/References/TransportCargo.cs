/*
 * Acts as a vehicle that queues CargoLoading jobs received on the messenger channel named after
 * type plus "_Transport". For each job it drives a NavAgentSeek to the unload lot, carries the
 * removed cargo to the load lot, and drops it there. Arrival is signalled by OnTriggerEnter:
 * either a CargoLot whose id matches the current leg, or a "Finish"-tagged trigger while idle.
 * After each job it removes the job, broadcasts completion, and then either starts the next queued
 * job or heads to parkTransform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TransportCargo : MonoBehaviour {
	enum State { Idle, Load, Unload }
	public CargoLoadingType type;
	List<CargoLoading> m_cargo = new List<CargoLoading>();
	Transform m_transform;
	NavAgentSeek m_agent;
	CargoLoading m_current;
	State m_state;
	bool m_arrived = true;
	public Transform parkTransform;

	void Awake() {
		// The channel name is built from type once, here, and the same name is needed in
		// OnDestroy.
		Messenger<CargoLoading>.AddListener(type.ToString() + "_Transport", OnPush);
		m_transform = transform.Find("Cargo_Position");

		m_agent = GetComponent<NavAgentSeek>();

		// The Cargo_Position child also serves as the attach point for carried cargo.
		transform.position = m_transform.position;
		transform.forward = m_transform.forward;
	}

	void OnDestroy() {
		Messenger<CargoLoading>.RemoveListener(type.ToString() + "_Transport", OnPush);
	}

	void OnPush(CargoLoading cargo) {
		m_cargo.Add(cargo);
		// A job starts right away only when nothing is in progress and the vehicle is standing
		// still. While it drives to park, m_arrived is false, so pushes are only queued and the
		// park loop picks them up.
		if(m_current == null && m_arrived) {
			m_current = m_cargo[0];
			StartCoroutine(Transport());
		}
	}
	void OnPop(CargoLoading cargo) {
		if(m_cargo.Contains(cargo)) {
			m_cargo.Remove(cargo);
		}
	}

	void OnTriggerEnter(Collider other) {
		CargoLot cargoToucSphere = other.gameObject.GetComponentInParent<CargoLot>();
		if(cargoToucSphere != null && m_current != null) {
			if(m_state == State.Unload && cargoToucSphere.id == m_current.unload.id) {
				m_arrived = true;
			}
			else if(m_state == State.Load && cargoToucSphere.id == m_current.load.id) {
				m_arrived = true;
			}
		}
		else if(other.CompareTag("Finish") && m_state == State.Idle) {
			m_arrived = true;
		}
	}

	IEnumerator Transport() {
		Messenger<GameObject>.Broadcast("Transport", this.gameObject, MessengerMode.DONT_REQUIRE_LISTENER);
		m_arrived = false;
		m_state = State.Unload;
		m_agent.SetDestination(m_current.unload.spotTransform.position);
		// The loop waits frame by frame until OnTriggerEnter reports the lot for the current
		// state.
		while(!m_arrived) {
			yield return 0;
		}
		Debug.Log("Unloading...");
		// If the lot returns no cargo, nothing is carried, but both broadcasts and the job removal
		// still happen.
		GameObject cargo = m_current.unload.UnloadCargo();
		if(cargo != null) {
			cargo.transform.parent = m_transform;
			cargo.transform.localPosition = Vector3.zero;
			cargo.transform.localRotation = Quaternion.identity;
		}
		yield return new WaitForSeconds(1.0f);
		Messenger<CargoLot>.Broadcast("UnloadedCargo", m_current.unload, MessengerMode.DONT_REQUIRE_LISTENER);
		yield return new WaitForSeconds(1.0f);
		Debug.Log("Moving...");
		m_arrived = false;
		m_state = State.Load;
		m_agent.SetDestination(m_current.load.spotTransform.position);
		while(!m_arrived) {
			yield return 0;
		}
		Debug.Log("Loading...");
		if(cargo != null) {
			cargo.transform.parent = null;
			m_current.load.LoadCargo(cargo);
		}
		yield return new WaitForSeconds(1.0f);
		Messenger<CargoLot>.Broadcast("LoadedCargo", m_current.load, MessengerMode.DONT_REQUIRE_LISTENER);
		yield return new WaitForSeconds(1.0f);
		OnPop(m_current);
		m_current = null;
		Messenger.Broadcast("CompleteTransport", MessengerMode.DONT_REQUIRE_LISTENER);
		m_state = State.Idle;
		Debug.Log("Moving...");
		if(m_cargo.Count == 0) {
			m_arrived = false;
			m_agent.SetDestination(parkTransform.position);
			while(!m_arrived) {
				if(m_current == null && m_cargo.Count > 0) {
					m_current = m_cargo[0];
					// A new job runs as a nested coroutine, and this one ends once the nested job
					// finishes.
					yield return StartCoroutine(Transport());
					yield break;
				}
				yield return 0;
			}
		}
		else if(m_current == null && m_cargo.Count > 0) {
			m_current = m_cargo[0];
			yield return StartCoroutine(Transport());
			yield break;
		}
	}
}
