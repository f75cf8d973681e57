/*
 * Turns game-wide messages into the arctic level's sound. Awake subscribes the handlers, creates
 * the named sources on this object through AudioManager, and finds the player's Rigidbody and the
 * SnowStorm. OnDestroy removes the same listeners. Finishing the intro starts the music, engine
 * and storm loops and sets m_update. From then on, Update moves the engine pitch toward speed, or
 * toward 1.5 while a jump flag is set, follows storm Progress with the storm volume, and switches
 * the alarm on and off. Completing the level clears m_update and drops the SkiDoo source, and the
 * outro stops the other registered sources before playing its mix.
 */
using UnityEngine;

public class ArcticAudio : MonoBehaviour
{
    /// <summary>
    /// Kept so Update can set its pitch directly. The Engine and EngineCave loops both play on this
    /// one source, so the pitch applies to whichever loop is current.
    /// </summary>
    private AudioSource m_audioSourceEngine = null;
    private SnowStorm m_snowStorm = null;
    /// <summary>
    /// Set by OnCompleteIntro and cleared by OnCompleteLevel. Update does nothing while it is
    /// false, so pitch and storm volume are driven only during play.
    /// </summary>
    private bool m_update = false;
    private Rigidbody m_rigidbody = null;
    /// <summary>
    /// If either flag is true, Update raises the engine pitch toward 1.5 instead of following
    /// speed.
    /// </summary>
    private bool m_jump = false;
    private bool m_rampJump = false;
    /// <summary>
    /// Sounds a sender can request through the "Audio" message; PlayAudio maps each one to a source
    /// and a clip.
    /// </summary>
    public enum AudioArctic
    {
        Engine,
        EngineCave,
        Boost,
        Jump,
        HitSnow,
        HitIce,
        Landing,
        Warning,
        Stud
    }

    private void Awake()
    {
        Messenger<AudioArctic, string>.AddListener("Audio", PlayAudio);
        Messenger.AddListener("CompleteIntro", OnCompleteIntro);
        Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
        Messenger.AddListener("CompleteOutro", OnCompleteOutro);
        Messenger.AddListener("BeginIntro", PlayIntro);
        Messenger.AddListener("BeginOutro", PlayOutro);
        Messenger<bool>.AddListener("CompleteLevel", OnCompleteLevel);
        Messenger<bool>.AddListener("RampJump", OnRampJump);
        Messenger<bool>.AddListener("Jump", OnJump);
        Messenger.AddListener("Boost", OnBoost);

        // The sources are created up front because AudioManager plays only on object and name
        // pairs registered through AddAudioSource.
        AudioManager.instance.AddAudioSource(gameObject, "Cinematics");
        m_audioSourceEngine = AudioManager.instance.AddAudioSource(gameObject, "Engine");
        AudioManager.instance.AddAudioSource(gameObject, "SnowStorm");
        AudioManager.instance.AddAudioSource(gameObject, "Warning");
        AudioManager.instance.AddAudioSource(gameObject, "Music_in_Game");
        AudioManager.instance.AddAudioSource(gameObject, "SkiDoo");
        AudioManager.instance.AddAudioSource(gameObject, "UI");

        // Once m_update is set, Update reads this rigidbody's speed and the storm's Progress every
        // frame.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        m_rigidbody = player.GetComponent<Rigidbody>();
        m_snowStorm = FindObjectOfType(typeof(SnowStorm)) as SnowStorm;
    }
    void OnDestroy()
    {
        Messenger<AudioArctic, string>.RemoveListener("Audio", PlayAudio);
        Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
        Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
        Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
        Messenger.RemoveListener("BeginIntro", PlayIntro);
        Messenger.RemoveListener("BeginOutro", PlayOutro);
        Messenger<bool>.RemoveListener("CompleteLevel", OnCompleteLevel);
        Messenger<bool>.RemoveListener("RampJump", OnRampJump);
        Messenger<bool>.RemoveListener("Jump", OnJump);
        Messenger.RemoveListener("Boost", OnBoost);
    }
    /// <summary>
    /// extraData is read only for Warning. There "Stop" silences the loop, and any other value,
    /// null included, starts it.
    /// </summary>
    private void PlayAudio(AudioArctic audio, string extraData)
    {
        switch (audio)
        {
            case AudioArctic.Engine:
                // The clip-aware check leaves a running loop untouched when it is requested again.
                // Asking for the other engine clip reassigns the Engine source and restarts it
                // with the new loop.
                if (!AudioManager.instance.isPlaying(gameObject, "Engine", "Sfx_engine_ski_doo_loop_1"))
                {
                    AudioManager.instance.Play(gameObject, "Engine", "Sfx_engine_ski_doo_loop_1", 0.4f, true, 1, false);
                }
                break;
            case AudioArctic.EngineCave:
                if (!AudioManager.instance.isPlaying(gameObject, "Engine", "Sfx_engine_ski_doo_cave_loop_3"))
                {
                    AudioManager.instance.Play(gameObject, "Engine", "Sfx_engine_ski_doo_cave_loop_3", 0.4f, true, 1, false);
                }
                break;
            case AudioArctic.Boost:
                AudioManager.instance.PlayOneShot(gameObject, "SkiDoo", "Sfx_engine_boost", 0.5f, 1, 1, 1, 500, 128, AudioRolloffMode.Linear);
                break;
            case AudioArctic.HitIce:
                AudioManager.instance.PlayOneShot(gameObject, "SkiDoo", "Sfx_Hitting_an_ice_obstacle");
                break;
            case AudioArctic.HitSnow:
                AudioManager.instance.PlayOneShot(gameObject, "SkiDoo", "Sfx_hitting_a_snow_obstacle");
                break;
            case AudioArctic.Stud:
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_stud_collected");
                break;
                case AudioArctic.Jump:
                AudioManager.instance.PlayOneShot(gameObject, "SkiDoo", "Sfx_engine_jump");
                break;
            case AudioArctic.Landing:
                AudioManager.instance.PlayOneShot(gameObject, "SkiDoo", "Sfx_ski_doo_landing");
                break;
            case AudioArctic.Warning:
                // Update calls this every frame, so the isPlaying check keeps the alarm loop from
                // restarting each frame.
                if (extraData == "Stop")
                {
                    AudioManager.instance.Stop(gameObject, "Warning");
                }
                else if (!AudioManager.instance.isPlaying(gameObject, "Warning"))
                {
                    AudioManager.instance.Play(gameObject, "Warning", "Sfx_alarm_warning_loop_1", 0.6f, true);
                }
                break;
        }
    }

