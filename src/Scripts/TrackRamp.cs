/*
 * Runs a ramp jump. Its collider stays off until RampCenter enables it. When the player then
 * enters, it stops centering, suspends collection-driven boost and spawns the stunt prefab at the
 * track. It also parents the vehicle to the stunt, points the camera at it and broadcasts RampJump
 * true. Jump keeps child 0 at the stunt's origin until the Runner reaches the end of the track. It
 * then restores boost and camera, broadcasts RampJump false, detaches the child, destroys the
 * stunt and turns the collider off again.
 */
using UnityEngine;
using System.Collections;

public class TrackRamp : MonoBehaviour 
{
	public float minSpeed = 18.0f;
	public float maxSpeed = 18.0f;
	public bool boostAfterJump;
	public GameObject prefab;
	
	private Track m_track;
	private GameObject m_stunt ;
	private Runner m_runner;
	private PhysicsVehicleBoost m_boost;
	private CameraFollow m_camera;
	private RampCenter m_rampCenter;
	private bool m_onTrack;
	
	void Awake ()
	{ 
		GetComponent<MeshRenderer> ().enabled = false; 
		m_camera = Camera.main.GetComponent<CameraFollow>();
		
		m_track = transform.parent.GetComponentInChildren<Track>();
		m_rampCenter = transform.parent.gameObject.GetComponentInChildren<RampCenter>();
		
		// The collider stays disabled until RampCenter enables it for an actual approach.
		collider.enabled = false;
	}
	
	void OnTriggerEnter( Collider other ) 
	{
		// m_onTrack and a live m_stunt stop a second jump from starting while one runs.
		if(other.CompareTag ("Player") && !m_onTrack && m_stunt == null )
		{
			m_onTrack = true;
			
			if(m_rampCenter)
			{
				m_rampCenter.StopCenter();
			}
			
			PhysicsVehicle vehicle = other.GetComponent<PhysicsVehicle>();
			
			if( vehicle != null && prefab != null )
			{
				m_boost = other.GetComponent<PhysicsVehicleBoost>();
				
				if( m_boost != null )
					m_boost.byCollection = false;
				
				m_stunt = Instantiate( prefab, m_track.transform.position, Quaternion.identity ) as GameObject;
			
				if( m_stunt != null )
				{
					Messenger<bool>.Broadcast("RampJump", true , MessengerMode.DONT_REQUIRE_LISTENER);
					
					Movement movement = m_stunt.GetComponent<Movement>();
			
					if(movement != null)
						movement.maxSpeed = Mathf.Clamp( vehicle.gameObject.rigidbody.velocity.magnitude / 1.66f , minSpeed, maxSpeed);
					
					m_runner = m_stunt.GetComponent<Runner>();
					
					if( m_runner != null )
					{						
						m_runner.track = m_track;
						
						// The vehicle rides as a child at the stunt's origin with no local
						// rotation.
						vehicle.transform.parent = m_stunt.transform;
						vehicle.transform.localPosition = Vector3.zero;
						vehicle.transform.localRotation = Quaternion.identity;
						
						if(m_camera != null)
						{
							m_camera.target = m_stunt.transform;
						}
						
						StartCoroutine("Jump");
					}
				}
			}
			else
			{
				Debug.LogWarning("prefab is missing ?");
			}
		}
	}
	
	IEnumerator Jump()
	{
		while( !m_runner.endOfTrack )
		{		
			// Child 0 is reset to the stunt's origin and rotation every frame while the runner
			// moves.
			m_stunt.transform.GetChild(0).localPosition = Vector3.zero;
			m_stunt.transform.GetChild(0).localRotation = Quaternion.identity;
			
			yield return 0;
		}
		
		if( m_boost != null )
		{
			if(boostAfterJump)
			{
			 	m_boost.ForceBoost();
			}
			
			m_boost.byCollection = true;
			
			if(m_camera != null)
			{
				m_camera.target = m_boost.transform;
			}
		}
		
		Messenger<bool>.Broadcast("RampJump",false , MessengerMode.DONT_REQUIRE_LISTENER);
		
		// The first child is detached before Destroy so it is not destroyed along with the stunt.
		if( m_stunt.transform.childCount > 0 )
			m_stunt.transform.GetChild(0).parent = null;
		Destroy( m_stunt );
		
		m_onTrack = false;
		// The collider goes off again, so the next jump must come through RampCenter first.
		collider.enabled = false;
	}
}
