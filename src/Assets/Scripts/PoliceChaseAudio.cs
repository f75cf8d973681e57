/*
 * Runs the police chase sound: cinematics, music, the player's two-layer engine, skids, siren, the
 * AI vehicle's engine, collision and pickup effects, and a timer warning. Awake finds the
 * TrackBot, GameTimer and CaptureBehaviour objects, adds the channels and subscribes to Messenger
 * events. OnBeginDriveIntro starts the loops and sets m_update. That flag lets Update drive engine
 * pitch from speed, skid volume from skid intensity and the warning from the timer.
 * OnCompleteLevel clears the flag, and OnDestroy removes every listener that Awake added.
 */
using UnityEngine;

public class PoliceChaseAudio : MonoBehaviour
{
    /// <summary>
    /// The AudioSources returned for the two engine channels are kept so their pitch can be set
    /// directly each frame.
    /// </summary>
    private AudioSource m_audioSourceHi = null;
    private AudioSource m_audioSourceLow = null;
    
    /// <summary>
    /// Compared with m_gameTimer.remaining: the warning loop starts once remaining drops below this
    /// value.
    /// </summary>
    public float WarningTimer = 20.0f;

    private bool m_update = false;
    private Rigidbody m_rigidbody;
    private PhysicsVehicleSkidmarks m_physicsVehicleSkidmarks; 
    private GameTimer m_gameTimer;
    
    private TrackBot m_enemy = null;

    private void Awake()
    {
        Messenger<AudioPoliceEmergnecy, string>.AddListener("Audio", PlayAudio);   
        Messenger.AddListener("BeginDriveIntro", OnBeginDriveIntro);
        Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
        Messenger.AddListener("CompleteOutro", OnCompleteOutro);
        Messenger.AddListener("BeginIntro", PlayIntro );
        Messenger.AddListener("BeginOutro", PlayOutro);
        Messenger<bool>.AddListener("CompleteLevel", OnCompleteLevel);
        Messenger.AddListener("Boost", OnBoost);

        // Awake needs a TrackBot and a CaptureBehaviour in the scene, since m_enemy and
        // captureBehaviour are dereferenced directly; Update likewise reads m_gameTimer.
        m_enemy = FindObjectOfType( typeof( TrackBot ) ) as TrackBot;
        
        AudioManager.instance.AddAudioSource(gameObject, "Cinematics");
        AudioManager.instance.AddAudioSource(gameObject, "Music_in_Game");
        m_audioSourceLow = AudioManager.instance.AddAudioSource(gameObject, "EngineLow");
        m_audioSourceHi = AudioManager.instance.AddAudioSource(gameObject, "EngineHigh");
        AudioManager.instance.AddAudioSource(gameObject, "Skidmark");
        AudioManager.instance.AddAudioSource(gameObject, "TimerWarnning");
        AudioManager.instance.AddAudioSource(gameObject, "PoliceCar");
        AudioManager.instance.AddAudioSource(gameObject, "UI");
        
        AudioManager.instance.AddAudioSource(gameObject, "Sirene");
               
        // The AI channel is added on the enemy's object, so its engine loop plays from there.
        AudioManager.instance.AddAudioSource(m_enemy.gameObject, "AI");
        
        m_gameTimer = FindObjectOfType( typeof(GameTimer) ) as GameTimer;
        
        CaptureBehaviour captureBehaviour = FindObjectOfType ( typeof(CaptureBehaviour) ) as CaptureBehaviour;
                    
        // Speed and skid data come from the CaptureBehaviour's object, not from this one.
        m_rigidbody = captureBehaviour.GetComponent<Rigidbody>();
        m_physicsVehicleSkidmarks = captureBehaviour.GetComponent<PhysicsVehicleSkidmarks>();
    }
    
    void OnDestroy()
    {
        Messenger<AudioPoliceEmergnecy, string>.RemoveListener("Audio", PlayAudio);   
        Messenger.RemoveListener("BeginDriveIntro", OnBeginDriveIntro);
        Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
        Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
        Messenger.RemoveListener("BeginIntro", PlayIntro );
        Messenger.RemoveListener("BeginOutro", PlayOutro);
        Messenger<bool>.RemoveListener("CompleteLevel", OnCompleteLevel);
        Messenger.RemoveListener("Boost", OnBoost);
    }
    
