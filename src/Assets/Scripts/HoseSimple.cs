/*
 * Aims a water hose. Mouse input, either absolute or accumulated from drags, is cast onto the
 * "Input" layer to find a target point. That point is clamped to the box collider of the building
 * last hit along the target's forward ray, and the target object eases toward it. The nozzle then
 * faces the target with a fixed upward tilt, particle rotation and lifetime follow the aim, and
 * the character animator is driven to look at the target.
 */
using UnityEngine;

public class HoseSimple : MonoBehaviour
{
	private Vector3 m_targetPosition;
	private GameObject m_target;
	
	public GameObject target;
	public float speed = 20f;
	public float smooth = 5;
	public float streamAngle = 10;
	public bool dragMode = false;
	public ParticleSystem particles;
	public ParticleSystem secondParticles;
	
	// building bounds.
	GameObject m_building = null;
	private float minX;
	private float maxX;
	private float minY;
	private float maxY;

	private Vector3 m_input;
	private Vector3 m_lastPosition;
	
	private Vector2 _currenttransform;
	private MovingJoystick _currentMove;
	Vector3 destInput;
	
	private Animator m_animator;
	
	private int height = 0;
	
	// Use this for initialization
	void Start()
	{
		m_input = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		m_animator = gameObject.GetComponentInParents<Animator>();
		m_building = GameObject.FindWithTag("FireBuilding");
		height = m_building.GetComponent<FireBuilding>().height;
	}
	
	
	// Update is called once per frame
	void FixedUpdate ()
	{
		// update input.
		if(dragMode)
		{
			if(Input.GetMouseButton(0))
			{
				// In drag mode only mouse movement made while the button is held moves the aim,
				// and the aim is kept inside the screen.
				m_input += Input.mousePosition - m_lastPosition;
			}
			m_lastPosition = Input.mousePosition;
			m_input.x = Mathf.Clamp(m_input.x, 0f, (float)Screen.width);
			m_input.y = Mathf.Clamp(m_input.y, 0f, (float)Screen.height);
		}
		else
		{
			m_input = Input.mousePosition;
		}

		RaycastHit hit;
		
		// update hit building.
		if(Physics.Raycast(new Ray(target.transform.position, target.transform.forward), out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer("Building")))
		{
			m_building = hit.collider.gameObject;
		}

		// apply input on border.
		if( Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(m_input), out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer("Input")))
		{
			m_targetPosition = hit.point;
		}

		if(m_building)
		{
			BoxCollider c = (BoxCollider)m_building.collider;
			// These bounds use the collider's size and centre in world units, without the object's
			// scale or rotation. With x at 0, size.x 12 and centre.x 0, the range is -6 to 6.
			minX = m_building.transform.position.x - c.size.x * 0.5f + c.center.x;
			maxX = m_building.transform.position.x + c.size.x * 0.5f + c.center.x;
			minY = m_building.transform.position.y - c.size.y * 0.5f + c.center.y;
			maxY = m_building.transform.position.y + c.size.y * 0.5f + c.center.y;
			
			m_targetPosition.x = Mathf.Clamp(m_targetPosition.x, minX, maxX);
			m_targetPosition.y = Mathf.Clamp(m_targetPosition.y, minY, maxY);
		}
		
		// Lerping in FixedUpdate makes the target close about smooth * fixedDeltaTime of the
		// remaining gap each physics step.
		target.transform.position = Vector3.Lerp(target.transform.position, m_targetPosition, Time.fixedDeltaTime * smooth);
		
		Vector3 toTarget = (target.transform.position - transform.position);

		Vector3 perpendicular = Vector3.Cross(toTarget, Vector3.up).normalized;
		
		transform.LookAt(target.transform);
		// The tilt raises the nozzle above the straight line to the target by streamAngle degrees.
		transform.Rotate(-Vector3.right, streamAngle, Space.Self);
		
		if(null != particles)
		{
			Vector3 diff = target.transform.position - transform.position;
			diff.y = 0;
			// The flat direction to the target is compared with the nozzle's forward axis around
			// the horizontal axis perpendicular to the aim. The result is turned into radians for
			// the particle start rotation.
			particles.startRotation = (90f - MathUtil.SignedAngle(diff, transform.forward, perpendicular)) * Mathf.Deg2Rad;
		}
	
	}
	
	void Update()
	{
		// Distances from 9 to 26 units map to lifetimes from 0.6 to 2.1 seconds, so at 17.5 units
		// a particle lives 1.35 seconds. Shorter distances give shorter lifetimes.
		particles.startLifetime = 0.6f + (Vector3.Distance(target.transform.position, transform.position)-9)/(26-9) * 1.5f;
		secondParticles.startLifetime = 0.6f + (Vector3.Distance(target.transform.position, transform.position)-9)/(26-9) * 1.5f;
		
		// add spine look at.
		if(null != m_animator)
		{
			m_animator.SetBool("Hose", true);
			m_animator.SetFloat("Pressure", 1);
			m_animator.SetLookAtWeight(1f, 0.5f, 0.7f, 0f, 0f);
			m_animator.SetLookAtPosition(target.transform.position);
		}
	}
}
