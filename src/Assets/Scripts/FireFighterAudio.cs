/*
 * Plays the firefighting minigame's sound. It subscribes to Messenger events and maps each
 * FireAudio request to a clip on a named AudioManager channel. It also drives the intro and outro
 * cinematics and the loops that follow them. Awake adds the channels on this object and registers
 * the listeners, and OnDestroy removes the same listeners. Most effects play on this object, but
 * the burning loop plays on each fire's own object. Intro and outro starts call StopAll before
 * their cinematic, and the completion handlers start music and an ambience loop.
 */
using UnityEngine;
using System;

public class FireFighterAudio : MonoBehaviour
{
    /// <summary>
    /// Request kinds carried in FireAudio.audio; PlayAudio switches on them.
    /// </summary>
    public enum Audio
    {
        FireExtinguished_1,
        FireExtinguished_2,
        FireExtinguished_3,
        FireExtinguishing_1,
        FireExtinguishing_2,
        FireSpawn_1,
        FireSpawn_2,
        HeartWarning,
        FireBurning,
    };

    private void Awake()
    {
        Messenger<FireAudio>.AddListener("Audio", PlayAudio);
        Messenger.AddListener("CompleteIntro", OnCompleteIntro);
        Messenger.AddListener("SkipCinematic", StopCinematicsAudio);
        Messenger.AddListener("CompleteOutro", OnCompleteOutro);
        Messenger.AddListener("BeginIntro", PlayIntro );
        Messenger.AddListener("BeginOutro", PlayOutro);

        // Channels are created up front on this object so that later Play, Stop and isPlaying
        // calls can find them by name; "Burning" is not added here because it lives on each fire's
        // object.
        AudioManager.instance.AddAudioSource(gameObject, "Cinematics");
        AudioManager.instance.AddAudioSource(gameObject, "Music_in_Game");
        AudioManager.instance.AddAudioSource(gameObject, "Environment");
        AudioManager.instance.AddAudioSource(gameObject, "UI");
        AudioManager.instance.AddAudioSource(gameObject, "Warning");
        AudioManager.instance.AddAudioSource(gameObject, "Extinguishing");
        AudioManager.instance.AddAudioSource(gameObject, "Hose");
    }

    /// <summary>
    /// Mirrors each AddListener in Awake with the same event name and handler.
    /// </summary>
    void OnDestroy()
    {
        Messenger<FireAudio>.RemoveListener("Audio", PlayAudio);
        Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
        Messenger.RemoveListener("SkipCinematic", StopCinematicsAudio);
        Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
        Messenger.RemoveListener("BeginIntro", PlayIntro );
        Messenger.RemoveListener("BeginOutro", PlayOutro);
    }
    
    /// <summary>
    /// Handles one request; any enum value without a case here does nothing.
    /// </summary>
    void PlayAudio(FireAudio fireAudio)
    {
        switch ( fireAudio.audio ) 
        {          
            case Audio.FireBurning:
            {        
                // The channel is added on the fire's object, so each fire gets its own burning
                // loop.
                AudioManager.instance.AddAudioSource(fireAudio.gameObject, "Burning");
                
                // The loop is restarted only when this clip isn't already playing on that fire, so
                // repeated FireBurning requests for the same fire leave the loop running.
                if ( AudioManager.instance.isPlaying(fireAudio.gameObject, "Burning", "Sfx_Fire_burning_loop") == false ) { 
                    AudioManager.instance.Stop(fireAudio.gameObject, "Burning"); 
                    AudioManager.instance.Play(fireAudio.gameObject, "Burning", "Sfx_Fire_burning_loop", 0.5f, true, 1.0f, false, 1.0f, 500.0f); 
                }
        
                break;
            }
            
            case Audio.FireExtinguished_1:
            {                
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_Fire_extinguished_1");
                break;
            }
            
            case Audio.FireExtinguished_2:
            {                
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_Fire_extinguished_2");
                break;
            }
            
            case Audio.FireExtinguished_3:
            {                
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_Fire_extinguished_3");
                break;
            }
            
            case Audio.FireExtinguishing_1:
            {                
                // The check takes no clip name, so while either extinguishing clip is playing, a
                // request for the other one is skipped rather than cutting it off.
                if ( AudioManager.instance.isPlaying(gameObject, "Extinguishing") == false ) { 
                    AudioManager.instance.Stop(gameObject, "Extinguishing"); 
                    AudioManager.instance.Play(gameObject, "Extinguishing", "Sfx_fire_extinguishing_1");  
                }
                break;
            }
            
            case Audio.FireExtinguishing_2:
            {                
                if ( AudioManager.instance.isPlaying(gameObject, "Extinguishing") == false ) { 
                    AudioManager.instance.Stop(gameObject, "Extinguishing"); 
                    AudioManager.instance.Play(gameObject, "Extinguishing", "Sfx_fire_extinguishing_2");   
                }
                break;
            }
            
            case Audio.FireSpawn_1:
            {                
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_fire_spawn_1");
                break;
            }
            
            case Audio.FireSpawn_2:
            {                
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_fire_spawn_2");
                break;
            }
            
            case Audio.HeartWarning:
            {   
                // data "Stop" silences the warning channel; any other data, including null, starts
                // the loop only if it isn't already playing.
                if ( fireAudio.data == "Stop") { 
                 
                    AudioManager.instance.Stop(gameObject, "Warning"); 
                
                } else { 
                
                    if ( AudioManager.instance.isPlaying(gameObject, "Warning", "Sfx_heat_warning") == false ) { 
                        
                        AudioManager.instance.Stop(gameObject, "Warning"); 
                        AudioManager.instance.Play(gameObject, "Warning", "Sfx_heat_warning");  
                    }
                }
            
                break;
            }            
        }
    }
    
    void PlayIntro()
    {
        // Everything already playing is stopped first, so the intro cinematic plays alone.
        AudioManager.instance.StopAll();
        AudioManager.instance.Play(gameObject, "Cinematics", "Sfx_Firefighting_intro_montage_mix");
    }
    
    void OnCompleteIntro()
    {
        // After the intro this starts music, ambience loop 1 and the hose loop; the outro
        // counterpart uses ambience loop 2 and no hose.
        AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
        
        AudioManager.instance.Play(gameObject, "Environment", "Sfx_Background_sounds_loop_1", 0.5f, true);
        AudioManager.instance.Play(gameObject, "Hose", "Sfx_Water_hose_loop", 0.4f, true);
    }
    
    void PlayOutro()
    {
        AudioManager.instance.StopAll();
        AudioManager.instance.Play(gameObject, "Cinematics", "Sfx_Firefighting_outro_montage_mix");
    }
    
    void OnCompleteOutro()
    {
        // Stops the outro cinematic before the loops start; OnCompleteIntro makes no such call.
        StopCinematicsAudio();
        
        AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_in_game_loop", 0.4f, true);
        
        AudioManager.instance.Play(gameObject, "Environment", "Sfx_Background_sounds_loop_2", 0.5f, true);
    }
    
    /// <summary>
    /// Shared by SkipCinematic and OnCompleteOutro; it touches only the Cinematics channel and
    /// leaves the other loops running.
    /// </summary>
    void StopCinematicsAudio()
    {
        AudioManager.instance.Stop(gameObject, "Cinematics"); 
    }
    
    void Update()
    {
    
    }
}
