/*
 * At Start, connects this object's EasyJoystick to the first PhysicsMobileSteer vehicle found in
 * the scene. If either the vehicle or the joystick is missing, it logs an error and leaves the
 * joystick unconnected.
 */
using UnityEngine;

public class JoystickManager : MonoBehaviour
{
    void Start()
    {
        PhysicsMobileSteer vehicle = FindObjectOfType(typeof(PhysicsMobileSteer)) as PhysicsMobileSteer;
        if (vehicle != null)
        {
            EasyJoystick easyJoystick = GetComponent<EasyJoystick>();
            if (easyJoystick != null)
            {
                easyJoystick.receiverGameObject = vehicle.gameObject;
            }
            else
            {
                Debug.LogError("EasyJoystick is not found !");
            }
        }
        else
        {
            Debug.LogError("PhysicsMobileSteer is not found !");
        }

    }
}
