/*
 * Orbits this object around target on the horizontal plane at a fixed distance. Angle advances by
 * speed degrees per second, and the object keeps its own height.
 */
using UnityEngine;

public class CircleBehavior : MonoBehaviour {

    public Transform target;
    public float angle = 0;
    public float distance = 10;
    public float speed = 50;

	void Start () 
	{
        transform.position = (target.position - transform.position).normalized * distance;
	}
	
	void Update () 
	{
        if (target != null)
        {
            angle += speed * Time.deltaTime;
			
			// This is a point one unit from the target at angle; only its direction is used below.
			float x = target.position.x + Mathf.Cos(angle * Mathf.Deg2Rad);
			float z = target.position.z + Mathf.Sin(angle * Mathf.Deg2Rad);
			
			Vector3 position = new Vector3(x, transform.position.y, z);			
				
			Vector3 heading = new Vector3(target.position.x, transform.position.y, target.position.z) - position;
				
			heading = heading.normalized * distance;
			
			// The object lands at distance on the side opposite that point. At angle 0 and
			// distance 10, it sits 10 units toward negative x from the target.
			transform.position = new Vector3(target.position.x, transform.position.y, target.position.z) + heading;
			
			// Crossing the radius with up gives a horizontal tangent, so the object faces along
			// its orbit.
			transform.forward = Vector3.Cross(target.position - position, Vector3.up).normalized;
            
            if(angle == 360.0f || angle == -360.0f)
                angle = 0;
        }
	}
}
