// Stand-in for UnityEngine.Collider and its box, sphere and wheel shapes: world bounds from the transform, ray tests against them.
namespace UnityEngine
{
	public class Collider : Component
	{
		bool m_Enabled = true, m_IsTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		// Rays starting inside a collider do not hit it, as in Unity.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float d;
			Vector3 n;
			if (!Intersect(ray, out d, out n) || d > maxDistance) return false;
			hitInfo.point = ray.GetPoint(d);
			hitInfo.normal = n;
			hitInfo.distance = d;
			hitInfo.m_Collider = this;
			return true;
		}

		internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			normal = Vector3.zero;
			Bounds b = bounds;
			if (!b.IntersectRay(ray, out distance) || distance < 0f) return false;
			Vector3 p = ray.GetPoint(distance) - b.center, e = b.extents;
			int k = 0;
			for (int i = 1; i < 3; i++) if (Mathf.Abs(e[i] - Mathf.Abs(p[i])) < Mathf.Abs(e[k] - Mathf.Abs(p[k]))) k = i;
			normal[k] = ray.direction[k] > 0f ? -1f : 1f;
			return true;
		}

		internal virtual bool Overlaps(Vector3 center, float radius) { return bounds.SqrDistance(center) <= radius * radius; }
	}

	public class BoxCollider : Collider
	{
		Vector3 m_Center, m_Size = Vector3.one;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		public override Bounds bounds
		{
			get
			{
				Bounds b = new Bounds(transform.TransformPoint(m_Center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(m_Center + Vector3.Scale(m_Size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
				return b;
			}
		}
	}

	public class SphereCollider : Collider
	{
		Vector3 m_Center;
		float m_Radius = 0.5f;

		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		internal Vector3 worldCenter { get { return transform.TransformPoint(m_Center); } }
		internal float worldRadius
		{
			get { Vector3 s = transform.lossyScale; return m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}
		public override Bounds bounds { get { return new Bounds(worldCenter, Vector3.one * (2f * worldRadius)); } }

		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 c = worldCenter, oc = ray.origin - c;
			float r = worldRadius, b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r, disc = b * b - q;
			distance = -b - Mathf.Sqrt(Mathf.Max(disc, 0f));
			normal = (ray.GetPoint(distance) - c).normalized;
			return q >= 0f && disc >= 0f && distance >= 0f;
		}

		internal override bool Overlaps(Vector3 center, float radius) { return (center - worldCenter).magnitude <= radius + worldRadius; }
	}

	public struct JointSpring
	{
		public float spring, damper, targetPosition;
	}

	public struct WheelHit
	{
		public Vector3 point, normal;
		public float force;
		public Collider collider;
	}

	// Takes no part in collision events or raycasts (as in Unity); it only probes the ground below along -up.
	public class WheelCollider : Collider
	{
		float m_Radius = 0.5f, m_SuspensionDistance = 0.3f;
		JointSpring m_Spring = new JointSpring { spring = 35000f, damper = 4500f, targetPosition = 0.5f };

		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float suspensionDistance { get { return m_SuspensionDistance; } set { m_SuspensionDistance = value; } }
		public JointSpring suspensionSpring { get { return m_Spring; } set { m_Spring = value; } }
		public float steerAngle { get; set; }
		public bool isGrounded { get { WheelHit h; return GetGroundHit(out h); } }

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			Rigidbody body = attachedRigidbody;
			float reach = m_SuspensionDistance + m_Radius;
			foreach (RaycastHit h in Physics.Hits(new Ray(transform.position, -transform.up), reach, Physics.DefaultRaycastLayers))
			{
				if (h.collider.isTrigger || (body != null && h.collider.attachedRigidbody == body)) continue;
				hit.point = h.point;
				hit.normal = h.normal;
				hit.collider = h.collider;
				hit.force = m_Spring.spring * (reach - h.distance);
				return true;
			}
			return false;
		}
	}
}