    /// <summary>
    /// The id argument isn't read here, so OnBoost can pass null.
    /// </summary>
    void PlayAudio(AudioPoliceEmergnecy audio, string id)
    {
        switch ( audio )
        {      
            case AudioPoliceEmergnecy.HittingCar:
            {       
                AudioManager.instance.PlayOneShot(gameObject, "PoliceCar", "Sfx_Hitting_a_car");
                break;
            }  

            case AudioPoliceEmergnecy.HittingSidewalk:
            {       
                
                // Skipped whenever isPlaying reports the PoliceCar channel in use, so frequent
                // sidewalk hits don't restart the clip; HittingCar and Boost use PlayOneShot on
                // the same channel with no such check.
                if ( AudioManager.instance.isPlaying(gameObject, "PoliceCar") == false ) { 
                    
                    AudioManager.instance.Play(gameObject, "PoliceCar", "Sfx_Hitting_sidewalk");
                }
                
                                
                break;
            } 

            case AudioPoliceEmergnecy.Boost:
            {       
                AudioManager.instance.PlayOneShot(gameObject, "PoliceCar", "Sfx_stud_boost");
                break;
            }  

            case AudioPoliceEmergnecy.Stud:
            {       
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_stud_collected");
                break;                
            }  
        }
    }
    
    void OnCompleteOutro()
    {
        StopCinematicsAudio();

        AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
    }
    
    void StopCinematicsAudio()
    {
        AudioManager.instance.Stop(gameObject, "Cinematics"); 
    }
    
    void PlayIntro()
    {
        // Only the Cinematics channel is stopped before the intro sequence, unlike PlayOutro,
        // which stops everything.
        AudioManager.instance.Stop(gameObject, "Cinematics");
        AudioManager.instance.Play(gameObject, "Cinematics", "Sfx_Police_chase_intro_sequence_audio");
    }
    
    void PlayOutro()
    {
        AudioManager.instance.StopAll();

        AudioManager.instance.Remove(gameObject, "Sirene" ); 
        AudioManager.instance.Remove(gameObject, "PoliceCar" ); 

        AudioManager.instance.Play(gameObject, "Cinematics", "Sfx_Police_chase_outro_sequence_audio");
    }
    
    void OnBeginDriveIntro()
    {       
        AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
        
        AudioManager.instance.Play(m_enemy.gameObject, "AI", "Sfx_other_vehicle's_engine_loop", 1.0f, true, 1.0f, false, 0.0f, 20.0f);
        
        AudioManager.instance.Play(gameObject, "EngineLow", "Sfx_Police_LoRPM", 0.25f, true);   
        AudioManager.instance.Play(gameObject, "EngineHigh", "Sfx_Police_HiRPM", 0.25f, true, 0.0f);   
        
        AudioManager.instance.Play(gameObject, "Skidmark", "Sfx_SoftSkid_Loop", 1.0f, true);
        
        AudioManager.instance.Play(gameObject, "Sirene", "Sfx_sirene_loop_2", 0.05f, true);
        
        // Seeds both pitches from the current speed so Update's Lerp starts at its target. Speed
        // is divided by 20, so at 5 the low layer gets 0.75 and the high layer gets 0.25; the two
        // always sum to 1.
        m_audioSourceLow.pitch = 1.0f - (m_rigidbody.velocity.magnitude / 20.0f);
        m_audioSourceHi.pitch = (m_rigidbody.velocity.magnitude / 20.0f);
          
        m_update = true;
    }
    
    void OnCompleteLevel (bool success)
    {
        // Stops Update's per-frame pitch, skid and warning work.
        m_update = false;
    
        AudioManager.instance.Remove(gameObject, "PoliceCar" );
        AudioManager.instance.Stop(gameObject, "TimerWarnning");
    }
    
    void Update()
    {
        if ( m_update == true )
        {        
            float normalizedSpeed = m_rigidbody.velocity.magnitude / 20.0f;
            
            // Mathf.Lerp with Time.deltaTime as t moves each pitch a frame-sized fraction toward
            // its target, about 1/60 of the remaining gap per frame at 60 fps, so speed changes
            // are heard gradually.
            m_audioSourceLow.pitch = Mathf.Lerp(m_audioSourceLow.pitch, 1.0f - normalizedSpeed, Time.deltaTime);
            m_audioSourceHi.pitch = Mathf.Lerp(m_audioSourceHi.pitch, normalizedSpeed, Time.deltaTime);
            
            // Skid intensity is scaled by 10, so an Intensity of 0.05 sets volume 0.5.
            AudioManager.instance.Volume(gameObject, "Skidmark", m_physicsVehicleSkidmarks.Intensity * 10.0f);
            
            // The isPlaying check keeps the looping warning from restarting every frame once
            // remaining is below WarningTimer; OnCompleteLevel stops it.
            if ( m_gameTimer.remaining < WarningTimer && AudioManager.instance.isPlaying(gameObject, "TimerWarnning") == false)
            {
                AudioManager.instance.Play(gameObject, "TimerWarnning", "Sfx_timer_warning_loop", 1.0f, true);
            }
        }
    }
    
    /// <summary>
    /// Routes the Boost event through PlayAudio so it uses the same one-shot as
    /// AudioPoliceEmergnecy.Boost.
    /// </summary>
    void OnBoost()
    {
        PlayAudio(AudioPoliceEmergnecy.Boost, null);
    }
}
