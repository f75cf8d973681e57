using UnityEngine;
using System.Collections;

public class TweenObstacleBridge : MonoBehaviour, ITweenObstacle {

	protected ObstacleNode[]		m_nodes;
	protected int					m_index;
	protected bool					m_ended;

	public void Begin( ObstacleNode[] nodes, TweenAnimationType animType ) {
		m_nodes = nodes;
		m_index = 0;
		m_ended = false;
		SendMessage( "OnSetMovementEnabled", false, SendMessageOptions.DontRequireReceiver );
		StartCoroutine( Tween() );
	}

	private IEnumerator Tween () {
		while ( true ) {
			ObstacleNode node = m_nodes[m_index];
			Interpolate.Function ease = Interpolate.Ease( node.easeType );
			Vector3 start = transform.position;
			Vector3 distance = node.nodeTransform.position - start;
			float duration = GetDuration( m_index );
			float elapsed = 0.0f;
			while ( elapsed < duration ) {
				elapsed += Time.deltaTime;
				transform.position = new Vector3( ease( start.x, distance.x, elapsed, duration ), ease( start.y, distance.y, elapsed, duration ), ease( start.z, distance.z, elapsed, duration ) );
				yield return 0;
			}
			transform.position = node.nodeTransform.position;

			if ( m_index >= m_nodes.Length - 1 ) {
				break;
			}
			NextNode();
		}
		End();
	}

	protected virtual void NextNode () {
		m_index++;
	}

	public virtual void End () {
		m_ended = true;
		SendMessage( "OnSetMovementEnabled", true, SendMessageOptions.DontRequireReceiver );
		Destroy( this );
	}

	public virtual float GetDuration ( int index ) {
		return m_nodes[index].animLength;
	}
}
