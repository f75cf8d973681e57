/*
 * Spawns the particle prefab, if set, unrotated at the given point, then broadcasts the
 * HittingSidewalk sound on "Audio" without requiring a listener.
 */
using UnityEngine;
using System;

public class CrashParticles : MonoBehaviour 
{
    public GameObject particle;

    public void OnCreateParticles( Vector3 position )
    {
        if(particle)
        {
            GameObject.Instantiate(particle, position, Quaternion.identity);
        }
        Messenger<AudioPoliceEmergnecy, String>.Broadcast("Audio", AudioPoliceEmergnecy.HittingSidewalk, null, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
