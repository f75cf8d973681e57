// Stand-in for UnityEngine.MonoBehaviour: coroutines, Invoke and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
		internal readonly List<Invocation> m_invokes = new List<Invocation>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			m_coroutines.Add(co);
			PlayerLoop.s_coroutines.Add(co);
			co.Step();
			return co;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var co = StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
			co.m_name = methodName;
			return co;
		}

		public void StopCoroutine(string methodName) { m_coroutines.FindAll(c => c.m_name == methodName).ForEach(c => c.Stop()); }
		public void StopCoroutine(IEnumerator routine) { m_coroutines.FindAll(c => c.m_root == routine).ForEach(c => c.Stop()); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in m_coroutines.ToArray()) c.Stop(); }

		public void Invoke(string methodName, float time) { m_invokes.Add(new Invocation { name = methodName, time = Time.time + time, repeat = -1f }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { m_invokes.Add(new Invocation { name = methodName, time = Time.time + time, repeat = repeatRate }); }
		public void CancelInvoke() { m_invokes.Clear(); }
		public void CancelInvoke(string methodName) { m_invokes.RemoveAll(i => i.name == methodName); }
		public bool IsInvoking() { return m_invokes.Count > 0; }
		public bool IsInvoking(string methodName) { return m_invokes.Exists(i => i.name == methodName); }

		internal void RunInvokes()
		{
			foreach (Invocation inv in m_invokes.ToArray())
			{
				if (inv.time > Time.time || !m_invokes.Contains(inv)) continue;
				if (inv.repeat >= 0f) inv.time += Math.Max(inv.repeat, 0.0001f);
				else m_invokes.Remove(inv);
				if (!Messages.Call(this, inv.name)) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + inv.name + " couldn't be called.");
			}
		}

		internal class Invocation { public string name; public float time, repeat; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_root;
		internal string m_name;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		float m_until;
		int m_frame;
		internal bool m_done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_root = routine;
			m_stack.Push(routine);
		}

		internal void Stop()
		{
			m_done = true;
			m_owner.m_coroutines.Remove(this);
		}

		internal bool Ready(string phase)
		{
			if (m_done || phase == "update" && Time.frameCount <= m_frame) return false;
			switch (m_wait)
			{
				case null: return phase == "update";
				case WaitForEndOfFrame _: return phase == "end";
				case WaitForFixedUpdate _: return phase == "fixed";
				case WaitForSeconds _: return phase == "update" && Time.time >= m_until;
				case Coroutine c: return phase == "update" && c.m_done;
				case AsyncOperation op: return phase == "update" && op.isDone;
				case WWW w: return phase == "update" && w.isDone;
				default: return phase == "update";
			}
		}

		internal void Step()
		{
			while (!m_done && m_stack.Count > 0)
			{
				IEnumerator top = m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); Stop(); return; }
				if (m_done) return;
				if (!more) { m_stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { m_stack.Push(nested); continue; }
				m_wait = y;
				m_frame = Time.frameCount;
				if (y is WaitForSeconds ws) m_until = Time.time + ws.m_seconds;
				return;
			}
			Stop();
		}
	}
}
