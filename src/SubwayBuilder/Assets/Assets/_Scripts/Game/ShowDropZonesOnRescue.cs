/*
 * Enables every zone renderer and activates every icon object on an OnCompleteRescue message, and
 * turns them all off again on OnCompleteSave.
 */
using UnityEngine;

public class ShowDropZonesOnRescue : MonoBehaviour 
{
    public GameObject[] icon;
    public Renderer[] zones;

    void OnCompleteRescue( Rescuable target )
    {
        foreach (Renderer i in zones)
        {
            i.enabled = true;
        }
        foreach (GameObject i in icon)
        {
            i.SetActive(true);
        }
    }
    void OnCompleteSave()
    {
        foreach (Renderer i in zones)
        {
            i.enabled = false;
        }
        foreach (GameObject i in icon)
        {
            i.SetActive(false);
        }
    }
}
