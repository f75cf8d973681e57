/*
 * Plays the audio for the driving level: cinematic tracks on the intro and outro messages, music
 * plus engine and skid loops when the drive starts, and one-shot or guarded cues for
 * AudioPoliceEmergnecy values sent with "Audio". Awake registers seven channels and finds the
 * tagged Player's Rigidbody and PhysicsVehicleSkidmarks. OnBeginDriveIntro turns on the per-frame
 * update, which bends the two engine pitches with speed and sets skid volume from skid intensity,
 * and OnCompleteLevel turns it off. Every listener added in Awake is removed in OnDestroy.
 */
using UnityEngine;

public class EmergencyCallAudio : MonoBehaviour {

    /// <summary>
    /// The two engine sources are kept as references so Update can set their pitch directly,
    /// instead of going through AudioManager by channel name.
    /// </summary>
    private AudioSource m_audioSourceHi;
    private AudioSource m_audioSourceLow;
	private AudioSource m_audioSourceSkidmark;
    /// <summary>
    /// Gate for Update's engine and skid work; set by OnBeginDriveIntro and cleared by
    /// OnCompleteLevel.
    /// </summary>
    private bool m_update = false;
	private Rigidbody m_rigidbody;
	private PhysicsVehicleSkidmarks m_physicsVehicleSkidmarks;

	void Awake () {
        Messenger<AudioPoliceEmergnecy, string>.AddListener("Audio",PlayAudio);
        Messenger.AddListener("BeginDriveIntro", OnBeginDriveIntro);
        Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
        Messenger.AddListener("CompleteOutro", OnCompleteOutro);
        Messenger.AddListener("BeginIntro", PlayIntro);
        Messenger.AddListener("BeginOutro", PlayOutro);
        Messenger<bool>.AddListener("CompleteLevel",OnCompleteLevel);
        Messenger.AddListener("Boost",OnBoost);


		AudioManager.instance.AddAudioSource(this.gameObject, "Cinematics");
        m_audioSourceLow = AudioManager.instance.AddAudioSource(this.gameObject,"EngineLow");
        m_audioSourceHi = AudioManager.instance.AddAudioSource(this.gameObject,"EngineHigh");
		AudioManager.instance.AddAudioSource(this.gameObject,"Skidmark");
		AudioManager.instance.AddAudioSource(this.gameObject,"Music_in_Game");
		AudioManager.instance.AddAudioSource(this.gameObject,"Truck");
		AudioManager.instance.AddAudioSource(this.gameObject,"UI");

        // Awake needs an object tagged Player that carries both components, since
        // OnBeginDriveIntro and Update read them.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
		m_rigidbody = player.GetComponent<Rigidbody>();
		m_physicsVehicleSkidmarks = player.GetComponent<PhysicsVehicleSkidmarks>();
	}
	
    void OnDestroy(){
        Messenger<AudioPoliceEmergnecy, string>.RemoveListener("Audio",PlayAudio);
        Messenger.RemoveListener("BeginDriveIntro", OnBeginDriveIntro);
        Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
        Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
        Messenger.RemoveListener("BeginIntro", PlayIntro);
        Messenger.RemoveListener("BeginOutro", PlayOutro);
        Messenger<bool>.RemoveListener("CompleteLevel",OnCompleteLevel);
        Messenger.RemoveListener("Boost",OnBoost);
	}

    void PlayAudio(AudioPoliceEmergnecy audio, string id)
    {
        switch (audio)
        {
            case AudioPoliceEmergnecy.HittingCar:
                AudioManager.instance.PlayOneShot(this.gameObject, "Truck", "Sfx_Hitting_a_car",1f,1f,1f,1f, 500f,128,AudioRolloffMode.Linear,false);
                break;
            case AudioPoliceEmergnecy.HittingSidewalk:
				// Sidewalk contact plays only when nothing is playing on the Truck channel, so
				// repeated contacts in a row do not restart the clip.
				if(!AudioManager.instance.isPlaying(this.gameObject,"Truck"))
					AudioManager.instance.Play(this.gameObject, "Truck", "Sfx_Hitting_sidewalk",1f,false,1f,false,1f, 500f,128,AudioRolloffMode.Linear,false);
                break;
            case AudioPoliceEmergnecy.Boost:
                AudioManager.instance.PlayOneShot(this.gameObject, "Truck", "Sfx_stud_boost",1f,1f,1f,1f, 500f,128,AudioRolloffMode.Linear,false);
                break;
            case AudioPoliceEmergnecy.Stud:
                AudioManager.instance.PlayOneShot(this.gameObject, "UI", "Sfx_stud_collected",1f,1f,1f,1f, 500f,128,AudioRolloffMode.Linear,false);
                break;
        }

    }

