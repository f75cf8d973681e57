/*
 * Straightens a player vehicle onto a ramp. When the player enters this trigger while timeScale is
 * above zero, it hides obj, enables the sibling TrackRamp's collider and runs Center. Each frame,
 * Center turns the vehicle toward the ramp's heading, pulls it onto the track's local z = 0 plane
 * and removes sideways velocity. TrackRamp calls StopCenter when the jump begins, and the RampJump
 * false message at the jump's end re-arms this trigger.
 */
using UnityEngine;
using System.Collections;

public class RampCenter : MonoBehaviour 
{
	public GameObject obj;
	
	private Track m_track;
	private TrackRamp m_trackRamp;
	private PhysicsVehicle m_vehicle;
	private bool m_onRamp;
	private float m_time;
	
	void Awake ()
	{
		GetComponent<MeshRenderer> ().enabled = false; 
		Messenger<bool>.AddListener("RampJump", OnReset ); 
		m_track = transform.parent.GetComponentInChildren<Track>();
		m_trackRamp = transform.parent.GetComponentInChildren<TrackRamp>();
	}
	
	void OnDestroy()
	{
		Messenger<bool>.RemoveListener("RampJump", OnReset );      
	}
	
	void OnTriggerEnter( Collider other ) 
	{
		// m_onRamp blocks re-entry until OnReset receives false.
		if( other.CompareTag ("Player") && !m_onRamp )
		{
			m_onRamp = true;
			
			// At timeScale zero no centering starts, yet m_onRamp stays set until the next reset.
			if( Time.timeScale > 0 )
			{
				m_vehicle = other.GetComponent<PhysicsVehicle>();
				
				if( m_vehicle != null )
				{
					if(obj != null)
						obj.SetActive(false);
					
					if(m_trackRamp != null)
						m_trackRamp.collider.enabled = true;
					
					StartCoroutine("Center");
				}
			}
		}
	}

	public void StopCenter()
	{
		StopAllCoroutines();
		m_vehicle = null;
	}	

	IEnumerator Center ()
	{
		// m_time grows each frame and is the blend weight below. The corrections strengthen until
		// they apply fully once it reaches 1, for example after 50 frames at 0.02.
		m_time = 0.0f;
		
		while(m_vehicle != null)
		{
			m_time += Time.fixedDeltaTime;
			
			Vector3 vehicleForward = m_vehicle.transform.forward;
			Vector3 rampForward = transform.forward;
			
			// Flattening both headings leaves only the yaw difference between them.
			vehicleForward.y = rampForward.y = 0.0f;
			
			m_vehicle.transform.rotation = Quaternion.Slerp( m_vehicle.transform.rotation , m_vehicle.transform.rotation * Quaternion.AngleAxis( -MathUtil.SignedAngle( rampForward, vehicleForward, Vector3.up) , Vector3.up), m_time);

			Vector3 localPosition = m_track.transform.InverseTransformPoint( m_vehicle.transform.position );
			// Zeroing local z moves the vehicle onto the track's local x-y plane.
			localPosition.z = 0.0f;
			
			m_vehicle.transform.position = Vector3.Lerp( m_vehicle.transform.position , m_track.transform.TransformPoint( localPosition ), m_time);
			
			// Spin is cancelled, and the velocity's sideways component relative to the ramp is
			// blended away.
			m_vehicle.rigidbody.angularVelocity = Vector3.zero;
			Vector3 localVelocity = transform.InverseTransformDirection(m_vehicle.rigidbody.velocity);
			localVelocity.x = 0.0f;
			m_vehicle.rigidbody.velocity = Vector3.Lerp( m_vehicle.rigidbody.velocity, transform.TransformDirection(localVelocity), m_time);
			
			yield return 0;
		}
	
	}
	
	void OnReset(bool e)
	{
		// Only the end-of-jump message (false) resets the ramp; the start message is ignored.
		if( !e )
		{
			m_onRamp = false;
			
			if(obj != null)
				obj.SetActive(true);
			
			if(m_trackRamp != null)
				m_trackRamp.collider.enabled = false;
		}
	}
}
