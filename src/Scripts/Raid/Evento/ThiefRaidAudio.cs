/*
 * Plays audio for the thief raid. Awake subscribes to the intro and outro messages and to "Audio"
 * carrying an AudioEnum, and registers named channels on this object. The intro and outro handlers
 * switch between cinematic tracks and the looping music and ambience. PlayAudio maps gameplay
 * events to clips, including delayed rope sounds and a rotating set of running clips.
 */
using UnityEngine;

public class ThiefRaidAudio : MonoBehaviour {
	/// ///////////////
	public enum AudioEnum
	{
		Dodging,
		jumping,
		Slidding,
		PoleSlide,
		WireDown,
		MissingADive,
		WireUp,
		Running,
		Catching
	}
	/// ///////////////
	//////////////
	private AudioSource m_truningSource;
	private AudioSource m_engineSource;
	//////////////
	private Runner m_runner;
	private Movement m_movement;
	private SpeedController m_speedController;
	//////////////
	private static int m_count = 4;
	////////////////
	void Awake()
	{
		Messenger<AudioEnum, string>.AddListener("Audio", PlayAudio);
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
		Messenger.AddListener("CompleteOutro", OnCompleteOutro);
		Messenger.AddListener("BeginIntro", PlayIntro);
		Messenger.AddListener("BeginOutro", PlayOutro);

		////////////////
		AudioManager.instance.AddAudioSource(gameObject, "Cinematics");
		AudioManager.instance.AddAudioSource(gameObject, "Music_in_Game");
		AudioManager.instance.AddAudioSource(gameObject, "Evironment");
		AudioManager.instance.AddAudioSource(gameObject, "Event");
		AudioManager.instance.AddAudioSource(gameObject, "Running");
		// Each name registered here is a channel that the handlers below address by the same
		// string.
		AudioManager.instance.AddAudioSource(gameObject, "Rope");
	}
	////////////////
	void OnDestroy()
	{
		Messenger<AudioEnum, string>.RemoveListener("Audio", PlayAudio);
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
		Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
		
		Messenger.RemoveListener("BeginIntro", PlayIntro);
		Messenger.RemoveListener("BeginOutro", PlayOutro);
	}

	////////////////
	void PlayAudio(AudioEnum audio, string extraData)
	{
		switch(audio)
		{
			case AudioEnum.Dodging:
			AudioManager.instance.PlayOneShot(gameObject, "Event", "Sfx_minifig_dodging", .5f);
			break;

			case AudioEnum.jumping:
			AudioManager.instance.PlayOneShot(gameObject, "Event", "Sfx_minifig_jumping", .5f);
			break;
			
			case AudioEnum.Slidding:
			AudioManager.instance.PlayOneShot(gameObject, "Event", "Sfx_minifig_slidding_box", .5f);	
			break;
			
			case AudioEnum.PoleSlide:
			AudioManager.instance.PlayOneShot(gameObject, "Event", "Sfx_minifig_pole_slide", .5f);
			break;
			
			case AudioEnum.MissingADive:
			AudioManager.instance.PlayOneShot(gameObject, "Event", "Sfx_missing_a_dive", .2f);
			break;

			case AudioEnum.WireDown:
			AudioManager.instance.PlayWithDelay(gameObject, "Rope","Sfx_wire_down", 4f,.5f,false);
			break;

			case AudioEnum.WireUp:
			AudioManager.instance.PlayWithDelay(gameObject, "Rope","Sfx_wire_up",5.5f,.5f,false);
			break;

			case AudioEnum.Catching:
			AudioManager.instance.Play(gameObject, "Event", "Sfx_catching_a_burglar", .8f);
			break;

			case AudioEnum.Running:

				// An extraData of "Stop" halts running audio and resets the cycle. Any other value
				// starts the next clip only when the "Running" channel is not playing, so repeated
				// messages don't stack.
				if(extraData =="Stop"){
					m_count = 4;
					AudioManager.instance.Stop(gameObject, "Running");

				}
				else if(!AudioManager.instance.isPlaying(gameObject, "Running"))
				{
					AudioManager.instance.Play(gameObject, "Running", "Sfx_minifig_running_" + m_count, .3f);
					// Cycles through clips 4, 5, 6, 7 and 8, then back to 4: after clip 8 plays,
					// m_count becomes 9 and is reset.
					m_count++;
					if(m_count > 8)
					{
						m_count = 4;
					}
				}

			break;
			
		}
	}
	////////////////
	void PlayIntro()
	{
		// Stops the channel first, so a repeated BeginIntro restarts the montage instead of
		// layering it.
		AudioManager.instance.Stop(gameObject, "Cinematics");
		AudioManager.instance.Play(gameObject, "Cinematics", "Sfx_Thief_raid_intro_montage_audio");
	}
	////////////////
	void OnCompleteIntro()
	{
		AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", .4f, true);
		AudioManager.instance.Play(gameObject, "Evironment", "Sfx_background_sounds_loop", .35f, true);
		
	}
	////////////////
	void PlayOutro()
	{
		// Everything is stopped before the outro, so OnCompleteOutro restarts the music and
		// ambience itself.
		AudioManager.instance.StopAll();
		AudioManager.instance.Play(gameObject, "Cinematics", "Sfx_Thief_raid_outro_montage_mix_audio");
	}
	////////////////
	void OnCompleteOutro()
	{
		// Starts the same music and ambience as after the intro, once the outro montage ends.
		StopCinematicsAudio();
		AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", .4f, true);
		AudioManager.instance.Play(gameObject, "Evironment", "Sfx_background_sounds_loop", .35f, true);

	}
	
	/////////////////
	void StopCinematicsAudio()
	{
		AudioManager.instance.Stop(gameObject, "Cinematics");
	}
	////////////////
	void Update()
	{
	}
}
