// Stand-in for EasyTouch's EasyJoystick (Hedgehog Team): its move event and settings; nothing here moves it, so the event is never raised.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	public delegate void JoystickMoveHandler(MovingJoystick move);

	public static event JoystickMoveHandler On_JoystickMove;

	public GameObject receiverGameObject;
	public float clampXMin, clampXMax, clampYMin, clampYMax;
}
