// Stand-in for UnityEngine.ParticleSystem: playback state, and particles emitted at emissionRate that live startLifetime.
using System.Collections.Generic;

namespace UnityEngine
{
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public sealed class ParticleSystem : Component
	{
		List<float> m_ages = new List<float>();
		float m_toEmit;
		bool m_playing, m_paused;

		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public int maxParticles { get; set; } = 1000;
		public float startLifetime { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public float startRotation { get; set; }
		public float gravityModifier { get; set; }
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float playbackSpeed { get; set; } = 1f;
		public float time { get; set; }

		void Each(bool withChildren, System.Action<ParticleSystem> action)
		{
			if (!withChildren) action(this);
			else foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) action(p);
		}
		public void Play(bool withChildren = true) { Each(withChildren, p => { if (!p.m_playing) p.time = 0f; p.m_playing = true; p.m_paused = false; }); }
		public void Stop(bool withChildren = true) { Each(withChildren, p => { p.m_playing = p.m_paused = false; }); }
		public void Clear(bool withChildren = true) { Each(withChildren, p => { p.m_ages.Clear(); p.m_toEmit = 0f; }); }

		internal override void EngineAwake() { if (playOnAwake) Play(false); }

		internal override void EngineUpdate()
		{
			if (m_paused) return;
			float dt = Time.deltaTime * playbackSpeed;
			for (int i = 0; i < m_ages.Count; i++) m_ages[i] += dt;
			m_ages.RemoveAll(a => a >= startLifetime);
			if (!m_playing) return;
			time += dt;
			if (loop && time >= duration) time %= duration;
			if (enableEmission && time < duration)
			{
				m_toEmit += emissionRate * dt;
				for (; m_toEmit >= 1f; m_toEmit--) if (m_ages.Count < maxParticles) m_ages.Add(0f);
			}
			else if (!loop && m_ages.Count == 0) m_playing = false;
		}
	}
}
