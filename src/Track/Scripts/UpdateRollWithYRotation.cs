using UnityEngine;

public class UpdateRollWithYRotation : MonoBehaviour
{
	public Transform target;
	public float offset;
	Arc m_arc;

	// Use this for initialization
	void Awake ()
	{
		m_arc = GetComponent<Arc>();
		// Also set here so roll matches the target's yaw before the first Update.
		m_arc.roll = target.rotation.eulerAngles.y + offset;
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_arc.roll = target.rotation.eulerAngles.y + offset;
	}
}
