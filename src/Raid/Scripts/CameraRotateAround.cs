/*
 * Orbits this transform around the target on the horizontal plane, keeping its height and
 * horizontal distance and facing the target. RotateToAngle and RotateBy set only the goal angle,
 * which LateUpdate eases toward.
 */
using UnityEngine;

public class CameraRotateAround : MonoBehaviour {
	
	public Transform target;
	
	public float smooth = 10f;

	private float m_targetAngle;
	private float m_angle;
	
	void OnEnable()
	{
		Vector3 direction = target.position - transform.position;
		m_angle = Vector3.Angle(direction, Vector3.right);
		
		if( MathUtil.AngleDirection(Vector3.right, direction, Vector3.up) < 0)
		{
			// Vector3.Angle returns only 0 to 180, so the sign from AngleDirection maps it onto 0
			// to 360; for example, 90 becomes 270.
			m_angle = 360f - m_angle;
		}

		m_targetAngle = m_angle;
	}

	public void RotateToAngle(float angle)
	{
		m_targetAngle = angle;
	}

	public void RotateBy(float angle)
	{
		m_targetAngle += angle;
	}

	 
	void LateUpdate () {
		
		if(target!=null)
		{			
			m_angle = Mathf.Lerp(m_angle, m_targetAngle, smooth * Time.deltaTime);
			
			
			float distance = Vector2.Distance(new Vector2(transform.position.x, transform.position.z),new Vector2(target.position.x,target.position.z));
			transform.position = new Vector3(target.position.x + distance * Mathf.Cos(m_angle * Mathf.Deg2Rad),transform.position.y,target.position.z + distance * Mathf.Sin(m_angle * Mathf.Deg2Rad));
			
			transform.LookAt(target.position);
		}
	}
}
