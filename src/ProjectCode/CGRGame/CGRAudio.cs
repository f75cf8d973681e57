/*
 * Plays the sounds of the rescue level in response to messages: an "Audio" message with an
 * AudioEnum and an extra string picks a clip, and the intro, outro and skip messages start or stop
 * cinematic, music and ambient loops. Awake registers six named channels on this GameObject
 * through AudioManager and subscribes the handlers, and OnDestroy removes each of those listeners.
 * The boat and storm objects are looked up once in Awake, but they only get their own channels and
 * loops when the intro completes. Every sound goes through the AudioManager singleton, keyed by a
 * GameObject and a channel name.
 */
using UnityEngine;

public class CGRAudio: MonoBehaviour {

	public enum AudioEnum {
        TornadoHit,
		MiniFigRescued,
        MiniFigDropOffSafe,
		RescueWireDown,
		RescueWireup,
		StudCollected,
		FuelFilled,
		FuelWarning,
		HelicopterEngineLoop,
		HelicopterEngineMoving
	}

    /// <summary>
    /// Found once in Awake. OnCompleteIntro attaches the boat engine loop to its GameObject, so a
    /// DropZone must already exist in the scene when Awake runs.
    /// </summary>
    private DropZone m_boat;
    /// <summary>
    /// Snapshot of the storms present when Awake runs. A storm created later gets no ambient loop
    /// from OnCompleteIntro.
    /// </summary>
    private StormAction[] m_storms;

	void Awake(){
        m_boat = FindObjectOfType(typeof(DropZone)) as DropZone;
        m_storms = FindObjectsOfType(typeof(StormAction)) as StormAction[];

		Messenger<AudioEnum, string>.AddListener("Audio", PlayAudio);
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
        Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
		Messenger.AddListener("CompleteOutro", OnCompleteOutro);
		Messenger.AddListener("BeginIntro", PlayIntro);
        Messenger.AddListener("BeginOutro", PlayOutro);
		
		// Channels are registered here before any handler plays on them. The names must match the
		// channel strings used in the calls below.
		AudioManager.instance.AddAudioSource(this.gameObject, "Cinematics");
		AudioManager.instance.AddAudioSource(this.gameObject, "Music_in_Game");
		AudioManager.instance.AddAudioSource(this.gameObject, "Environment");
		AudioManager.instance.AddAudioSource(this.gameObject, "UI");
		AudioManager.instance.AddAudioSource(this.gameObject, "Engine");
		AudioManager.instance.AddAudioSource(this.gameObject, "Fuel");
	}

    void OnDestroy(){
		Messenger<AudioEnum, string>.RemoveListener("Audio", PlayAudio);
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
        Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
		Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
		Messenger.RemoveListener("BeginIntro", PlayIntro);
		Messenger.RemoveListener("BeginOutro", PlayOutro);
	}

	void PlayAudio(AudioEnum audio, string extraData){
		switch (audio) {
		// The playing check is on the clip name. An engine loop already running does not block a
		// request for the other engine loop on the same Engine channel, and a repeated request for
		// the same loop does not restart it.
		case AudioEnum.HelicopterEngineLoop :
			if(!AudioManager.instance.isPlaying(this.gameObject, "Engine", "Sfx_helicopter_engine_still_loop"))
				AudioManager.instance.Play(this.gameObject, "Engine", "Sfx_helicopter_engine_still_loop", 0.4f, true, 1f, false, 1f, 500f,128,AudioRolloffMode.Linear,false);
			break;
		case AudioEnum.HelicopterEngineMoving :
			if(!AudioManager.instance.isPlaying(this.gameObject, "Engine", "Sfx_helicopter_engine_moving_loop"))
				AudioManager.instance.Play(this.gameObject, "Engine", "Sfx_helicopter_engine_moving_loop", 0.4f, true, 1f, false, 1f, 500f,128,AudioRolloffMode.Linear,false);
			break;
		case AudioEnum.FuelWarning :
            // The sender passes "Stop" to silence the warning. Any other value, null included,
            // starts the loop unless something is already playing on the Fuel channel.
            if (extraData == "Stop")
            {
                AudioManager.instance.Stop(this.gameObject, "Fuel");
            }
            else
            {
                if(!AudioManager.instance.isPlaying(this.gameObject, "Fuel"))
                    AudioManager.instance.Play(this.gameObject, "Fuel", "Sfx_helicopter_running_out_of_fuel", 0.4f, true, 1f, false, 1f, 500f,128,AudioRolloffMode.Linear,false);
            }
			break;
		case AudioEnum.FuelFilled :
			AudioManager.instance.PlayOneShot(this.gameObject, "UI", "Sfx_fuel_going_up", 0.8f, 1f, 1f, 1f, 500f,128,AudioRolloffMode.Linear,false);
			break;
		case AudioEnum.TornadoHit :
			AudioManager.instance.PlayOneShot(this.gameObject, "UI", "Sfx_tornado_hit", 1f, 1f, 1f, 1f, 500f,128,AudioRolloffMode.Linear,false);
			break;
		// Unlike the other one-shot cues, the wire-up cue goes through PlayWithDelay on the UI
		// channel.
		case AudioEnum.RescueWireup :
			AudioManager.instance.PlayWithDelay(this.gameObject, "UI", "Sfx_minifig_rescue_wire_up", 1.5f, 1f, false, 1f, 1f, 500f,128,AudioRolloffMode.Linear,false);
			break;
		case AudioEnum.RescueWireDown :
			AudioManager.instance.PlayOneShot(this.gameObject, "UI", "Sfx_minifig_rescue_wire_down", 1f, 1f, 1f, 1f, 500f,128,AudioRolloffMode.Linear,false);
			break;
		case AudioEnum.MiniFigDropOffSafe :
			AudioManager.instance.PlayOneShot(this.gameObject, "UI", "Sfx_minifig_dropped_off_safely", 0.8f, 1f, 1f, 1f, 500f,128,AudioRolloffMode.Linear,false);
			break;
		case AudioEnum.MiniFigRescued :
			AudioManager.instance.PlayOneShot(this.gameObject, "UI", "Sfx_minifig_rescued", 0.8f, 1f, 1f, 1f, 500f,128,AudioRolloffMode.Linear,false);
			break;
		}

	}

