/*
 * Sets the swing direction of a sibling EaseBetweenAngle from the side of the parent that a given
 * point lies on, but only while the ease sits at its minimum angle.
 */
using UnityEngine;

public class RotateLadder : MonoBehaviour {

	private EaseBetweenAngle ease;

	void Awake(){
		ease = GetComponent<EaseBetweenAngle>();
	}
	
	public void Direction(Vector3 vec){

		Vector3 forward = vec - transform.position;
		forward.Normalize();

		// A negative dot places the point on the side opposite the parent's right.
		float dot = Vector3.Dot(transform.parent.transform.right, forward);

        if (ease.CurrentAngle == ease.minAngle)
        {
            if (dot < 0.0f)
            {
                ease.inverseAngle = true;
            }
            else
            {
                ease.inverseAngle = false;
            }
        }

	}
}
