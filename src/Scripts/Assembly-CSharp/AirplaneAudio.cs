/*
 * Drives the airplane scene's sound from Messenger events. Awake subscribes to six events, creates
 * five named audio channels on this object through AudioManager, and finds Runner and Movement on
 * the Player-tagged object; OnDestroy removes the same listeners. BeginIntro plays the intro
 * montage, and CompleteIntro starts the music, engine and turning loops. BeginOutro stops audio
 * before the outro montage, and CompleteOutro stops the cinematic channel and restarts the music.
 * Each frame, Update eases the engine pitch toward a speed-based target and gates the turning loop
 * by lateral offset.
 */
using UnityEngine;

public class AirplaneAudio : MonoBehaviour {
	
	public enum AudioEnum {
		RingFlyThrough
		, LaneWarning
		, Landing
		, HoldCargo
	};

	/// <summary>
	/// Kept from AddAudioSource so Update can set the pitch on the source directly.
	/// </summary>
	private AudioSource m_engineSource;
	private Runner m_runner;
	private Movement m_movement;

	private void Awake() {
		// Register listeners
		Messenger<AudioEnum, string>.AddListener("Audio", PlayAudio);
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
		Messenger.AddListener("CompleteOutro", OnCompleteOutro);
		Messenger.AddListener("BeginIntro", PlayIntro);
		Messenger.AddListener("BeginOutro", PlayOutro);

		// Add AudioSource to Airplane Scene
		GameObject player;
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(this.gameObject, "Cinematics");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(this.gameObject, "Music_in_Game");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(this.gameObject, "Event");
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(this.gameObject, "Turn");
		m_engineSource = SingletonBehaviour<AudioManager>.instance.AddAudioSource(this.gameObject, "Engine");

		// A Player-tagged object must exist when Awake runs, because Update reads both components
		// every frame.
		player = GameObject.FindWithTag("Player");
		m_runner = player.GetComponent<Runner>();
		m_movement = player.GetComponent<Movement>();
	}
	
	private void OnDestroy() {
		// Unregister listeners
		Messenger<AudioEnum, string>.RemoveListener("Audio", PlayAudio);
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
		Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
		Messenger.RemoveListener("BeginIntro", PlayIntro);
		Messenger.RemoveListener("BeginOutro", PlayOutro);
	}
	
	private void PlayAudio(AudioEnum audio, string extraData ) {
		switch (audio) {
		case AudioEnum.RingFlyThrough:
			// extraData picks the clip variant; for example, "2" plays "Sfx_Ring fly-through
			// success_2".
			SingletonBehaviour<AudioManager>.instance.PlayOneShot(this.gameObject, "Event", "Sfx_Ring fly-through success_"+extraData);
			break;
		
		case AudioEnum.Landing:
			SingletonBehaviour<AudioManager>.instance.PlayOneShot(this.gameObject, "Event", "Sfx_Landing");
			break;
		
		case AudioEnum.LaneWarning:
			SingletonBehaviour<AudioManager>.instance.PlayOneShot(this.gameObject, "Event", "Sfx_Lane_warning");
			break;
		
		case AudioEnum.HoldCargo:
			// delay added to match up cargo drop SFX w/ animation.
			SingletonBehaviour<AudioManager>.instance.PlayWithDelay(this.gameObject, "Event", "Sfx_cargo_drop", 0.5f);
			break;
		
		default:
			break;
		} 
	}
	
	 void Update () {
		// Update various AudioSource based on FlyingManager Gameplay settings

		float normalizedMaxSpeed = m_movement.maxSpeed / 150;

		// The target pitch is 0.85 + 0.55 × maxSpeed/150, so 0 gives 0.85, 75 gives 1.125 and 150
		// gives 1.4, with no clamp above that. Lerping by deltaTime closes that fraction of the
		// gap each frame, so the pitch eases instead of jumping.
		m_engineSource.pitch = Mathf.Lerp(m_engineSource.pitch, 0.85f + 0.54999995f * normalizedMaxSpeed, Time.deltaTime);

		// The turning loop sounds at 0.6 only while |offset| is strictly between 1 and 7; an
		// offset of 0.5 or 8 gives 0.
		SingletonBehaviour<AudioManager>.instance.Volume(this.gameObject, "Turn", (Mathf.Abs(m_runner.offset) > 1f && Mathf.Abs(m_runner.offset) < 7) ? 0.6f : 0f);
	}
	
	private void PlayIntro() {
		SingletonBehaviour<AudioManager>.instance.Stop(this.gameObject, "Cinematics");
		SingletonBehaviour<AudioManager>.instance.Play(this.gameObject, "Cinematics", "Sfx_Airplane_intro_montage_audio",1f,false);
	}

	private void OnCompleteIntro() {
		SingletonBehaviour<AudioManager>.instance.Play(this.gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f);
		SingletonBehaviour<AudioManager>.instance.Play(this.gameObject, "Engine", "Sfx_Heliplane engine_loop", 0.3f);
		SingletonBehaviour<AudioManager>.instance.Play(this.gameObject, "Turn", "Sfx_Heliplane turning_loop", 0.3f);
	}

	private void PlayOutro() {
		// This calls StopAll rather than stopping only Cinematics, and nothing later in this class
		// restarts the engine or turning loops.
		SingletonBehaviour<AudioManager>.instance.StopAll();
		SingletonBehaviour<AudioManager>.instance.Play(this.gameObject, "Cinematics", "Sfx_Airplane_outro_montage_audio",1f,false);
	}

	private void OnCompleteOutro() {
		StopCinematicsAudio();
		
		SingletonBehaviour<AudioManager>.instance.Play(this.gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f);
	}

	private void StopCinematicsAudio() {
		SingletonBehaviour<AudioManager>.instance.Stop(this.gameObject, "Cinematics");
	}
}
