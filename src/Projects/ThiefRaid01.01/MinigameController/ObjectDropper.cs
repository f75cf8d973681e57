/*
 * Leaves prefab copies behind a moving object. Each copy carries a child trigger sphere tagged
 * Blocker, whose radius is the random gap drawn for that drop. After a drop the object must travel
 * that gap before another drop is tried. No new drop happens while it overlaps any Blocker or once
 * maxDrops have been made.
 */
using UnityEngine;

public class ObjectDropper : MonoBehaviour {

	public GameObject		prefab;
	public int				totalDrops = 50;
	public int				maxDrops = 10;
	public float			minDistance = 5.0f;
	public float			maxDistance = 10.0f;

	private int				drops;
	private int				m_count;
	private float 			m_distance;
	private Vector3			m_lastPosition;

	/// <summary>
	/// Drops still left out of totalDrops.
	/// </summary>
	public int DropperLeft { get { return drops; } }

	private void Start () {
		drops = totalDrops;
		Drop();
		m_lastPosition = transform.position;
	}

	private void OnTriggerEnter( Collider other ) {
		if ( other.tag == "Blocker" ) {
			m_count++;
		}
	}
	
	private void OnTriggerExit( Collider other ) {
		if ( other.tag == "Blocker" ) {
			m_count--;
		}
	}

	private void Update () {
		if ( m_distance > 0.0f ) {
			// Subtracts the distance moved since last frame, floored at zero; a 7-unit gap is used
			// up after 7 units of travel.
			m_distance = Mathf.Max( m_distance - ( m_lastPosition - transform.position ).magnitude, 0.0f );
		}
		else if ( m_count <= 0 && totalDrops - drops < maxDrops ) {
			Drop();
		}

		m_lastPosition = transform.position;
	}

	private void Drop () {
		if ( null == prefab || drops <= 0 ) {
			return;
		}

		m_distance = Random.Range( minDistance, maxDistance );
		GameObject go = Instantiate( prefab, transform.position + new Vector3(0.0f, 1.0f, 0.0f), Quaternion.identity ) as GameObject;
		GameObject blockerGameObject = new GameObject( "Blocker" );
		blockerGameObject.tag = "Blocker";
		blockerGameObject.AddComponent<TriggerExitOnDestroy>();
		SphereCollider blocker = blockerGameObject.AddComponent<SphereCollider>();
		blocker.isTrigger = true;
		blocker.radius = m_distance;
		blockerGameObject.transform.parent = go.transform;
		blockerGameObject.transform.localPosition = Vector3.zero;
		blockerGameObject.transform.localRotation = Quaternion.identity;
		drops--;	
	}
}
