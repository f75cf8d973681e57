// Stand-in for UnityEngine.NavMesh and NavMeshAgent: no baked mesh, so every point is on it, nothing blocks, and agents go straight to their destination.
namespace UnityEngine
{
	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public bool hit { get; set; }
	}

	public static class NavMesh
	{
		static readonly string[] s_Layers = { "Default", "Not Walkable", "Jump" };

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
		{
			hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, hit = true };
			return true;
		}

		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int passableMask)
		{
			hit = new NavMeshHit { position = targetPosition, normal = Vector3.up, distance = Vector3.Distance(sourcePosition, targetPosition) };
			return false;
		}

		public static int GetNavMeshLayerFromName(string layerName) { return System.Array.IndexOf(s_Layers, layerName); }
	}

	public class NavMeshAgent : Behaviour
	{
		Vector3 m_Destination, m_Velocity;
		float m_Speed = 3.5f, m_AngularSpeed = 120f, m_StoppingDistance;
		bool m_HasPath, m_UpdatePosition = true, m_UpdateRotation = true;

		public Vector3 destination { get { return m_Destination; } set { SetDestination(value); } }
		public float speed { get { return m_Speed; } set { m_Speed = value; } }
		public float stoppingDistance { get { return m_StoppingDistance; } set { m_StoppingDistance = value; } }
		public bool updatePosition { get { return m_UpdatePosition; } set { m_UpdatePosition = value; } }
		public bool updateRotation { get { return m_UpdateRotation; } set { m_UpdateRotation = value; } }
		public bool pathPending { get { return false; } }
		public float remainingDistance { get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; } }
		public Vector3 velocity { get { return m_Velocity; } }

		public bool SetDestination(Vector3 target)
		{
			m_Destination = target;
			m_HasPath = true;
			return true;
		}

		internal override void EngineUpdate()
		{
			Vector3 to = m_Destination - transform.position;
			float step = m_HasPath && Time.deltaTime > 0f ? Mathf.Min(m_Speed * Time.deltaTime, to.magnitude - m_StoppingDistance) : 0f;
			if (step <= 0f) { m_Velocity = Vector3.zero; return; }
			Vector3 dir = to.normalized;
			m_Velocity = dir * (step / Time.deltaTime);
			if (m_UpdatePosition) transform.position += dir * step;
			Vector3 flat = new Vector3(dir.x, 0f, dir.z);
			if (m_UpdateRotation && flat.sqrMagnitude > 1e-6f)
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), m_AngularSpeed * Time.deltaTime);
		}
	}
}
