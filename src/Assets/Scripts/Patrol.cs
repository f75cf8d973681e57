/*
 * Wanders an object around its start position: it waits a random time, picks a random point within
 * radius of the origin, moves there at a constant speed, and repeats. BeginWait sets both the wait
 * and the next destination. On arrival, AvoidTarget may replace them with a point on the side of
 * the origin away from target, when target is within distance. The destination setter lets other
 * scripts redirect it.
 */
using UnityEngine;

public class Patrol : MonoBehaviour
{
	public float distance = 50f;
	public bool ignoreY = true;
	public float speed = 5f;
	public float radius = 5f;
	
	public float minWait = 0.5f;
	public float maxWait = 3f;

	public Transform target = null;
	public bool applyRotation = false;
	
	public Vector3 destination
	{
		get { return m_destination; }
		set { m_destination = value; }
	}

	private Vector3 m_origin = Vector3.zero;
	private Vector3 m_destination = Vector3.zero;
	private Vector3 direction = Vector3.zero;
	
	private float time;
	private float waitTime;
	
	void Start()
	{
		m_origin = transform.position;
		BeginWait();
	}
	
	void FixedUpdate()
	{
		Debug.DrawLine(transform.position, m_destination);
		
		if(time > 0f)
		{
			time -= Time.fixedDeltaTime;
		}
		else
		{
			float step = speed * Time.fixedDeltaTime;
			
			if(ignoreY)
			{
				m_destination.y = transform.position.y;
			}

			float d = Vector3.Distance(transform.position, m_destination);
			// If one step would overshoot, the object snaps to the destination so it does not
			// jitter around it. For example, speed 5 with a 0.02 s step moves 0.1, so anything
			// closer than 0.1 counts as arrived.
			if(step > d)
			{
				transform.position = m_destination;
				
				BeginWait();

				AvoidTarget();
			}
			else
			{
				transform.position += (m_destination - transform.position).normalized * step;

				if(applyRotation)
				{
					// Faces the heading stored when the last destination was chosen, turning on
					// yaw only.
					Vector3 euler = Quaternion.LookRotation(direction).eulerAngles;
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, euler.y, 0f), 10f * Time.fixedDeltaTime);
				}
			}
		}
	}
	
	Vector3 RandomDirection()
	{
		// Both values lie between 0 and 1, so random destinations only fall in the +x and +z
		// quarter around the origin.
		float x = Random.value;
		float z = Random.value;
		
		return new Vector3(x, 0f, z);
	}
	
	bool AvoidTarget() {
		
		if(target && Vector3.Distance(target.position, transform.position) < distance) {
			waitTime = UnityEngine.Random.Range(minWait, maxWait);
			time = waitTime;
			
			Vector3 dir = -(target.position - transform.position).normalized;
			dir.y = 0f;
			
			// The point sits radius away from the origin, opposite the target, and the wait set
			// above still delays the move.
			m_destination = m_origin + dir * radius * 1f;
			
			direction = (m_destination - transform.position).normalized;

			return true;
		}
		
		return false;
	}
	
	void OnDrawGizmos()
	{
		if(Application.isPlaying)
		{
			Gizmos.DrawWireSphere(m_origin, radius);
		}
		else
		{
			Gizmos.DrawWireSphere(transform.position, radius);
		}
	}
	
	void BeginWait()
	{
		waitTime = UnityEngine.Random.Range(minWait, maxWait);
		time = waitTime;
		
		Vector3 dir = RandomDirection();
		dir.y = 0f;
		
		// The direction can be up to about 1.41 long, so after scaling by Random.value the point
		// can land slightly beyond radius.
		m_destination = m_origin + dir * radius * UnityEngine.Random.value;
		
		direction = (m_destination - transform.position).normalized;
	}
}
