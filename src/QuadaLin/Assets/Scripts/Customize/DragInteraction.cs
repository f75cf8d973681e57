/*
 * Drags a target's 0–1 position with the mouse. A press that hits this object's collider starts a
 * drag. While the button is held, the frame-to-frame movement of the cursor's point on a plane
 * through this object is weighted by axis and added to the position.
 */
using UnityEngine;

public class DragInteraction : ObjectInteraction {

	bool m_dragging = false;
	
	public Vector3 normal = Vector3.forward;
	
	public Vector2 axis = Vector2.up;
	
	public float sensitivity = 1.0f;
	
	Vector3 m_lastPoint = Vector3.zero;
	
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			m_lastPoint = GetPoint();
			RaycastHit hit;
			var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out hit) && hit.collider == collider){
				m_dragging = true;
			}
		}
		
		if(m_dragging && Input.GetMouseButton(0)) {			
			var p = GetPoint();
			var v = p-m_lastPoint;

			// Dividing by target.scale turns plane movement into position units: with scale 90,
			// sensitivity 1 and a 9-unit move along axis, position rises by 0.1.
			target.position += (axis.y*v.y + axis.x*v.x) / target.scale * sensitivity;
			target.position = Mathf.Clamp01(target.position);
			
			m_lastPoint = p;
		}else{
			// Any frame without the button held ends the drag, so the next drag needs a new press
			// on the collider.
			m_dragging = false;
		}
	}
	
	Vector3 GetPoint(){
		Debug.DrawRay(transform.position, transform.TransformDirection(normal));	
		var plane = new Plane(transform.TransformDirection(normal), transform.position);
		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		var distance = 0.0f;
		if (plane.Raycast(ray, out distance))
		{
			return ray.direction * distance;
		}
		
		return Vector3.zero;
	}
}