    void PlayIntro()
    {
		// Stopping first means a repeated BeginIntro restarts the intro track instead of layering
		// a second copy over it.
		AudioManager.instance.Stop(this.gameObject,"Cinematics");
		AudioManager.instance.Play(this.gameObject, "Cinematics", "Sfx_Coast_guard_rescue_intro_sequence_audio",1f,false,1f,false,1f, 500f,128,AudioRolloffMode.Linear,false);
    }
    void OnCompleteIntro()
    {
		AudioManager.instance.Play(this.gameObject, "Music_in_Game", "Sfx_Music_in_game_loop",0.4f,true,1f,false,1f, 500f,128,AudioRolloffMode.Linear,false);
		AudioManager.instance.Play(this.gameObject, "Environment", "Sfx_background_sounds_loop",0.5f, true, 1f,false,1f, 500f,128,AudioRolloffMode.Linear,false);

		// The boat and each storm get a channel on their own GameObject, registered just before
		// playing, so these loops come from those objects rather than from this one.
		AudioManager.instance.AddAudioSource(m_boat.transform.gameObject,"Boat");
		AudioManager.instance.Play(m_boat.transform.gameObject, "Boat", "Sfx_rescue_boat_engine_loop",1f,true,1f,false,0f,50f,150,AudioRolloffMode.Linear,false);

        foreach (StormAction storm in m_storms)
		{
			AudioManager.instance.AddAudioSource(storm.transform.gameObject,"Storm");
			AudioManager.instance.Play(storm.transform.gameObject, "Storm", "Sfx_tornado_ambient_sound_loop",0.8f,true,1f,false,0f,80f,150,AudioRolloffMode.Linear,false);
        }
    }

    void PlayOutro()
    {
		// StopAll runs before the outro track starts, so the in-game music, ambience, boat and
		// storm loops are all cut for the cinematic.
		AudioManager.instance.StopAll();
		AudioManager.instance.Play(this.gameObject, "Cinematics", "Sfx_Coast_guard_rescue_outro_audio_sequence",1f,false,1f,false,1f, 500f,128,AudioRolloffMode.Linear,false);
    }
    void OnCompleteOutro()
    {
		// After the outro only the music and environment loops are restarted; the boat and storm
		// loops cut by PlayOutro stay silent.
		StopCinematicsAudio();
		AudioManager.instance.Play(this.gameObject, "Music_in_Game", "Sfx_Music_in_game_loop",0.4f,true,1f,false,1f, 500f,128,AudioRolloffMode.Linear,false);
		AudioManager.instance.Play(this.gameObject, "Environment", "Sfx_background_sounds_loop",0.5f, true, 1f,false,1f, 500f,128,AudioRolloffMode.Linear,false);
    }
    void StopCinematicsAudio()
    {
		AudioManager.instance.Stop(this.gameObject,"Cinematics");
    }

	// Update is called once per frame
	void Update () {	
	}
}
