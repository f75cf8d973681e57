/*
 * Copies this component's four clamp values onto the EasyJoystick on the same GameObject every
 * frame, so changes made to them at runtime take effect on the joystick.
 */
using UnityEngine;

public class JoystickConfig : MonoBehaviour
{
	private EasyJoystick _joystick;
	
	public float clampXMin = 10f;
	public float clampXMax = 10f;
	
	
	public float clampYMin = 10f;
	public float clampYMax = 10f;
		
	// Use this for initialization
	void Start () 
	{
		// If there is no EasyJoystick, this is null and Update does nothing.
		_joystick = (EasyJoystick)GetComponent(typeof(EasyJoystick));
		
		// Subscribes to a static event, but the handler below has an empty body.
		EasyJoystick.On_JoystickMove += OnJoystickMove;
	}
	
	void OnJoystickMove(MovingJoystick move)  
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(_joystick != null)
		{
			_joystick.clampYMin = clampYMin;
			_joystick.clampYMax = clampYMax;
		
			_joystick.clampXMin = clampXMin;
			_joystick.clampXMax = clampXMax;
		}
		
	}
}