    private void OnCompleteOutro()
    {
        StopCinematicsAudio();
        AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_Artic_ski_doo_action_loop", 0.4f, true, 1, false);
    }
    private void StopCinematicsAudio()
    {
        AudioManager.instance.Stop(gameObject, "Cinematics");
    }
    private void PlayIntro()
    {
        AudioManager.instance.Stop(gameObject, "Cinematics");
        AudioManager.instance.Play(gameObject, "Cinematics", "Sfx_Arctic_intro_video_audio_mix");
    }
    private void PlayOutro()
    {
        // SkiDoo is dropped from the registry first, so StopAll does not reach that source. Every
        // other registered source is stopped before the outro mix starts on Cinematics.
        AudioManager.instance.Remove(gameObject, "SkiDoo");
        AudioManager.instance.StopAll();
        AudioManager.instance.Play(gameObject, "Cinematics", "Sfx_Arctic_outro_video_audio_mix");
    }

    /// <summary>
    /// Clearing m_update freezes pitch and storm volume. Removing SkiDoo makes later Jump, Landing,
    /// Boost and hit requests return without sound.
    /// </summary>
    private void OnCompleteLevel(bool success)
    {
        m_update = false;
        AudioManager.instance.Remove(gameObject, "SkiDoo");
    }

    private void OnCompleteIntro()
    {
        AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_Artic_ski_doo_action_loop", 0.4f, true, 1, false);
        AudioManager.instance.Play(gameObject, "Engine", "Sfx_engine_ski_doo_loop_1", 0.45f, true, 1, false);
        AudioManager.instance.Play(gameObject, "EngineHigh", "Sfx_Player's_vehicle_engine", 0.45f, true, 0, false);
        AudioManager.instance.Play(gameObject, "SnowStorm", "Sfx_storm_loop", 1, true, 1, false);
        // Sets the starting pitch straight from speed so the first Update lerps from a nearby
        // value; for example, 6 m/s gives 0.4.
        m_audioSourceEngine.pitch = m_rigidbody.velocity.magnitude / 15.0f;
        m_update = true;
    }

    void Update()
    {
        if (m_update)
        {
            if (m_jump || m_rampJump)
            {
                // Mathf.Lerp clamps t to 1. At 60 fps t is about 0.17, closing roughly a sixth of
                // the gap to 1.5 each frame.
                m_audioSourceEngine.pitch = Mathf.Lerp(m_audioSourceEngine.pitch, 1.5f, Time.deltaTime * 10);
            }
            else
            {
                // Speed is scaled so 15 m/s maps to pitch 1, and Clamp01 caps it: 9 m/s gives 0.6
                // and 30 m/s gives 1. With t equal to deltaTime (about 0.017 at 60 fps), the
                // return after a jump is gradual.
                float pitch = (m_rigidbody.velocity.magnitude / 15.0f);
                m_audioSourceEngine.pitch = Mathf.Lerp(m_audioSourceEngine.pitch, Mathf.Clamp01(pitch), Time.deltaTime);
            }
            // Storm Progress is used directly as the loop's volume. AudioManager.Volume ignores
            // this while muted.
            AudioManager.instance.Volume(gameObject, "SnowStorm", m_snowStorm.Progress);

            // Above 0.70 progress the warning loop runs. At or below it, the Stop branch runs
            // every frame.
            if (m_snowStorm.Progress > 0.70f)
            {
                PlayAudio(AudioArctic.Warning, null);
            }
            else
            {
                PlayAudio(AudioArctic.Warning, "Stop");
            }
        }
    }
    /// <summary>
    /// true marks a ramp take-off and plays the jump sound. false plays the landing sound and lets
    /// pitch follow speed again unless m_jump is still set.
    /// </summary>
    private void OnRampJump(bool b)
    {
        m_rampJump = b;
        if (b == true)
        {
            PlayAudio(AudioArctic.Jump, null);
        }
        else
        {
            PlayAudio(AudioArctic.Landing, null);
        }
    }
    private void OnJump(bool b)
    {
        m_jump = b;
    }
    void OnBoost()
    {
        PlayAudio(AudioArctic.Boost, null);
    }
}
