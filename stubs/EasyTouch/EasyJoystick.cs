// Stand-in for EasyTouch's EasyJoystick (Hedgehog Team): the axis is state the host or a test sets; each Update with a non-zero axis raises the move event.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	public delegate void JoystickMoveHandler(MovingJoystick move);

	public static event JoystickMoveHandler On_JoystickMove;

	public bool useBroadcast;
	public GameObject receiverGameObject;
	public float clampXMin, clampXMax, clampYMin, clampYMax;

	public Vector2 JoystickAxis { get; set; }

	void Update()
	{
		if (JoystickAxis == Vector2.zero) return;
		MovingJoystick move = new MovingJoystick();
		move.joystick = this;
		move.joystickName = name;
		move.joystickAxis = JoystickAxis;
		if (On_JoystickMove != null) On_JoystickMove(move);
		if (useBroadcast && receiverGameObject != null) receiverGameObject.SendMessage("On_JoystickMove", move, SendMessageOptions.DontRequireReceiver);
	}
}
