/*
 * Clears "_GrabpassAlpha" on the child renderer's material at start, and again after a skipped
 * cinematic once all faders have reported. count starts at the number of AnimationCameraFader
 * components on this object, and each "AnimationFader" message lowers it by one.
 */
using UnityEngine;
using System.Collections;

public class AnimCameraFaderInit : MonoBehaviour
{
    MeshRenderer m_meshRenderer;
    int count;

    void Awake()
    {
        Messenger.AddListener ("SkipCinematic", OnSkipCinematic);
        Messenger.AddListener("AnimationFader", FaderCounter);
        m_meshRenderer = gameObject.GetComponentInChildren<MeshRenderer>();
        AnimationCameraFader[] fader = gameObject.GetComponents<AnimationCameraFader>();
        count = fader.Length;
    }

    void Start()
    {
        m_meshRenderer.material.SetFloat("_GrabpassAlpha", 0.0F);
    }

    void OnSkipCinematic ()
    {
        StartCoroutine("Reset");
    }

    void FaderCounter ()
    {
        count--;
        Debug.Log(count);
    }

    IEnumerator Reset ()
    {
        // Checks once per frame; count at zero or below ends the wait.
        while(count > 0 )
        {
            yield return 0;
        }

        m_meshRenderer.material.SetFloat("_GrabpassAlpha", 0.0F);
    }

    void OnDestroy ()
    {
        // Removing both listeners stops Messenger from calling into this object after it is
        // destroyed.
        Messenger.RemoveListener ("SkipCinematic",  OnSkipCinematic);
        Messenger.RemoveListener("AnimationFader", FaderCounter);
    }
}
