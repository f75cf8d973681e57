/*
 * Attaches one named source to its own object at Awake and starts the configured clip through
 * AudioManager with the inspector settings.
 */
using UnityEngine;

public class AudioLoop : MonoBehaviour
{
    public string sourceName = null;
    public string clipName = null;
    public bool playOnAwake = false;
    public float volume = 1;
    public bool loop = true;
    public float pitch = 1;
    public int minDistance = 1;
    public int maxDistance = 500;
    public int priority = 128;
    public AudioRolloffMode rolloffMode = AudioRolloffMode.Linear;
    public bool ignoreListenerPause = false;

    void Awake()
    {
        AudioManager.instance.AddAudioSource(gameObject, sourceName);
        // Play starts the clip immediately unless AudioManager is paused; playOnAwake only sets
        // the source property.
        AudioManager.instance.Play(gameObject, sourceName, clipName, volume, loop, pitch, 
                                   playOnAwake, minDistance, maxDistance, priority, rolloffMode, ignoreListenerPause);
    }
}
