// Stand-in for UnityEngine's legacy Animation (states whose time runs while playing) and the Animator (parameters, layer weights, bones).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationClip : Object
	{
		// A blank clip lasts a second; the host or a test sets the length of its clips.
		public float length { get; set; } = 1f;
		public float frameRate { get; set; } = 60f;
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
		public float normalizedTime { get { return time / length; } set { time = value * length; } }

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
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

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
		List<string> m_names = new List<string>();
		List<float> m_values = new List<float>();
		List<float> m_layerWeights = new List<float> { 1f };
		float m_normalizedTime, m_lookAtWeight, m_bodyWeight, m_headWeight, m_eyesWeight, m_clampWeight;
		Vector3 m_lookAtPosition;

		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; } = true;

		void Set(string name, float value)
		{
			int i = m_names.IndexOf(name);
			if (i < 0) { m_names.Add(name); m_values.Add(value); }
			else m_values[i] = value;
		}
		float Get(string name) { int i = m_names.IndexOf(name); return i < 0 ? 0f : m_values[i]; }

		public void SetBool(string name, bool value) { Set(name, value ? 1f : 0f); }
		public bool GetBool(string name) { return Get(name) != 0f; }
		public void SetFloat(string name, float value) { Set(name, value); }
		public float GetFloat(string name) { return Get(name); }

		// The base layer always weighs 1, as in Unity.
		public void SetLayerWeight(int layerIndex, float weight)
		{
			while (m_layerWeights.Count <= layerIndex) m_layerWeights.Add(0f);
			if (layerIndex > 0) m_layerWeights[layerIndex] = weight;
		}
		public float GetLayerWeight(int layerIndex) { return layerIndex < m_layerWeights.Count ? m_layerWeights[layerIndex] : 0f; }

		public void ForceStateNormalizedTime(float normalizedTime) { m_normalizedTime = normalizedTime; }
		public void SetLookAtPosition(Vector3 lookAtPosition) { m_lookAtPosition = lookAtPosition; }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight)
		{
			m_lookAtWeight = weight;
			m_bodyWeight = bodyWeight;
			m_headWeight = headWeight;
			m_eyesWeight = eyesWeight;
			m_clampWeight = clampWeight;
		}

		// The rig's bone is the descendant named after it ("Head", "Bip01 Left Hand", "left_hand"...); exact names first.
		public Transform GetBoneTransform(HumanBodyBones humanBoneId)
		{
			string bone = humanBoneId.ToString().ToLowerInvariant();
			var named = GetComponentsInChildren<Transform>(true).Where(t => t != transform)
				.Select(t => (t, n: t.name.Replace(" ", "").Replace("_", "").ToLowerInvariant())).ToList();
			return named.FirstOrDefault(x => x.n == bone).t ?? named.FirstOrDefault(x => x.n.EndsWith(bone)).t;
		}
	}

	public enum HumanBodyBones
	{
		Hips, LeftUpperLeg, RightUpperLeg, LeftLowerLeg, RightLowerLeg, LeftFoot, RightFoot, Spine, Chest, Neck, Head,
		LeftShoulder, RightShoulder, LeftUpperArm, RightUpperArm, LeftLowerArm, RightLowerArm, LeftHand, RightHand,
		LeftToes, RightToes, LeftEye, RightEye, Jaw,
		LeftThumbProximal, LeftThumbIntermediate, LeftThumbDistal, LeftIndexProximal, LeftIndexIntermediate, LeftIndexDistal,
		LeftMiddleProximal, LeftMiddleIntermediate, LeftMiddleDistal, LeftRingProximal, LeftRingIntermediate, LeftRingDistal,
		LeftLittleProximal, LeftLittleIntermediate, LeftLittleDistal,
		RightThumbProximal, RightThumbIntermediate, RightThumbDistal, RightIndexProximal, RightIndexIntermediate, RightIndexDistal,
		RightMiddleProximal, RightMiddleIntermediate, RightMiddleDistal, RightRingProximal, RightRingIntermediate, RightRingDistal,
		RightLittleProximal, RightLittleIntermediate, RightLittleDistal, LastBone
	}
}
