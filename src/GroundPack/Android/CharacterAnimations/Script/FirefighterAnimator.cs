/*
 * Holds a firefighter's Animator off for delay seconds. It then picks the hose animation or a
 * looping crowd animation, depending on whether a HoseSimple exists among its children.
 */
using UnityEngine;
using System.Collections;

public class FirefighterAnimator : MonoBehaviour
{
    public enum FirefighterAnimationType
    {
        Leader,
        Blocking,
        MoralSupport
    }

    public float delay;
    public FirefighterAnimationType type;

    HoseSimple m_hose;
    Animator m_animator;

    IEnumerator Start()
    {
        m_animator = GetComponent<Animator>();
        m_hose = GetComponentInChildren<HoseSimple>();
        m_animator.enabled = false;

        yield return new WaitForSeconds(delay);

        m_animator.enabled = true;

        if (null == m_hose)
        {
            m_animator.SetBool("Hose", false);
            m_animator.SetBool("Loop", true);
            m_animator.SetFloat("Type", (int)type);
        }
        else
        {
            // With a hose, "Type" is never set.
            m_animator.SetBool("Hose", true);
            m_animator.SetBool("Loop", false);
        }
    }

    void Update()
    {
        // Start runs up to its first yield before the first Update, so m_animator is already
        // assigned here.
        m_animator.SetFloat("Pressure", 1.0f);
    }
}
