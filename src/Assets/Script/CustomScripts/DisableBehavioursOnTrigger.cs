/*
 * Keeps a set of Behaviours enabled only while a collider tagged triggerTag is inside this
 * object's trigger. Start waits one frame before switching them off, and skips that if a matching
 * collider entered during that frame, so an object already overlapping at load keeps them on.
 */
using UnityEngine;
using System.Collections;

public class DisableBehavioursOnTrigger : MonoBehaviour
{
    public Behaviour[] behaviours;
    public string triggerTag;

    bool m_enabled;

    IEnumerator Start()
    {
        yield return 0;

        if (!m_enabled)
        {
            for (int i = 0; i < behaviours.Length; i++)
            {
                behaviours[i].enabled = false;
            }
        }
    }

	void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(triggerTag))
        {
            for (int i = 0; i < behaviours.Length; i++)
            {
                behaviours[i].enabled = true;
            }            
            m_enabled = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(triggerTag))
        {
            for (int i = 0; i < behaviours.Length; i++)
            {
                behaviours[i].enabled = false;
            }
            m_enabled = false;
        }
    }
}
