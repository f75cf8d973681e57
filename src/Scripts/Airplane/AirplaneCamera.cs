using UnityEngine;

public class AirplaneCamera : MonoBehaviour 
{
	public bool crash = false;
	
	private Transform m_target;
	private Vector3   m_offset;
	private float     m_smooth = 5f;
	
	void Start()
	{
		m_target = GameObject.FindGameObjectWithTag("Player").transform;
		m_offset = m_target.InverseTransformPoint(transform.position);
	}
	
	void LateUpdate()
	{
		if (!crash)
		{
			transform.position = Vector3.Lerp(transform.position, m_target.TransformPoint(m_offset), m_smooth * Time.deltaTime);
		}
		
		transform.rotation = Quaternion.LookRotation(m_target.position - transform.position);
	}
}
