/*
 * Shows the player's current lap over the race's total, such as "2/3", on the attached label. If
 * no LapsRunnerDetails is assigned, it takes one from the first Player-tagged object that has it.
 */
using UnityEngine;

[RequireComponent (typeof(UILabel))]
public class UILaps : MonoBehaviour {

    public LapsRunnerDetails lap;
    private RacerGameController controller;
    private UILabel label;
    void Awake()
    {
        label = GetComponent<UILabel>();
        controller = FindObjectOfType(typeof(RacerGameController)) as RacerGameController;

        if (lap == null)
        {
            GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Player");
            for (int i = 0; i < gameObjects.Length; ++i)
            {
                lap = gameObjects[i].GetComponent<LapsRunnerDetails>();
                if (lap)
                {
                    break;
                }
            }
        }   
    }
    void Update()
    {
        if (lap != null && controller != null)
        {
                // Once the lap count goes past the total, the label stops updating and keeps
                // showing its last value, such as "3/3".
                if (lap.Lap <= controller.laps)
                {
                    label.text = lap.Lap.ToString() + "/" + controller.laps;
                }
        }
    }
}        
