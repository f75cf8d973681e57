/*
 * Pitches the camera with vertical mouse movement, between 0 and -25 degrees of X rotation.
 */
using UnityEngine;

public class FirefighterCamera : MonoBehaviour
{

	public float angle = 0;
	
	private Vector3 lastMousePosition;
	public int smoothRot = 10;

	void Start()
	{
		lastMousePosition = Input.mousePosition;
	}

	void LateUpdate()
	{

		// lastMousePosition is set only in Start, so this is the offset from the starting cursor
		// position, not a per-frame delta.
		Vector3 dif = lastMousePosition - Input.mousePosition;
		angle += dif.y * 0.1f * Time.deltaTime;
		
		angle = Mathf.Clamp(angle, -25, 0);
		transform.eulerAngles = new Vector3(angle, 0, 0);
	}
}
