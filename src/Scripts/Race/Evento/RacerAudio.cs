/*
 * Drives race audio from messenger events. Awake finds the RacerBot and the Player-tagged Racer,
 * subscribes the handlers and registers named channels on this object and on the bot. BeginIntro
 * and BeginOutro start the cinematic tracks, and CompleteIntro starts the music and idle engines.
 * CompleteCountdown starts the looping engines and the skid loop and turns on Update, which then
 * ties engine pitch and skid volume to the player's Racer every frame. PlayAudio handles the
 * one-off cues sent with "Audio".
 */
using UnityEngine;

public class RacerAudio  : MonoBehaviour {
	/////////////
	public enum Audio{
		CompletingLap,
		PositionDown,
		PositionUp,
		CountDown,
		CountdownGo,
		PlayerSkidmark,
		OpponentSkidmark,
		Skidmark,
	}
	/////////////
	private AudioSource m_audioSourceEngineHigh;
	private AudioSource m_audioSourceEngineLow;
	/// <summary>
	/// Kept from AddAudioSource so Update can set pitch directly; the AI source belongs to the
	/// bot's object, not this one.
	/// </summary>
	private AudioSource m_audioSourceAIEngine;
	/// <summary>
	/// Stays false until CompleteCountdown arrives, so Update leaves pitch and volume alone during
	/// the intro.
	/// </summary>
	private bool m_update;
	private Racer m_racer;
	private RacerBot m_racerBot;
	private GameObject m_enemy;
	/////////////
	////////////////////////////
	private void Awake()
	{
		// If the scene has no RacerBot, this yields null and the next line throws.
		m_racerBot = Object.FindObjectOfType(typeof(RacerBot)) as RacerBot;

		m_enemy = m_racerBot.gameObject;

		GameObject player = GameObject.FindGameObjectWithTag("Player");	
		
		m_racer = player.GetComponent<Racer>();
		
		Messenger<Audio, string>.AddListener("Audio", PlayAudio);
		//
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
		Messenger.AddListener("CompleteOutro", OnCompleteOutro);
		//
		Messenger.AddListener("BeginIntro", PlayIntro);
		Messenger.AddListener("BeginOutro", PlayOutro);
		Messenger.AddListener("CompleteCountdown", OnStart);

		AudioManager.instance.AddAudioSource(gameObject, "Cinematics");
		AudioManager.instance.AddAudioSource(gameObject, "Music_in_Game");
		AudioManager.instance.AddAudioSource(gameObject, "UI");

		AudioManager.instance.AddAudioSource(m_enemy, "AICrashed");
		AudioManager.instance.AddAudioSource(gameObject, "PlayerCrashed");

		AudioManager.instance.AddAudioSource(gameObject, "Skidmark");

		m_audioSourceEngineLow = AudioManager.instance.AddAudioSource(gameObject, "EngineLow");
		m_audioSourceEngineHigh = AudioManager.instance.AddAudioSource(gameObject, "EngineHigh");
		m_audioSourceAIEngine =AudioManager.instance.AddAudioSource(m_enemy, "AIEngine");

	}
	////////////////////////
	private void OnDestroy () {
		
		Messenger<Audio, string>.RemoveListener("Audio", PlayAudio);
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
		Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
		
		Messenger.RemoveListener("BeginIntro", PlayIntro);
		Messenger.RemoveListener("BeginOutro", PlayOutro);
		Messenger.RemoveListener("CompleteCountdown", OnStart);
		
	}
	////////////////////////
	void PlayAudio(Audio audio, string id){

		switch(audio)
		{
			case Audio.CompletingLap:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_completing_a_lap");
			break;

			case Audio.CountDown:
			AudioManager.instance.Play(gameObject, "UI", "Sfx_starting_countdown_1_2_3");
			break;
			
			case Audio.CountdownGo:
			AudioManager.instance.Play(gameObject, "UI", "Sfx_starting_countdown_go");
			break;

			case Audio.PositionDown:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_position_down");
			break;
			
			case Audio.PositionUp:
			AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_position_up");
			break;
			
			// PlayerSkidmark and Skidmark exclude each other: each case stops the other's channel
			// before playing its own clip.
			case Audio.PlayerSkidmark:
			AudioManager.instance.Stop(gameObject, "Skidmark");
			AudioManager.instance.Play(gameObject, "PlayerCrashed", "Sfx_Player_HardSkid");
			break;
			
			case Audio.OpponentSkidmark:
			AudioManager.instance.Play(gameObject, "AICrashed", "Sfx_Opponent_HardSkid");
			break;

			case Audio.Skidmark:
			AudioManager.instance.Stop(gameObject, "PlayerCrashed");
			AudioManager.instance.Play(gameObject, "Skidmark", "Sfx_SoftSkid_Loop");
			break;
		}
	}
	////////////////////////
	void OnCompleteOutro()
	{
		StopCinematicsAudio();
		AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", .4f, true);
	}
	/////////////////
	void StopCinematicsAudio()
	{
		AudioManager.instance.Stop(gameObject, "Cinematics");
	}
	/////////////////
	void PlayIntro()
	{
		// Stops the channel first, so a repeated BeginIntro restarts the sequence instead of
		// layering it.
		AudioManager.instance.Stop(gameObject, "Cinematics");
		AudioManager.instance.Play(gameObject, "Cinematics", "Sfx_Circuit_race_intro_audio_sequence");
	}
	/////////////////
	void PlayOutro()
	{
		AudioManager.instance.StopAll();
		AudioManager.instance.Play(gameObject, "Cinematics", "Sfx_Racer_outro_montage_mix");
	}
	////////////////////////
	void OnCompleteIntro()
	{
		AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", .4f, true);
		AudioManager.instance.Play(gameObject, "EngineLow", "Sfx_player's_motor_start_loop", .3f);
		AudioManager.instance.Play(m_enemy, "AIEngine", "Sfx_opponent_motor_start_loop", .3f, false, 1f, false, 1f, 50f);		
	}
	///////////////////////
	void OnStart()
	{	
		AudioManager.instance.Play(gameObject, "EngineLow", "Sfx_RaceCarEngine", .25f, true);
		AudioManager.instance.Play(gameObject, "EngineHigh", "sfx_Player_vehicle_engine_loop", .25f, true);
		AudioManager.instance.Play(m_enemy, "AIEngine", "Sfx_opponent_vehicle_engine_loop", .3f, true, 1f, false, 1f, 50f);
		AudioManager.instance.Play(gameObject, "Skidmark", "Sfx_SoftSkid_Loop", 1, true, 1f, false, 0f, 0f, 1);
		// Enables the per-frame pitch and skid updates only after the looping sources have been
		// started.
		m_update = true;
	}
	//////////////////
	void Update()
	{
		if (m_update)
		{
		// The ratio is 0 at rest and 1 at maxSpeed. For example, a speed of 30 out of 60 gives
		// 0.5, so the high engine aims for pitch 2 and the AI engine for 1.5. Each frame the Lerp
		// by deltaTime closes only part of the gap.
		float speedRatio = m_racer.speed / m_racer.maxSpeed;
			
		//Heavy aceleration motor sound
		m_audioSourceEngineHigh.pitch = Mathf.Lerp(m_audioSourceEngineHigh.pitch, 1f + 2f * speedRatio, Time.deltaTime);	

		// Skid volume is the racer's skid value times 20, so a skid of 0.05 gives 1.
		AudioManager.instance.Volume(gameObject, "Skidmark", m_racer.skid * 20f);

		// Uses the same easing as the player's high engine but half the pitch range: 1 to 2
		// instead of 1 to 3.
		m_audioSourceAIEngine.pitch = Mathf.Lerp(m_audioSourceAIEngine.pitch, 1f + 1f * speedRatio, Time.deltaTime);
		
		}			
	}
}
