using UnityEngine;
using System.Collections.Generic;

public class TriggerExitOnDestroy : MonoBehaviour {

	private Collider				m_collider;
	private List<Collider>			m_inside = new List<Collider>();

	private void Start () {
		m_collider = collider;
	}

	private void OnTriggerEnter( Collider other ) {
		if ( !m_inside.Contains( other ) ) {
			m_inside.Add( other );
		}
	}

	private void OnTriggerExit( Collider other ) {
		m_inside.Remove( other );
	}

	private void OnDestroy () {
		foreach ( Collider other in m_inside ) {
			if ( other ) {
				other.SendMessage( "OnTriggerExit", m_collider, SendMessageOptions.DontRequireReceiver );
			}
		}
	}
}
