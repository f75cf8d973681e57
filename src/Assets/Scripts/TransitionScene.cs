/*
 * Adds a CameraFader to the main camera in Start and makes the same fade call ArcticTransition
 * uses on arrival. Fader makes the opposite call and creates the fader itself if Start has not yet
 * done so.
 */
using UnityEngine;
using System.Collections;

public class TransitionScene : MonoBehaviour {

    private CameraFader m_fader = null;

    private IEnumerator Start()
    {
        if (m_fader == null)
        {
            m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
        }
        if (m_fader)
        {
            m_fader.fade = 1.0f;
            m_fader.FadeOverDuration(0.0f, 1.0f, true);
        }

        yield return new WaitForSeconds(1.0f);
    }

    public void Fader()
    {
        if (m_fader == null)
        {
            m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
        }
        if (m_fader)
        {
            m_fader.fade = 0.0f;
            // Sets fade to 0 before asking the fader to go to 1.0 over 1 second.
            m_fader.FadeOverDuration(1.0f, 1.0f, false);
        }
    }
}
