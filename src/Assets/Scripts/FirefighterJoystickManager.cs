/*
 * Sends this object's EasyJoystick input to the scene's WaterControls object at Awake.
 */
using UnityEngine;

public class FirefighterJoystickManager : MonoBehaviour {
    void Awake()
    {
        this.GetComponent<EasyJoystick>().receiverGameObject = ((WaterControls)FindObjectOfType(typeof(WaterControls))).transform.gameObject;
    }
}
