/*
 * Counts racer laps. A trigger collider broadcasts a "Lap" message carrying the game timer's
 * elapsed time when a player- or enemy-tagged collider enters it. Every LapsRunnerDetails receives
 * every such message and acts only on the racer whose tag matches its own, counting crossings and
 * recording the time between them.
 */
using UnityEngine;
using System.Collections.Generic;

public class LapsCounter : MonoBehaviour {
	GameTimer m_timer;
	void Awake() {
		m_timer = FindObjectOfType(typeof(GameTimer)) as GameTimer;
	}

	void OnTriggerEnter(Collider other) {
		// Crossings are ignored while the game is paused and for trigger colliders, so only a
		// racer's solid collider counts.
		if(Time.timeScale > 0 && !other.isTrigger) {
			if(other.CompareTag ("Player") || other.CompareTag ("Enemy")) {
				Messenger<GameObject, float>.Broadcast("Lap", other.gameObject, m_timer.elapsed, MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
	}
}

public class LapsRunnerDetails : MonoBehaviour {
	int m_position;
	int m_lap;
	List<float> timeLaps = new List<float>();
	float previousTime;

	void Awake()
	{
		Messenger<GameObject, float>.AddListener("Lap", OnLap);
	}

	void OnDestroy() 
	{
		Messenger<GameObject, float>.RemoveListener("Lap", OnLap);
	}

	void OnLap(GameObject obj, float time) 
	{
		if(obj.tag == gameObject.tag) {
			// Completed lap -- play sound
			if(m_lap > 0 && gameObject.CompareTag ("Player")) {
				// The first crossing leaves m_lap at 0 before the increment, so it plays no sound;
				// from the second crossing on, the player hears a completed lap.
				Messenger<RacerAudio.Audio, string>.Broadcast("Audio", RacerAudio.Audio.CompletingLap, null, MessengerMode.DONT_REQUIRE_LISTENER);
			}

			// Add new lap
			m_lap++;

			// Each crossing appends the time since the previous crossing; the first entry is
			// measured from zero.
			timeLaps.Add(time-previousTime);

			if(m_lap - 2 >= 0) {
				timeLaps[m_lap - 2] = time - previousTime;
			}

			previousTime = time;
		}
	}

	public float GetChrono(int lap) {
		// Throws if lap is not below GetChronoCount.
		return timeLaps[lap];
	}

	public int GetChronoCount() {
		return timeLaps.Count;
	}

	public int Position {
		get { return m_position; }
		set { m_position = value; }
	}

	public int Lap {
		get { return m_lap; }
	}
}
