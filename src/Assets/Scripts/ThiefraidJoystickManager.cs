/*
 * Sends this object's EasyJoystick input to the scene's CharacterMovement object at Awake.
 */
using UnityEngine;

public class ThiefraidJoystickManager : MonoBehaviour {
    void Awake()
    {
        this.GetComponent<EasyJoystick>().receiverGameObject = ((CharacterMovement)FindObjectOfType(typeof(CharacterMovement))).gameObject;
    }
}
