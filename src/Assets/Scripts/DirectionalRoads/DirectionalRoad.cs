using UnityEngine;

/// <summary>
/// Road piece that tells a vehicle which way to head. The direction setting picks the reset heading
/// and widens the steering range on turns.
/// </summary>
public class DirectionalRoad : MonoBehaviour
{
        public enum Direction { STRAIGHT, LEFT, RIGHT }
        public Direction direction;

        public Vector3 GetDirection()
        {
                return transform.forward;
        }

        public virtual Vector3 GetPosition ()
        {
                return transform.position;
        }

        public virtual Vector3 GetResetDirection()
        {
                if (direction==Direction.RIGHT)
                {
                        // Forward is turned 45 degrees about world up: positive turns right,
                        // negative turns left.
                        return Quaternion.AngleAxis(45, Vector3.up)*transform.forward;
                }
                if (direction==Direction.LEFT)
                {
                        return Quaternion.AngleAxis(-45, Vector3.up)*transform.forward; 
                }
                return transform.forward;               
        }


		Vector3 GetLeftPoint ()
		{
				return transform.TransformPoint(new Vector3(-20.5f,0,2.2f)); // hardcoded ugly but works
		}

		Vector3 GetRightPoint ()
		{
 				return transform.TransformPoint(new Vector3(20.5f,0,2.2f)); // hardcoded ugly but works
		}
        public float GetAngleFromLeft (Transform t, float range)
        {

				// House Hold Leap hardcoded so it gets the correct angle
				if (direction==Direction.LEFT && Vector3.Distance(GetLeftPoint(), t.position)<8)
				{
						// Within 8 units of that point, the angle aims straight at it instead of
						// using the range.
						return MathUtil.SignedAngle(t.forward, GetLeftPoint()-t.position, Vector3.up);
				}
				// for left and right We must make the range 2x as large because we are only turning in one direction
            if (direction != Direction.STRAIGHT)        range*=2;
 
            // Example: range 30 on a turn becomes 60, so the left limit is the signed angle to the
            // road direction minus 30.
            return MathUtil.SignedAngle(t.forward, GetDirection(), Vector3.up) - range * 0.5f;
        }

        public float GetAngleFromRight (Transform t, float range)
		{
				// House Hold Leap hardcoded so it gets the correct angle
				if (direction==Direction.RIGHT && Vector3.Distance(GetRightPoint(), t.position)<8)
				{
						return MathUtil.SignedAngle(t.forward, GetRightPoint()-t.position, Vector3.up);
				}
        
			// for left and right We must make the range 2x as large because we are only turning in one direction
            if (direction != Direction.STRAIGHT)        range*=2;
            
            // Mirror of the left limit. Range 30 on a straight piece gives the angle plus 15.
            return MathUtil.SignedAngle(t.forward, GetDirection(), Vector3.up) + range * 0.5f;
        }

        void OnDrawGizmos()
        {

        }

}
