/*
 * Starts a crowd member's Animator after delay seconds and picks its animation through the "Type"
 * float.
 */
using UnityEngine;
using System.Collections;

public class CitizenAnimator : MonoBehaviour
{
    public enum CrowdAnimationType
    {
        Type1,
        Type2,
        Type3,
        Type4,
        Type5,
        Type6,
        MoralSupport
    }

    public float delay;
    public CrowdAnimationType type;
    
    IEnumerator Start()
    {
        Animator animator = gameObject.GetComponent<Animator>();
        animator.enabled = false;

        yield return new WaitForSeconds(delay);

        animator.enabled = true;
        // The enum index becomes a float, so Type1 sends 0 and MoralSupport sends 6.
        animator.SetFloat("Type", (int)type);
    }
}
