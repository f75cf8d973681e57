/*
 * Each frame shows the RescueCounter's counts as "rescued/required" on this object's UILabel,
 * finding a counter in the scene if none is assigned.
 */
using UnityEngine;

public class UIRescueCounter : MonoBehaviour 
{
    private UILabel label;
    public RescueCounter rescueCounter;

    void Awake()
    {
        label = GetComponent<UILabel>();
        if(null == rescueCounter)
        {
            rescueCounter = FindObjectOfType(typeof(RescueCounter)) as RescueCounter;
        }
    }
    void Update()
    {
        if(rescueCounter)
        {
            label.text = rescueCounter.rescued + "/" + rescueCounter.required;
        }
    }
}
