using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Enables movement, traffic and animation only on registered agents near the ground point under
/// the screen centre, with a radius that shrinks as the camera zooms in.
/// </summary>
public class AgentActivator : MonoBehaviour {
	public float radius = 100f;

	float m_sqrRadius;
	Vector3 m_origin = Vector3.zero;
	CameraZoom m_zoom;

	// Keep track of our agents, so we can avoid using FindObjectsOfType at Update time
	List<AgentActivator.Agent> m_agents = new List<AgentActivator.Agent>();

	void Start() {
		m_zoom = GetComponent<CameraZoom>();
	}

	/// <summary>
	/// Unity runs Update before LateUpdate, so Update uses the previous frame's origin and radius.
	/// On the first frame m_sqrRadius is 0 and every agent is disabled.
	/// </summary>
	void LateUpdate() {
		Ray cameraCenter = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0.0f));
		m_origin = MathUtil.PointOnRayAtHeight(cameraCenter, 0);
		// With radius 100, zoom 0.5 gives 50; any zoom of 0.75 or more gives the floor of 25.
		float scaledRadius = radius * Mathf.Max(1f-m_zoom.zoom, 0.25f); // clamp the scale since it says we beat hella hard on time
		m_sqrRadius = scaledRadius * scaledRadius;
	}

	void Update() {
		for(int i = 0; i < m_agents.Count; ++i) {
			AgentActivator.Agent a = m_agents[i];

			// A destroyed agent's transform compares equal to null in Unity. RemoveAt(i--) keeps
			// the next agent from being skipped.
			if(null == a.transform) {
				m_agents.RemoveAt(i--);
				continue;
			}

			bool shouldBeEnabled = (m_origin - a.transform.position).sqrMagnitude < m_sqrRadius;

			a.movement.enabled = shouldBeEnabled;
			a.traffic.enabled = shouldBeEnabled;
			if(a.animator) {
				// animators are expensive as hell
				a.animator.enabled = shouldBeEnabled;
			}
		}
	}

	/// <summary>
	/// Movement and TrafficAgent must exist under obj, because Update enables them unchecked. The
	/// Animator may be absent.
	/// </summary>
	public void RegisterAgent(GameObject obj) {
		AgentActivator.Agent a = new AgentActivator.Agent();
		a.transform = obj.transform;
		a.animator = obj.GetComponentInChildren<Animator>();
		a.movement = obj.GetComponentInChildren<Movement>();
		a.traffic = obj.GetComponentInChildren<TrafficAgent>();
		m_agents.Add(a);
	}

	void OnDrawGizmosSelected() {
		Gizmos.color = Color.blue;
		float scaledRadius = m_zoom ? (radius * Mathf.Max(1f-m_zoom.zoom, 0.25f)) : radius;
		Gizmos.DrawWireSphere(m_origin, scaledRadius);
	}

	// might be better to make a proper component for this, but it's more data-centric
	internal class Agent {
		public Transform transform;
		public Movement movement;
		public Animator animator;
		public TrafficAgent traffic;
	}
}