    void OnCompleteOutro()
    {
        StopCinematicsAudio();
		AudioManager.instance.Play(this.gameObject, "Music_in_Game", "Sfx_Music_in_game_loop",0.4f,true,1f,false,1f, 500f,128,AudioRolloffMode.Linear,false);
    }
    void StopCinematicsAudio()
    {
		AudioManager.instance.Stop(this.gameObject,"Cinematics");
    }

    void PlayIntro()
    {
		AudioManager.instance.Stop(this.gameObject,"Cinematics");
		AudioManager.instance.Play(this.gameObject, "Cinematics", "Sfx_Emergency_intro_video_audio_mix",1f,false,1f,false,1f, 500f,128,AudioRolloffMode.Linear,false);
    }
    void PlayOutro()
    {
		// Truck is removed before StopAll, and the outro track starts only after both calls.
		AudioManager.instance.Remove(this.gameObject,"Truck");
		AudioManager.instance.StopAll();
		AudioManager.instance.Play(this.gameObject, "Cinematics", "Sfx_Emergency_outro_audio_mix",1f,false,1f,false,1f, 500f,128,AudioRolloffMode.Linear,false);
    }

    void OnBeginDriveIntro()
    {
		AudioManager.instance.Play(this.gameObject, "Music_in_Game", "Sfx_Music_in_game_loop",0.4f,true,1f,false,1f, 500f,128,AudioRolloffMode.Linear,false);
        AudioManager.instance.Play(this.gameObject, "EngineLow", "Sfx_player's _vehicle_engine_low_rpm_loop",0.6f,true,1f,false,1f, 500f,128,AudioRolloffMode.Linear,false);
        AudioManager.instance.Play(this.gameObject,"EngineHigh","Sfx_Player's_vehicle_engine",0.6f,true,0f,false,1f, 500f,128,AudioRolloffMode.Linear,false);
		AudioManager.instance.Play(this.gameObject,"Skidmark","Sfx_SoftSkid_Loop",1f,true,1f,false,1f, 500f,128,AudioRolloffMode.Linear,false);

		// Pitches start at values computed from the current speed, so the smoothing in Update
		// begins there. At 7.5 units per second the ratio is 0.5 and both sources start at 0.5; at
		// rest the low source starts at 1 and the high one at 0.
		m_audioSourceLow.pitch = 1f - m_rigidbody.velocity.magnitude/15f;
		m_audioSourceHi.pitch = m_rigidbody.velocity.magnitude/15f;
        m_update = true;
    }
    void OnCompleteLevel(bool success)
    {
        m_update = false;
		AudioManager.instance.Remove(this.gameObject,"Truck");
    }
	// Update is called once per frame
	void Update () {
        if (m_update)
        {
            // At a speed of 15 the ratio reaches 1, which puts the low target at 0 and the high
            // target at 1. Lerp by deltaTime moves each pitch that fraction of the remaining gap
            // per frame, about 1.7% at 60 frames per second, so pitch follows speed with a lag.
            float velocityRatio = m_rigidbody.velocity.magnitude/15f;
            m_audioSourceLow.pitch = Mathf.Lerp(m_audioSourceLow.pitch,1f - velocityRatio,Time.deltaTime);
			m_audioSourceHi.pitch = Mathf.Lerp(m_audioSourceHi.pitch, velocityRatio ,Time.deltaTime);
			// Skid volume scales with the skid component's intensity; for example, 0.05 gives a
			// volume of 0.5.
			AudioManager.instance.Volume(this.gameObject, "Skidmark", m_physicsVehicleSkidmarks.Intensity*10f);
        }
	}

    private void OnBoost()
    {
        // PlayAudio does not read the id for Boost, so null is passed.
        PlayAudio(AudioPoliceEmergnecy.Boost, null);
    }
}
