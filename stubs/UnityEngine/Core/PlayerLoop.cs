// Stand-in for the Unity player's frame loop: the host (example or test) calls Frame() to run the lifecycle in Unity's order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		public static float frameTime = 0.02f;
		public static string dataPath = Path.Combine(Path.GetTempPath(), "unity-player-data");
		public static string sourcePath = FindSource();
		public static readonly List<string> levels = new List<string>();
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static bool creatingAssets;
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float time)> s_destroys = new List<(Object, float)>();
		static float s_fixedAccumulator;
		internal static AsyncOperation s_pendingLoad;
		static readonly Queue<Action> s_posted = new Queue<Action>();

		// Calls from outside the player (the hosting page, native plugins) arrive at the start of the next frame.
		internal static void Post(Action call) { s_posted.Enqueue(call); }

		static string FindSource()
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "src", "Assembly-CSharp.csproj"))) return Path.Combine(d.FullName, "src");
			return Directory.GetCurrentDirectory();
		}

		public static GameObject CreateAsset(string name, params Type[] components)
		{
			creatingAssets = true;
			try { return new GameObject(name, components); }
			finally { creatingAssets = false; }
		}

		public static void Reset()
		{
			foreach (GameObject go in GameObject.all.ToArray()) DestroyNow(go);
			s_coroutines.Clear();
			s_destroys.Clear();
			s_pendingLoad = null;
			s_posted.Clear();
			Time.Reset();
			Application.Reset();
			Physics.Reset();
			Input.Reset();
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		public static void Frame()
		{
			Time.BeginFrame(frameTime);
			if (s_pendingLoad != null) s_pendingLoad.Advance();
			for (int n = s_posted.Count; n > 0; n--) s_posted.Dequeue()();
			RunStarts();
			s_fixedAccumulator += Time.deltaTime;
			while (s_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0f)
			{
				s_fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				ForEach("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				Time.inFixedStep = false;
				ResumeCoroutines("fixed");
			}
			Physics.MouseEvents();
			ForEach("Update");
			foreach (MonoBehaviour mb in Behaviours().ToArray()) if (!mb.m_destroyed) mb.RunInvokes();
			ResumeCoroutines("update");
			ForEach("LateUpdate");
			foreach (GameObject go in GameObject.all)
				if (go.activeInHierarchy)
					foreach (Component c in go.m_components.ToArray())
						if (!(c is MonoBehaviour) && !c.m_destroyed && (!(c is Behaviour b) || b.enabled)) c.EngineUpdate();
			ForEach("OnGUI");
			ResumeCoroutines("end");
			foreach (var d in s_destroys.ToArray())
				if (d.time <= Time.time) { s_destroys.Remove(d); DestroyNow(d.obj); }
			Input.NextFrame();
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in GameObject.all)
				if (go.activeInHierarchy)
					foreach (Component c in go.m_components.ToArray())
						if (c is MonoBehaviour mb && !mb.m_destroyed) yield return mb;
		}

		static void ForEach(string message)
		{
			foreach (MonoBehaviour mb in Behaviours().ToArray())
				if (mb.m_started && mb.enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) Messages.Call(mb, message);
		}

		static void RunStarts()
		{
			for (bool again = true; again; )
			{
				again = false;
				foreach (MonoBehaviour mb in Behaviours().ToArray())
					if (mb.m_awoken && !mb.m_started && mb.enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
					{
						mb.m_started = again = true;
						Messages.Call(mb, "Start");
					}
			}
		}

		static void ResumeCoroutines(string phase)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done) { s_coroutines.Remove(co); continue; }
				if (co.Ready(phase) && co.m_owner.gameObject.activeInHierarchy) co.Step();
			}
		}

		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy || go.isAsset) return;
			foreach (Component c in go.m_components.ToArray())
			{
				if (c.m_destroyed) continue;
				if (!c.m_awoken)
				{
					c.m_awoken = true;
					c.EngineAwake();
					if (c is MonoBehaviour mb) Messages.Call(mb, "Awake");
				}
				if (c is Behaviour b && b.enabled && !b.m_enabledCalled && !b.m_destroyed && go.activeInHierarchy) Enable(b);
			}
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.gameObject.activeSelf) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is Behaviour b) Disable(b);
				if (c is MonoBehaviour mb) mb.StopAllCoroutines();
			}
			foreach (Transform child in go.transform.m_children.ToArray()) Deactivate(child.gameObject);
		}

		internal static void Enable(Behaviour b)
		{
			if (b.m_enabledCalled) return;
			b.m_enabledCalled = true;
			if (b is MonoBehaviour mb) Messages.Call(mb, "OnEnable");
		}

		internal static void Disable(Behaviour b)
		{
			if (!b.m_enabledCalled) return;
			b.m_enabledCalled = false;
			if (b is MonoBehaviour mb) Messages.Call(mb, "OnDisable");
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (!s_destroys.Exists(d => ReferenceEquals(d.obj, obj))) s_destroys.Add((obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_components.ToArray().Reverse()) DestroyComponent(c);
				if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
				go.m_destroyed = true;
				GameObject.Forget(go);
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.gameObject.m_components.Remove(c);
			}
			else obj.m_destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_destroyed) return;
			if (c is Behaviour b) Disable(b);
			if (c is MonoBehaviour mb)
			{
				mb.StopAllCoroutines();
				mb.CancelInvoke();
				if (mb.m_awoken) Messages.Call(mb, "OnDestroy");
			}
			c.EngineDestroy();
			c.m_destroyed = true;
		}

		internal static void LoadLevel(string name, AsyncOperation op)
		{
			if (!op.m_additive)
				foreach (GameObject go in GameObject.all.Where(g => g.transform.m_parent == null && !g.m_keep).ToArray()) DestroyNow(go);
			int index = levels.IndexOf(name);
			Application.SetLevel(name, index);
			if (scenes.TryGetValue(name, out Action build)) build();
			foreach (MonoBehaviour mb in Behaviours().ToArray()) Messages.Call(mb, "OnLevelWasLoaded", index);
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string m_level;
		internal bool m_additive, m_done, m_immediate;
		public float progress { get; internal set; }
		public bool isDone { get { return m_done; } }
		public int priority { get; set; }

		internal void Advance()
		{
			if (!m_immediate && progress < 0.9f) { progress = Math.Min(0.9f, progress + 0.3f); return; }
			PlayerLoop.s_pendingLoad = null;
			PlayerLoop.LoadLevel(m_level, this);
			progress = 1f;
			m_done = true;
		}
	}
}
