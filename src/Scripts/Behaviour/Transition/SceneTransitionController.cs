/*
 * Starts loading by activating either the normal or the reverse transition object and destroying
 * the other one.
 */
using UnityEngine;

public class SceneTransitionController : MonoBehaviour
{
    public GameObject normalTransition;
    public GameObject reverseTransition;

    public void StartLoading(bool reverse)
    {
        if (!reverse)
        {
            if(normalTransition)
                normalTransition.SetActive(true);
            if (reverseTransition)
                Destroy(reverseTransition);
        }
        else
        {
            if (reverseTransition)
                reverseTransition.SetActive(true);
            if (normalTransition)
                Destroy(normalTransition);
        }
    }
}
