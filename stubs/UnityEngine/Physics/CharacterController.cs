// Stand-in for UnityEngine.CharacterController: an upright box that slides along solid collider bounds, steps up low ones and rests on them.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class ControllerColliderHit
	{
		internal Collider m_Collider;

		public GameObject gameObject { get { return m_Collider.gameObject; } }
	}

	public class CharacterController : Collider
	{
		const float kSkin = 1e-4f;
		Vector3 m_Center, m_Velocity;
		float m_Radius = 0.5f, m_Height = 2f, m_StepOffset = 0.3f;
		CollisionFlags m_Flags;

		public Vector3 velocity { get { return m_Velocity; } }
		public bool isGrounded { get { return (m_Flags & CollisionFlags.Below) != 0; } }
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = 2f * m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
				return new Bounds(transform.TransformPoint(m_Center), new Vector3(r, Mathf.Max(m_Height * Mathf.Abs(s.y), r), r));
			}
		}

		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			Bounds b = bounds;
			List<Collider> solids = Physics.Live().FindAll(c => !c.isTrigger && !c.transform.IsChildOf(transform) && !Physics.Ignored(this, c));
			var hits = new List<ControllerColliderHit>();
			m_Flags = CollisionFlags.None;
			for (int i = 0; i < 3; i += 2)
			{
				if (motion[i] == 0f) continue;
				Bounds swept = b;
				Vector3 d = Vector3.zero;
				d[i] = motion[i];
				swept.Encapsulate(b.center + d + b.extents);
				swept.Encapsulate(b.center + d - b.extents);
				foreach (Collider c in solids)
				{
					Bounds cb = c.bounds;
					if (b.Intersects(cb) || !swept.Intersects(cb) || cb.max.y <= b.min.y + m_StepOffset) continue;
					d[i] = motion[i] > 0f ? Mathf.Max(0f, Mathf.Min(d[i], cb.min[i] - b.max[i])) : Mathf.Min(0f, Mathf.Max(d[i], cb.max[i] - b.min[i]));
					hits.Add(new ControllerColliderHit { m_Collider = c });
					m_Flags |= CollisionFlags.Sides;
				}
				b.center += d;
			}
			float dy = motion.y;
			Collider stop = null;
			foreach (Collider c in solids)
			{
				Bounds cb = c.bounds;
				if (cb.min.x >= b.max.x || cb.max.x <= b.min.x || cb.min.z >= b.max.z || cb.max.z <= b.min.z) continue;
				if (motion.y <= 0f ? cb.max.y <= b.min.y + m_StepOffset && cb.max.y >= b.min.y + dy - kSkin : cb.min.y >= b.max.y - kSkin && cb.min.y < b.max.y + dy)
				{
					dy = motion.y <= 0f ? cb.max.y - b.min.y : cb.min.y - b.max.y;
					stop = c;
				}
			}
			if (stop != null)
			{
				m_Flags |= motion.y <= 0f ? CollisionFlags.Below : CollisionFlags.Above;
				hits.Add(new ControllerColliderHit { m_Collider = stop });
			}
			b.center += new Vector3(0f, dy, 0f);
			transform.position = start + (b.center - bounds.center);
			if (Time.deltaTime > 0f) m_Velocity = (transform.position - start) / Time.deltaTime;
			foreach (ControllerColliderHit h in hits) SendMessage("OnControllerColliderHit", h, SendMessageOptions.DontRequireReceiver);
			return m_Flags;
		}
	}
}
