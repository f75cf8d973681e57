/*
 * Moves the camera back in proportion to the tallest FireBuilding and sweeps its look target
 * sideways with the mouse. Start fixes the pulled-back position once, and Update eases the camera
 * toward it while aiming at a point partway up the building.
 */
using UnityEngine;

public class FirefighterZoomCam : MonoBehaviour
{
	private Vector3 pos = Vector3.zero;
	private int height = 0;
	private int baseHeight = 1;
	private int roofHeight = 1;

	private Vector3 delta;
	private float targetX;
	private float x;
	
	private Vector3 input;
	private Vector3 lastInput;

	// Editor variables.
	public float backDistance = 1;
	public float smooth = 5;
	public float range = 10;

	void Start()
	{
		// find max height fire building.
		GameObject[] buildings = GameObject.FindGameObjectsWithTag("FireBuilding");
		for(int i = 0; i < buildings.Length; i++)
		{
			FireBuilding fireBuilding = buildings[i].GetComponent<FireBuilding>();
			if(fireBuilding && fireBuilding.height > height)
			{
				height = fireBuilding.height;
			}
		}

		// With the tallest building 5 storeys high and backDistance 1, the target position is 5
		// units behind the starting point along the camera's forward axis.
		pos = height * backDistance * transform.forward;
		pos = transform.position - pos;
		
		// Input starts at screen centre and then accumulates mouse movement, so a centred cursor
		// gives targetX 0.
		input = lastInput = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
	}

	void Update()
	{
		input += Input.mousePosition - lastInput;
		lastInput = Input.mousePosition;
		targetX = input.x / Screen.width;
		// The horizontal input becomes a value from -0.5 to 0.5. Multiplied by range 10, the look
		// point sweeps from -5 to 5 units in X.
		targetX = Mathf.Clamp01(targetX) - 0.5f;
		x = Mathf.Lerp(x, targetX, smooth * Time.deltaTime);
		
		// update position and rotation.
		transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime);

		// For height 5, the look point sits at (5 + 1 + 1) * 0.5 * 2.6 = 9.1 units up.
		transform.LookAt(new Vector3(x * range, (height + baseHeight + roofHeight) * 0.5f * 2.6f, 0), Vector3.up);
	}
}
