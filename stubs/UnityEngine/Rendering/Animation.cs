// Stand-in for UnityEngine's legacy Animation (states whose time runs while playing) and the Animator (bones found by name).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1 }

	public sealed class AnimationClip : Object
	{
		// A blank clip lasts a second; the host or a test sets the length of its clips.
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	public sealed class AnimationState
	{
		internal Animation m_owner;
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }

		internal AnimationState CopyFor(Animation owner)
		{
			var s = (AnimationState)MemberwiseClone();
			s.m_owner = owner;
			return s;
		}
	}

	public sealed class Animation : Behaviour
	{
		List<AnimationState> m_states = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		// States are this component's own (an instantiated copy gets copies), and the default clip always has one.
		List<AnimationState> States()
		{
			m_states = m_states.ConvertAll(s => s.m_owner == this ? s : s.CopyFor(this));
			if (clip != null && !m_states.Exists(s => s.name == clip.name)) AddClip(clip, clip.name);
			return m_states;
		}

		public AnimationState this[string name] { get { return States().Find(s => s.name == name); } }
		public bool isPlaying { get { return States().Exists(s => s.enabled); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			m_states.RemoveAll(s => s.name == newName);
			m_states.Add(new AnimationState { m_owner = this, clip = clip, name = newName, wrapMode = clip.wrapMode });
		}

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState s in m_states)
				if (s != state && s.enabled) { s.enabled = false; s.time = 0f; }
			state.enabled = true;
			state.weight = 1f;
			return true;
		}
		public void Stop() { foreach (AnimationState s in States()) { s.enabled = false; s.time = 0f; } }

		internal override void EngineAwake() { if (playAutomatically) Play(); }

		internal override void EngineUpdate()
		{
			foreach (AnimationState s in States())
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				WrapMode w = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				if (s.time >= s.length && (w == WrapMode.Default || w == WrapMode.Once)) { s.enabled = false; s.time = 0f; }
			}
		}
	}

	public sealed class Animator : Behaviour
	{
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; } = true;

		// Nothing here reads parameters, weights or the look-at back, so setting them has no effect.
		public void SetBool(string name, bool value) { }
		public void SetFloat(string name, float value) { }
		public void SetLayerWeight(int layerIndex, float weight) { }
		public void ForceStateNormalizedTime(float normalizedTime) { }
		public void SetLookAtPosition(Vector3 lookAtPosition) { }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) { }

		// The rig's bone is the descendant named after it ("Head", "Bip01 Left Hand", "left_hand"...); exact names first.
		public Transform GetBoneTransform(HumanBodyBones humanBoneId)
		{
			string bone = humanBoneId.ToString().ToLowerInvariant();
			var named = GetComponentsInChildren<Transform>(true).Where(t => t != transform)
				.Select(t => (t, n: t.name.Replace(" ", "").Replace("_", "").ToLowerInvariant())).ToList();
			return named.FirstOrDefault(x => x.n == bone).t ?? named.FirstOrDefault(x => x.n.EndsWith(bone)).t;
		}
	}

	public enum HumanBodyBones { Spine, Head, LeftFoot, RightFoot, LeftHand, RightHand }
}
