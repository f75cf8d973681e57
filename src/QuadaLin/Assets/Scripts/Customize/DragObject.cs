/*
 * Spins this object about its local up axis while the left button is held and OnDragEnable has
 * allowed dragging. Horizontal mouse motion accumulates a target angle, and the shown angle eases
 * toward it on top of the rotation captured by Initialize.
 */
using UnityEngine;

public class DragObject : MonoBehaviour {
	
	public bool init;

    public int smoothRot = 50;

    public float sensivity = 5.0f;

    public bool rotate = true;

    private Vector3 delta = Vector3.zero;
	
	private Vector3 lastMousePosition;	
	private Quaternion initRotation;
	
	private float angle;
	private float lastangle;

	private bool draggable;

	void Start () {
		Initialize();
	}
	
	public void Initialize(){
		angle = lastangle = 0.0f;
		lastMousePosition = Input.mousePosition;
		initRotation = transform.localRotation;
		init = true;
	}

	void OnDragEnable(){
		draggable = true;
	}

	void OnDragDesable(){
		draggable = false;
	}

	void Update () {
		
		if(init){
			if(Input.GetMouseButton(0) && draggable){
				// The delta is last minus current and scaled by 0.2, so moving the mouse 10 pixels
				// right lowers the angle by 2 degrees.
				delta = (lastMousePosition - Input.mousePosition) * 0.2f;
				angle += delta.x;
			}
			
			// smoothRot times deltaTime is the lerp fraction; at 50 and 60 fps it is about 0.83
			// per frame.
			float _angle = Mathf.Lerp(lastangle, angle, Time.deltaTime * smoothRot);

            if (rotate)
            {
                transform.localRotation = Quaternion.AngleAxis(_angle, Vector3.up) * initRotation;
            }
			
			lastMousePosition = Input.mousePosition;
			lastangle = _angle;
		}

	}
}
