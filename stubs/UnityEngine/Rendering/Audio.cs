// Stand-in for UnityEngine's audio: AudioSource plays a clip for the clip's length (or loops), AudioClip knows its length.
namespace UnityEngine
{
	public enum AudioRolloffMode { Linear = 1 }

	public sealed class AudioClip : Object
	{
		AudioClip() { }
		public int samples { get; private set; }
		public int frequency { get; private set; }
		public int channels { get; private set; }
		public float length { get { return frequency > 0 ? samples / (float)frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}

	public sealed class AudioListener : Behaviour { }

	public sealed class AudioSource : Behaviour
	{
		float m_volume = 1f, m_time, m_oneShotEnd;
		bool m_playing, m_paused;

		public AudioClip clip { get; set; }
		public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool ignoreListenerPause { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public int priority { get; set; } = 128;
		public AudioRolloffMode rolloffMode { get; set; }
		public float time { get { return m_time; } set { m_time = Mathf.Max(0f, value); } }
		public bool isPlaying { get { return m_playing && !m_paused || Time.unscaledTime < m_oneShotEnd; } }

		// Play after Pause goes on from where it paused.
		public void Play()
		{
			if (m_playing && m_paused) { m_paused = false; return; }
			m_playing = clip != null;
			m_paused = false;
			m_time = 0f;
		}
		public void Stop()
		{
			m_playing = m_paused = false;
			m_time = 0f;
			m_oneShotEnd = 0f;
		}
		public void Pause() { m_paused = m_playing; }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null) m_oneShotEnd = Mathf.Max(m_oneShotEnd, Time.unscaledTime + clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f));
		}

		internal override void EngineAwake() { if (playOnAwake && clip != null) Play(); }

		internal override void EngineUpdate()
		{
			if (!m_playing || m_paused) return;
			float length = clip != null ? clip.length : 0f;
			m_time += Time.unscaledDeltaTime * Mathf.Abs(pitch);
			if (m_time < length) return;
			if (loop && length > 0f) m_time %= length;
			else { m_playing = false; m_time = 0f; }
		}
	}
}
