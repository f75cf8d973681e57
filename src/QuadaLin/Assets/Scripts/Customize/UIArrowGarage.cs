/*
 * Arrow button that turns the garage platform. A click plays the rotation sound, steps the
 * platform's index by val, starts a turn of angle degrees and broadcasts StopInteraction.
 */
using UnityEngine;


public class UIArrowGarage : MonoBehaviour {

    public GameObject platform;
	public int val = 1;
    public float angle = 120.0f;

	// Use this for initialization
	void Awake () 
    {
        if (platform == null)
        {
            // When no platform is assigned, this falls back to a GarageCirclePlatform found in the
            // scene.
            var rotationCircle = FindObjectOfType(typeof(GarageCirclePlatform)) as GarageCirclePlatform;

            platform = rotationCircle.gameObject;
        }
	}

	void OnClick()
	{
        Messenger<GarageAudio.Audio, string>.Broadcast("GarageAudio", GarageAudio.Audio.Rotation, null, MessengerMode.DONT_REQUIRE_LISTENER);

        // ChangePosition must be sent before OnMoveAtAngle, because once the turn starts the index
        // no longer changes.
        platform.SendMessage("ChangePosition", val, SendMessageOptions.DontRequireReceiver);
        platform.SendMessage("OnMoveAtAngle", angle, SendMessageOptions.DontRequireReceiver);
		
        Messenger.Broadcast("StopInteraction", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
