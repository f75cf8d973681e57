/*
 * Keeps every sound source in a registry keyed first by owning object and then by name, and finds
 * clips by lower-cased name in a table copied from the inspector array in Awake. Callers create a
 * source with AddAudioSource and then refer to it by object and name. The play, stop, pause and
 * volume calls return false or do nothing for a pair that was never added, and a null object
 * stands for the manager's own. Play calls record the requested volume so muting can zero the
 * sources and unmuting can put those volumes back. While IsPause is set, new playback does not
 * start.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class AudioManager : SingletonBehaviour<AudioManager>
{

    public AudioClip[] clip;
    /// <summary>
    /// Carries the source and the delay into the PlayDelay coroutine.
    /// </summary>
    public struct AudioData{

        public AudioSource source;
        public float delay;
    }
    private Dictionary<string,AudioClip> m_audioClip = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Registry of sources: the outer key is the owning object, the inner key is the name the
    /// caller chose for the source.
    /// </summary>
    private Dictionary<GameObject, Dictionary<string, AudioSource>> m_audio =
                new Dictionary<GameObject, Dictionary<string, AudioSource>>();

    private AudioListener listener;
    /// <summary>
    /// Last volume requested for each object and name, kept even while muted so Mute(false) can
    /// restore it.
    /// </summary>
    private Dictionary<GameObject, Dictionary<string, float>> m_volumeData = new Dictionary<GameObject, Dictionary<string, float>>();
    /// <summary>
    /// While true, Play, PlayWithDelay and PlayOneShot configure sources but do not start them.
    /// </summary>
    public bool IsPause { get; set; }
    protected override void Awake()
    {
        base.Awake();
        if (clip != null)
        {
            for (int i = 0; i < clip.Length; ++i)
            {
                // Names are lower-cased so lookups ignore case. Null entries are skipped, and for
                // duplicate names the earliest array entry wins.
                if (clip[i] != null && !m_audioClip.ContainsKey(clip[i].name.ToLower()))
                {
                    m_audioClip.Add(clip[i].name.ToLower(), clip[i]);
                }
            }
        }
        // The clips now live only in m_audioClip, so this array is cleared after copying.
        clip = null;
        // Applies the stored mute setting without writing it back to the user.
        Mute(SingletonBehaviour<User>.instance.mute, false);
    }

    public AudioClip GetAudioClip(string clipName)
    {
        // For example, "Sfx_Stud_Collected" and "sfx_stud_collected" find the same clip. A miss
        // logs a warning and returns null, which makes the play methods return false.
        clipName = clipName.ToLower();
        if (m_audioClip.ContainsKey(clipName))
        {
            return m_audioClip[clipName];
        }
        Debug.LogWarning("Didn't found a AudioClip named: " + clipName);
        return null;
    }

    /// <summary>
    /// A null target means the manager's own object. Asking again for an existing object and name
    /// returns the same component; each new name attaches one more AudioSource to target.
    /// </summary>
    public AudioSource AddAudioSource(GameObject target, string name)
    {
        if (target == null)
        {
            target = gameObject;
        }

        if (m_audio.ContainsKey(target))
        {
            if (m_audio[target].ContainsKey(name))
            {
                return m_audio[target][name];
            }
        }
        else
        {
            m_audio.Add(target, new Dictionary<string, AudioSource>());
        }
        AudioSource audio = target.AddComponent<AudioSource>();
        m_audio[target].Add(name, audio);
        return audio;
    }

    /// <summary>
    /// Returns false without changing anything when the pair is not registered or the clip is
    /// unknown. Otherwise it reconfigures the source completely and returns true, even when paused
    /// and not started.
    /// </summary>
    public bool Play(GameObject target, string name, string clipName, float volume = 1,
                     bool loop = false, float pitch = 1, bool playOnAwake = false,
                     float minDistance = 1, float maxDistance = 500, int priority = 128, 
                     AudioRolloffMode rolloffMode = AudioRolloffMode.Linear, bool ignoreListenerPause = false)
    {
        if (target == null)
        {
            target = gameObject;
        }
        if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
        {
            AudioClip clip = GetAudioClip(clipName);
            if (clip == null)
            {
                return false;
            }

            AudioSource source = m_audio[target][name];
            source.clip = clip;
            source.playOnAwake = playOnAwake;
            source.rolloffMode = rolloffMode;

            // The clamped volume is recorded before mute is checked. For example, 1.4 is stored
            // and applied as 1, while a muted source gets 0 and goes back to 1 on unmute.
            SetVolume(target, name, Mathf.Clamp01(volume));
            if (!User.instance.mute)
            {
                source.volume = Mathf.Clamp01(volume);                
            }
            else
            {
                source.volume = 0;
            }
            source.loop = loop;
            // Pitch is limited to -3..3 and priority to 0..256.
            source.pitch = Mathf.Clamp(pitch, -3, 3);
            source.minDistance = minDistance;
            source.maxDistance = maxDistance;
            source.priority = Mathf.Clamp(priority, 0, 256);
            source.ignoreListenerPause = ignoreListenerPause;
            // A source configured during a pause stays stopped at time 0, so a later Resume does
            // not start it.
            if (!IsPause)
            { 
                source.Play();
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Same setup as Play, except that playOnAwake is forced false and starting is handed to
    /// PlayDelay.
    /// </summary>
    public bool PlayWithDelay(GameObject target, string name, string clipName, float delay,float volume = 1,
                     bool loop = false, float pitch = 1,
                     float minDistance = 1, float maxDistance = 500, int priority = 128, 
                     AudioRolloffMode rolloffMode = AudioRolloffMode.Linear, bool ignoreListenerPause = false)
    {
        if (target == null)
        {
            target = gameObject;
        }
        if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
        {
            AudioClip clip = GetAudioClip(clipName);
            if (clip == null)
            {
                return false;
            }

            AudioSource source = m_audio[target][name];
            source.clip = clip;
            source.playOnAwake = false;
            source.rolloffMode = rolloffMode;

            SetVolume(target, name, Mathf.Clamp01(volume));
            if (!User.instance.mute)
            {
                source.volume = Mathf.Clamp01(volume);                
            }
            else
            {
                source.volume = 0;
            }
            source.loop = loop;
            source.pitch = Mathf.Clamp(pitch, -3, 3);
            source.minDistance = minDistance;
            source.maxDistance = maxDistance;
            source.priority = Mathf.Clamp(priority, 0, 256);
            source.ignoreListenerPause = ignoreListenerPause;
            AudioData data =new AudioData();
            data.source = m_audio[target][name];
            data.delay = delay;
            StartCoroutine(PlayDelay(data));
            return true;
        }
        return false;
    }
    private IEnumerator PlayDelay(AudioData data)
    {yield return new WaitForSeconds(data.delay);
        if (!IsPause)
        { 
            data.source.Play();
        }
    }


    /// <summary>
    /// Leaves source.clip unchanged, so the clip-aware isPlaying does not see one-shots. Several
    /// shots can overlap on one source, each scaled by volumeScale.
    /// </summary>
    public bool PlayOneShot(GameObject target, string name, string clipName, float volume = 1, float volumeScale = 1,
                     float pitch = 1,
                     float minDistance = 1, float maxDistance = 500, int priority = 128, 
                     AudioRolloffMode rolloffMode = AudioRolloffMode.Linear, bool ignoreListenerPause = false)
    {
        if (target == null)
        {
            target = gameObject;
        }
        if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
        {
            AudioClip clip = GetAudioClip(clipName);
            if (clip == null)
            {
                return false;
            }
            AudioSource source = m_audio[target][name];
            source.rolloffMode = rolloffMode;

            SetVolume(target, name, Mathf.Clamp01(volume));
            if (!User.instance.mute)
            {
                // While paused, the requested volume is only recorded and the source keeps its
                // current volume.
                if (!IsPause)
                {
                    source.volume = Mathf.Clamp01(volume);  
                }                
            }
            else
            {
                source.volume = 0;
            }
            source.pitch = Mathf.Clamp(pitch, -3, 3);
            source.minDistance = minDistance;
            source.maxDistance = maxDistance;
            source.priority = Mathf.Clamp(priority, 0, 256);
            source.ignoreListenerPause = ignoreListenerPause;
            if (!IsPause)
            {
                source.PlayOneShot(clip, volumeScale);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Inserts or overwrites the stored volume, creating the per-object table on first use.
    /// </summary>
    private void SetVolume(GameObject target, string name, float volume)
    {
        if (m_volumeData.ContainsKey(target))
        {
            if (m_volumeData[target].ContainsKey(name))
            {
                m_volumeData[target][name] = volume;
            }
            else
            {
                m_volumeData[target].Add(name, volume);
            }
        }
        else
        {
            m_volumeData.Add(target, new Dictionary<string, float>());
            m_volumeData[target].Add(name, volume);
        }
    }

    public bool isPlaying(GameObject target, string name)
    {
        if (target == null)
        {
            target = gameObject;
        }
        if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
        {
            return m_audio[target][name].isPlaying;
        }
        return false;
    }
    /// <summary>
    /// True only when the named source holds a clip whose lower-cased name matches and it is
    /// playing. A different clip, a null clip or an unregistered pair gives false.
    /// </summary>
    public bool isPlaying(GameObject target, string name, string clipName)
    {
        clipName = clipName.ToLower();
        if (target == null)
        {
            target = gameObject;
        }
        if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
        {
            AudioSource source = m_audio[target][name];
            if (source.clip != null && source.clip.name.ToLower()==clipName)
            {
                return source.isPlaying;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the play state after stopping, so true means the source is still playing. False also
    /// covers an unregistered pair.
    /// </summary>
    public bool Stop(GameObject target, string name)
    {
        if (target == null)
        {
            target = gameObject;
        }
        if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
        {
            m_audio[target][name].Stop();
            return m_audio[target][name].isPlaying;
        }
        return false;
    }
    /// <summary>
    /// Returns true whenever the object has a registry entry, even one whose sources were all
    /// removed.
    /// </summary>
    public bool Stop(GameObject target)
    {
        if (target == null)
        {
            target = gameObject;
        }
        if (m_audio.ContainsKey(target))
        {
            foreach (KeyValuePair<string, AudioSource> data in m_audio[target])
            {
                if (null != data.Value)
                {
                    data.Value.Stop();
                }

            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Stops every registered source without changing IsPause.
    /// </summary>
    public void StopAll()
    {
        foreach (KeyValuePair<GameObject, Dictionary<string, AudioSource>> audio in m_audio)
        {
            if (audio.Value != null)
            {
                foreach (KeyValuePair<string, AudioSource> data in audio.Value)
                {
                    if (null != data.Value)
                    {
                        data.Value.Stop();
                    }

                }
            }
        }
    }
    public void Pause()
    {
        // The flag is set first so play calls made after this point configure sources but do not
        // start them.
        IsPause = true;
        foreach (KeyValuePair<GameObject, Dictionary<string, AudioSource>> audio in m_audio)
        {
           if (audio.Value != null)
           {
               foreach (KeyValuePair<string, AudioSource> data in audio.Value)
               {
                   if (null != data.Value)
                   {
                       data.Value.Pause();
                   }
                   
               }

           }
        }
    }
    public void Pause(GameObject target, string name)
    {
        if (target == null)
        {
            target = gameObject;
        }
        if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
        {
            m_audio[target][name].Pause();
        }
    }
    public void Resume()
    {
        IsPause = false;
       foreach (KeyValuePair<GameObject, Dictionary<string, AudioSource>> audio in m_audio)
        {
            if (audio.Value != null)
            {
                foreach (KeyValuePair<string, AudioSource> data in audio.Value)
                {
                    if (null != data.Value)
                    {
                        // Only sources that were playing or have a nonzero position are started
                        // again. A stopped source, whose time is back at 0, stays silent.
                        if (data.Value.isPlaying || data.Value.time != 0)
                        {
                            data.Value.Play();
                        }
                    }  
                }
            }
        }
       
    }
    public void Volume(GameObject target, string name, float volume)
    {
        if (target == null)
        {
            target = gameObject;
        }
        // Ignored while muted, and never written to m_volumeData. So Mute(false) restores the
        // volume from the last Play or PlayOneShot, not this one; for example, a storm volume set
        // to 0.3 here returns to 1 on unmute.
        if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name) && !User.instance.mute)
        {
                m_audio[target][name].volume = volume;
        }
    }
    public void Resume(GameObject target, string name)
    {
        if (target == null)
        {
            target = gameObject;
        }
        if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
        {
            // Same rule as Resume(), applied to one source.
            if (m_audio[target][name].isPlaying || m_audio[target][name].time != 0)
            {
           m_audio[target][name].Play();
            }
        }
    }

    /// <summary>
    /// Drops only the registry entry. The AudioSource component stays on the object and keeps
    /// playing whatever it plays. Calls by this name then return false or do nothing, and StopAll,
    /// Pause, Resume and Mute no longer reach it. Adding the name again attaches a new component.
    /// </summary>
    public void Remove(GameObject target, string name)
    {
        if (target == null)
        {
            target = gameObject;
        }
        if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
        {
            m_audio[target].Remove(name);
        }
    }

    /// <summary>
    /// Returns null for an unregistered object or name.
    /// </summary>
    public AudioSource GetAudioSource(GameObject target, string name)
    {
        if (target == null)
        {
            target = gameObject;
        }
        if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
        {
            return m_audio[target][name];
        }
        return null;
    }

    /// <summary>
    /// save decides whether the choice is written to the user setting. Muting sets every registered
    /// volume to 0. Unmuting restores each source's stored volume, and a source with none stored
    /// keeps its current volume.
    /// </summary>
    public void Mute(bool e,bool save=true)
    {
        if (save)
        {
            User.instance.mute = e;
        }
        if (e)
        {
            foreach (KeyValuePair<GameObject, Dictionary<string, AudioSource>> audio in m_audio)
            {
                if (audio.Value != null)
                {
                    foreach (KeyValuePair<string, AudioSource> data in audio.Value)
                    {
                        if (null != data.Value)
                        {
                            data.Value.volume = 0;
                        }
                    }

                }
            }
        }
        else
        {
            foreach (KeyValuePair<GameObject, Dictionary<string, AudioSource>> audio in m_audio)
            {
                if (audio.Value != null)
                {
                    foreach (KeyValuePair<string, AudioSource> data in audio.Value)
                    {
                        if (null != data.Value)
                        {
                            if (m_volumeData.ContainsKey(audio.Key))
                            {
                                if (m_volumeData[audio.Key].ContainsKey(data.Key))
                                {
                                    m_audio[audio.Key][data.Key].volume = m_volumeData[audio.Key][data.Key];
                                }
                            }
                        }
                    }

                }
            }
        }
    }
    

    /// <summary>
    /// Reports the user setting, not the current volume of any source.
    /// </summary>
    public bool IsMute()
    {
        return User.instance.mute;
    }
}
