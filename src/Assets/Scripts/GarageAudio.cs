/*
 * Plays garage sounds on request. OnPlay receives the "GarageAudio" Messenger event with an Audio
 * value and a data string. It routes the request either to the UI channel for the vehicle rotation
 * sound or to the music channel for the showroom loop.
 */
using UnityEngine;

public class GarageAudio : MonoBehaviour
{
    public enum Audio
    {
        Rotation,
        Music
    };

    private void Awake()
    {
        Messenger<GarageAudio.Audio, string>.AddListener("GarageAudio", OnPlay );
        
        AudioManager.instance.AddAudioSource(gameObject, "Music_in_Game");
        AudioManager.instance.AddAudioSource(gameObject, "UI");
    }

    void OnDestroy()
    {
        Messenger<GarageAudio.Audio, string>.RemoveListener("GarageAudio", OnPlay );
    }
    
    void OnPlay(GarageAudio.Audio audio, string data)
    {
        switch ( audio ) 
        {   
            case Audio.Rotation:
            {                
                // "Stop" halts the whole UI channel; any other data plays the rotation clip
                // without an isPlaying check first.
                if ( data == "Stop") { 
                 
                    AudioManager.instance.Stop(gameObject, "UI"); 
                
                } else { 
                    
                    AudioManager.instance.Play(gameObject, "UI", "Sfx_vehicle_rotation");
                }
                break;
            }
            
            case Audio.Music:
            {                
                AudioManager.instance.Play(gameObject, "Music_in_Game", "Sfx_Music_showroom_loop", 0.4f, true);
                break;
            }    
        }
    }
}
