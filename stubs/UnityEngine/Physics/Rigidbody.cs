// Stand-in for UnityEngine.Rigidbody: velocities integrate each fixed step (gravity, forces, drag) and move the transform; no collision response.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		Vector3 m_Velocity, m_AngularVelocity, m_Force, m_Torque;
		float m_Mass = 1f, m_Drag, m_AngularDrag = 0.05f, m_MaxAngularVelocity = 7f;
		bool m_UseGravity = true, m_IsKinematic;

		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }
		public float mass { get { return m_Mass; } set { m_Mass = value; } }
		public float drag { get { return m_Drag; } set { m_Drag = value; } }
		public float maxAngularVelocity { get { return m_MaxAngularVelocity; } set { m_MaxAngularVelocity = value; } }
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }

		public void AddForce(Vector3 force) { m_Force += force; }
		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			m_Force += force;
			m_Torque += Vector3.Cross(position - transform.position, force);
		}
		public void AddRelativeTorque(Vector3 torque) { m_Torque += transform.TransformDirection(torque); }
		public Vector3 GetPointVelocity(Vector3 worldPoint) { return m_Velocity + Vector3.Cross(m_AngularVelocity, worldPoint - transform.position); }

		// Inertia is taken as the mass on every axis.
		internal void Step(float dt)
		{
			if (!m_IsKinematic)
			{
				if (m_UseGravity) m_Velocity += Physics.gravity * dt;
				m_Velocity = (m_Velocity + m_Force * (dt / m_Mass)) * Mathf.Clamp01(1f - m_Drag * dt);
				m_AngularVelocity = Vector3.ClampMagnitude((m_AngularVelocity + m_Torque * (dt / m_Mass)) * Mathf.Clamp01(1f - m_AngularDrag * dt), m_MaxAngularVelocity);
				Transform t = transform;
				t.position += m_Velocity * dt;
				float w = m_AngularVelocity.magnitude;
				if (w > 0f) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, m_AngularVelocity) * t.rotation;
			}
			m_Force = m_Torque = Vector3.zero;
		}
	}

	// A joint holds its bodies together in Unity; here it is only found and removed.
	public class ConfigurableJoint : Component
	{
	}
}
