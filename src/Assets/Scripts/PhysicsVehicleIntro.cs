/*
 * Controls a vehicle through intro and outro messages. Intro and outro beginnings freeze physics
 * and turn off keyboard input and crashing. CompleteIntro releases physics with a forward push,
 * and CompleteDriveIntro restores input, crashing and the wing lift and then removes this
 * component. Until then, FixedUpdate holds the vehicle's yaw at its starting value and the wing
 * uses introLiftCoefficient.
 */
using UnityEngine;

public class PhysicsVehicleIntro : MonoBehaviour {

    public float introLiftCoefficient = -25.0f;

    private float y;
    private float liftCoefficient;

    private void Awake() {
        Messenger.AddListener("BeginIntro", DisableVehicle);
        Messenger.AddListener("CompleteIntro", EnableVehicle);
        Messenger.AddListener("BeginOutro", DisableVehicle);
        Messenger.AddListener("CompleteOutro", DisableVehicle);
        Messenger.AddListener("CompleteDriveIntro", CompleteDriveIntro);

        // Starting yaw, which FixedUpdate holds until this component is destroyed.
        y = transform.rotation.eulerAngles.y;

        Wing wing = GetComponent<Wing>();
        if (null != wing) {
            // Saves the configured lift before replacing it, so CompleteDriveIntro can restore it.
            liftCoefficient = wing.liftCoefficient;
            wing.liftCoefficient = introLiftCoefficient;
        }
    }

    /// <summary>
    /// Removes the same five listeners Awake added, so the messenger holds no handlers of a
    /// destroyed object.
    /// </summary>
    private void OnDestroy() {
        Messenger.RemoveListener("BeginIntro", DisableVehicle);
        Messenger.RemoveListener("CompleteIntro", EnableVehicle);
        Messenger.RemoveListener("BeginOutro", DisableVehicle);
        Messenger.RemoveListener("CompleteOutro", DisableVehicle);
        Messenger.RemoveListener("CompleteDriveIntro", CompleteDriveIntro);
    }

    private void DisableVehicle() {
        // Kinematic mode stops physics forces from moving the body while an intro or outro plays.
        rigidbody.isKinematic = true;
        GetComponent<PhysicsVehicleKeyboardInput>().enabled = false;
        GetComponent<PhysicsVehicleCrash>().enabled = false;
    }

    private void EnableVehicle() {
        rigidbody.isKinematic = false;
        // Launches the vehicle at 10 units per second along its forward axis; input stays off
        // until CompleteDriveIntro.
        rigidbody.velocity = transform.forward * 10.0f;
    }

    private void FixedUpdate() {
        // Keeps pitch and roll but resets yaw each physics step.
        Vector3 euler = transform.rotation.eulerAngles;
        euler.y = y;
        transform.rotation = Quaternion.Euler(euler);
    }

    private void CompleteDriveIntro() {
        GetComponent<PhysicsVehicleKeyboardInput>().enabled = true;
        GetComponent<PhysicsVehicleCrash>().enabled = true;

        Wing wing = GetComponent<Wing>();
        if (null != wing) {
            wing.liftCoefficient = liftCoefficient;
        }

        // Removing the component ends the yaw lock, and through OnDestroy also ends the message
        // listeners.
        Destroy(this);
    }
    
}
