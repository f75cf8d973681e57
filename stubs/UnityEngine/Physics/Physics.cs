// Stand-in for UnityEngine.Physics: queries against collider bounds, the fixed-step simulation (bodies, trigger and collision events) and OnMouse* messages.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider m_Collider;

		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
	}

	public struct ContactPoint
	{
		internal Vector3 m_Point, m_Normal;

		public Vector3 point { get { return m_Point; } }
		public Vector3 normal { get { return m_Normal; } }
	}

	public class Collision
	{
		internal Collider m_Collider;
		internal ContactPoint[] m_Contacts;

		public Collider collider { get { return m_Collider; } }
		public GameObject gameObject { get { return m_Collider.gameObject; } }
		public ContactPoint[] contacts { get { return m_Contacts; } }
	}

	public static class Physics
	{
		public const int kIgnoreRaycastLayer = 4, DefaultRaycastLayers = ~kIgnoreRaycastLayer, AllLayers = -1;

		class Contact { public Collider a, b; public bool trigger; }

		static readonly int[] s_IgnoredLayers = new int[32];
		static readonly HashSet<long> s_IgnoredPairs = new HashSet<long>();
		static Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();
		static GameObject s_MouseOver, s_MouseDown;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}
		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Hits(ray, distance, layerMask).Count > 0;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = Hits(ray, distance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}
		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Hits(ray, distance, layerMask).ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			return Live().FindAll(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Overlaps(position, radius)).ToArray();
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore) s_IgnoredPairs.Add(Key(collider1, collider2));
			else s_IgnoredPairs.Remove(Key(collider1, collider2));
		}
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) { s_IgnoredLayers[layer1] |= 1 << layer2; s_IgnoredLayers[layer2] |= 1 << layer1; }
			else { s_IgnoredLayers[layer1] &= ~(1 << layer2); s_IgnoredLayers[layer2] &= ~(1 << layer1); }
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return (s_IgnoredLayers[layer1] & (1 << layer2)) != 0; }

		// Clean slate for a new run (tests): no contacts, nothing ignored, default gravity.
		internal static void Reset()
		{
			s_Contacts.Clear();
			s_IgnoredPairs.Clear();
			System.Array.Clear(s_IgnoredLayers, 0, 32);
			s_MouseOver = s_MouseDown = null;
			gravity = new Vector3(0f, -9.81f, 0f);
		}

		static long Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}

		internal static bool Ignored(Collider a, Collider b)
		{
			return GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) || s_IgnoredPairs.Contains(Key(a, b));
		}

		// Enabled colliders on active scene objects; wheel colliders only probe the ground.
		internal static List<Collider> Live()
		{
			var list = new List<Collider>();
			foreach (GameObject go in GameObject.all)
				if (go.activeInHierarchy)
					foreach (Collider c in go.GetComponents<Collider>())
						if (c.enabled && !(c is WheelCollider)) list.Add(c);
			return list;
		}

		// Triggers are hit, as in Unity 4. Nearest first.
		internal static List<RaycastHit> Hits(Ray ray, float distance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			RaycastHit h;
			foreach (Collider c in Live())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out h, distance)) hits.Add(h);
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits;
		}

		internal static void Simulate(float dt)
		{
			foreach (GameObject go in GameObject.all)
				if (go.activeInHierarchy)
					foreach (Rigidbody r in go.GetComponents<Rigidbody>()) r.Step(dt);

			List<Collider> cols = Live();
			int n = cols.Count;
			var bounds = new Bounds[n];
			var bodies = new Rigidbody[n];
			for (int i = 0; i < n; i++) { bounds[i] = cols[i].bounds; bodies[i] = cols[i].attachedRigidbody; }
			var now = new Dictionary<long, Contact>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					bool trigger = a.isTrigger || b.isTrigger;
					// A CharacterController counts as a kinematic body; collision events need a body that is not kinematic.
					if (ra == null && rb == null && !(a is CharacterController) && !(b is CharacterController)) continue;
					// A collider that joins the other's body (parented into it) leaves the pair with no exit, as in Unity.
					if (ra != null && ra == rb) { s_Contacts.Remove(Key(a, b)); continue; }
					if (!trigger && !(ra != null && !ra.isKinematic) && !(rb != null && !rb.isKinematic)) continue;
					if (!bounds[i].Intersects(bounds[j]) || Ignored(a, b)) continue;
					if (b is SphereCollider sb ? !a.Overlaps(sb.worldCenter, sb.worldRadius) : a is SphereCollider sa && !b.Overlaps(sa.worldCenter, sa.worldRadius)) continue;
					now[Key(a, b)] = new Contact { a = a, b = b, trigger = trigger };
				}
			Dictionary<long, Contact> last = s_Contacts;
			s_Contacts = now;
			foreach (var kv in now) Send(last.ContainsKey(kv.Key) ? "Stay" : "Enter", kv.Value);
			foreach (var kv in last)
				if (!now.ContainsKey(kv.Key) && cols.Contains(kv.Value.a) && cols.Contains(kv.Value.b)) Send("Exit", kv.Value);
		}

		static void Send(string stage, Contact c)
		{
			if (c.trigger)
			{
				Deliver(c.a, "OnTrigger" + stage, c.b);
				Deliver(c.b, "OnTrigger" + stage, c.a);
			}
			else
			{
				Deliver(c.a, "OnCollision" + stage, Hit(c.a, c.b, stage));
				Deliver(c.b, "OnCollision" + stage, Hit(c.b, c.a, stage));
			}
		}

		// The contact sits in the middle of the bounds' overlap; its normal points out of the other collider along the axis of least overlap.
		static Collision Hit(Collider self, Collider other, string stage)
		{
			var col = new Collision { m_Collider = other, m_Contacts = new ContactPoint[0] };
			if (stage == "Exit") return col;
			Bounds ba = self.bounds, bb = other.bounds;
			Vector3 lo = Vector3.Max(ba.min, bb.min), hi = Vector3.Min(ba.max, bb.max), n = Vector3.zero;
			int k = 0;
			for (int i = 1; i < 3; i++) if (hi[i] - lo[i] < hi[k] - lo[k]) k = i;
			n[k] = ba.center[k] >= bb.center[k] ? 1f : -1f;
			col.m_Contacts = new[] { new ContactPoint { m_Point = (lo + hi) * 0.5f, m_Normal = n } };
			return col;
		}

		static void Deliver(Collider self, string message, object arg)
		{
			if (!self) return;
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody r = self.attachedRigidbody;
			if (r != null && r.gameObject != self.gameObject) r.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// Unity's mouse events: the object under the pointer (its rigidbody's object if it has one) seen from the main camera.
		internal static void MouseEvents()
		{
			Camera cam = Camera.main;
			GameObject over = null;
			RaycastHit hit;
			if (cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit))
				over = hit.rigidbody != null ? hit.rigidbody.gameObject : hit.collider.gameObject;
			if (over != s_MouseOver)
			{
				Mouse(s_MouseOver, "OnMouseExit");
				Mouse(over, "OnMouseEnter");
				s_MouseOver = over;
			}
			Mouse(over, "OnMouseOver");
			if (Input.GetMouseButtonDown(0)) Mouse(s_MouseDown = over, "OnMouseDown");
			else if (Input.GetMouseButton(0)) Mouse(s_MouseDown, "OnMouseDrag");
			if (Input.GetMouseButtonUp(0) && s_MouseDown)
			{
				Mouse(s_MouseDown, "OnMouseUp");
				if (over == s_MouseDown) Mouse(over, "OnMouseUpAsButton");
				s_MouseDown = null;
			}
		}

		static void Mouse(GameObject go, string message)
		{
			if (go) go.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
