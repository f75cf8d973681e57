// Stand-in for EasyTouch's MovingJoystick (Hedgehog Team): the data of a joystick event, of which the game reads nothing.
public class MovingJoystick
{
}
