// Stand-in for EasyTouch's MovingJoystick (Hedgehog Team): the data of a joystick event.
using UnityEngine;

public class MovingJoystick
{
	public string joystickName;
	public EasyJoystick joystick;
	public Vector2 joystickAxis;
}
