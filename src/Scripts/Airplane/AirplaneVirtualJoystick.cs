/*
 * Steers the Runner while the mouse or a touch is held. A press on the right half of the screen
 * becomes (1, 1), the left half (-1, -1), and release (0, 0). That vector is rotated, converted to
 * an angle and divided by maxRotation, and the offset is eased toward that fraction of half the
 * range.
 */
using UnityEngine;

public class AirplaneVirtualJoystick : MonoBehaviour 
{			
	public float range = 16f;
	public float angle = 30f;	
	public float acceleration = 10f;	
	public float maxRotation = 45f;
	
	public float 	 threshold = 0.2f;
	public float 	 deadzone = 0.2f;
	public float 	 sensitivity = 1f;	
	public bool      dragging = false;
		
	private Runner  m_runner;

	void Awake()
	{
		m_runner = GetComponent<Runner>();
	}
	
	void Update()
	{
		Vector2 offset = Vector2.zero;

	    if (Input.GetMouseButton(0))
		{
			offset = Input.mousePosition;
			
			if (offset.x > Screen.width * 0.5f)
			{
				offset = Vector2.one;
			}
			else
			{
				offset = -Vector2.one;
			}
		}
		else
		{
			offset = Vector2.zero;
		}
		
		Vector3 dir = offset;
		
		float x = dir.x;
		dir.x = -dir.y;
		dir.y = x;
		
		// For example, (1, 1) becomes (-1, 1), and atan2 gives 135°, so 135 / 45 clamps to 1 and
		// the target is +8 with range 16. (-1, -1) gives -45°, so the target is -8.
		float rot = 57.29578f * Mathf.Atan2(dir.y, dir.x);
		float offsetStick = Mathf.Clamp(rot / maxRotation, -1f, 1f);
		
		// On release offset.x is 0, so the offset eases back to centre.
		if (offset.x == 0f)
		{
			m_runner.offset = Mathf.Lerp(m_runner.offset, 0f, Time.fixedDeltaTime * acceleration);
		}
		else
		{
			m_runner.offset = Mathf.Lerp(m_runner.offset, offsetStick * range * 0.5f, Time.fixedDeltaTime * acceleration);
		}
	}
}
