/*
 * Turns an object toward the point where a camera ray through the mouse hits the masked layers.
 * Input works the same way as in HoseSimple: absolute, or accumulated from held drags. Each locked
 * axis takes the object's own coordinate, so the turn stays in a plane, and the rotation is
 * slerped for smoothness.
 */
using UnityEngine;

public class LookAtRaycastHit : MonoBehaviour
{
	public float smooth = 5;
	public LayerMask mask;
	public float margin = 0.1f;
	public bool inverted = false;
	public bool lockX = false;
	public bool lockY = false;
	public bool lockZ = false;
	public bool localSpace = false;
	public bool dragMode = false;
	
	private Vector3 input;
	private Vector3 lastPosition;
	
	void Start()
	{
		// Drag mode starts aiming from screen centre, whatever the cursor position at Start.
		input = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		lastPosition = Input.mousePosition;
	}
	
	// Update is called once per frame
	void FixedUpdate()
	{
		// update input.
		if(dragMode)
		{
			if(Input.GetMouseButton(0))
			{
				input += Input.mousePosition - lastPosition;
			}
			lastPosition = Input.mousePosition;
			input.x = Mathf.Clamp(input.x, 0f, (float)Screen.width);
			input.y = Mathf.Clamp(input.y, 0f, (float)Screen.height);
		}
		else
		{
			input = Input.mousePosition;
		}

		// cast a ray
		// check for hit
		// rotate to point at
		if(Camera.main != null)
		{
			Ray ray = Camera.main.ScreenPointToRay(input);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, float.PositiveInfinity, mask.value))
			{
				Vector3 offset = hit.point;
			
				if(lockX)
				{
					// Copying the object's own X makes the direction have no X component, so the
					// object never turns sideways on that axis.
					offset.x = transform.position.x;
				}
			
				if(lockY)
				{
					offset.y = transform.position.y;
				}
			
				if(lockZ)
				{
					offset.z = transform.position.z;
				}
			
				Vector3 target = offset - transform.position;
				if(inverted)
					target *= -1;
			
				// In FixedUpdate, Time.deltaTime returns the fixed step, so each step closes about
				// smooth * fixedDeltaTime of the remaining angle.
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target, Vector3.up) * Quaternion.AngleAxis(-90, Vector3.right), Time.deltaTime * smooth);
			}
		}
	}
}
