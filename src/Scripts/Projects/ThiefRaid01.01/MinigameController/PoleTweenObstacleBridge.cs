/*
 * Pole traversal tween that mirrors node progress into Animator bools named by each node's
 * triggerName. As nodes advance, it switches off the previous node's bool and switches on the
 * current one. On End it re-enables movement and removes itself after the current node's
 * animLength.
 */
using UnityEngine;

public class PoleTweenObstacleBridge : TweenObstacleBridge {

	public override void End () {
		m_ended = true;
		Animator animator = GetComponentInChildren<Animator>();
		if ( animator != null ) {
			if ( m_nodes.Length > ( m_index - 1 ) && m_nodes[m_index - 1] != null ) {
				animator.SetBool( m_nodes[m_index-1].triggerName, false );
			}

			if ( m_nodes.Length > m_index && m_nodes[m_index] != null ) {
				animator.SetBool( m_nodes[m_index].triggerName, true );
			}
		}

		if ( m_nodes.Length > m_index && m_nodes[m_index] != null ) {
			Invoke( "Kill", m_nodes[m_index].animLength );
		}
		SendMessage( "OnSetMovementEnabled", true, SendMessageOptions.DontRequireReceiver );
	}
	
	private void Kill () {
		Animator animator = GetComponentInChildren<Animator>();
		if ( animator != null ) {
			if ( m_nodes.Length > ( m_index - 1 ) && m_nodes[m_index - 1] != null ) {
				// Clears the bool of the last node in the list before the component removes
				// itself.
				animator.SetBool( m_nodes[m_nodes.Length-1].triggerName, false );
			}
		}

		Destroy( this );
	}

	protected override void NextNode () {
		base.NextNode();

		Animator animator = GetComponentInChildren<Animator>();
		if ( animator != null ) {
			if ( m_nodes.Length > ( m_index - 1 ) && m_nodes[m_index - 1] != null ) {
				animator.SetBool( m_nodes[m_index-1].triggerName, false );
			}
			
			if ( m_nodes.Length > m_index && m_nodes[m_index] != null) {
				animator.SetBool( m_nodes[m_index].triggerName, true );
			}
		}
	}

	public override float GetDuration ( int index ) {
		// A non-zero loopTime overrides animLength; an index past the list, or a null node, gives
		// 0.
		if ( m_nodes.Length > index && m_nodes[index] != null ) {
			ObstacleNode node = m_nodes[index];
			if ( node.loopTime != 0.0f ) {
				return node.loopTime;
			}
			else {
				return node.animLength;
			}
		}
		
		return 0.0f; 
	}

}
