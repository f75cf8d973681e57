/*
 * Turns a trigger volume into a traversal obstacle. When the player with input enabled, or an
 * enemy, stays inside facing roughly along the bridge's forward, a tween component is attached to
 * it and started with the bridge's nodes. A sound is then chosen from the animation type.
 * Subclasses swap the component type and the node list.
 */
using UnityEngine;
using System;

[Serializable]
public class ObstacleNode {
	public float loopTime;
	public string triggerName;
	public float animLength;
	public Transform nodeTransform;
	public Interpolate.EaseType easeType;
}

public class ObstacleBridge : AbstractObstacleBridge {

	public TweenAnimationType				animationType;
	public Transform						destination;
	public ParticleSystem					system;

	private Transform						m_player;
	private CharacterMovement				movement;

	void Start () {
		m_player = GameObject.FindWithTag( "Player" ).transform;
		movement = GameObject.FindWithTag( "Player" ).GetComponent<CharacterMovement>();
	}

	private void OnTriggerStay( Collider other ) {
		if ( (other.CompareTag( "Player") && movement.inputEnabled) || other.CompareTag( "Enemy" ) ) {
			// 1 minus the clamped facing dot; below 0.4 means a dot above 0.6, about 53 degrees or
			// less from the bridge's forward.
			float dot = 1.0f - Mathf.Clamp01( Vector3.Dot( transform.forward, other.transform.forward ) );
			if ( dot < 0.4f ) {
				ITweenObstacle obstacle = GetObstacleComponent( other );
				// A mover that already has the component is mid-traversal and is not restarted.
				if ( obstacle == null ) {
					obstacle = AddObstacleComponent( other.gameObject );
					BroadcastMessage( "CreateObject", SendMessageOptions.DontRequireReceiver );
					obstacle.Begin( GetNodes(), animationType );

					Audio();
				}
			}
		}
	}

	public override ITweenObstacle GetObstacleComponent( Collider playerCollider ) {
		return playerCollider.GetComponent<TweenObstacleBridge>();
	}

	public override ITweenObstacle AddObstacleComponent( GameObject player ) {
		return player.AddComponent<TweenObstacleBridge>();
	}

	public override ObstacleNode[] GetNodes() {
		// One node pointing at destination; its other fields keep their default values.
		ObstacleNode[] nodes = new ObstacleNode[1];
		nodes[0] = new ObstacleNode();
		nodes[0].nodeTransform = destination;
		return nodes;
	}

	void Update () {
		if ( system && m_player ) {
			float dot = 1.0f - Mathf.Clamp01( Vector3.Dot( transform.forward, m_player.forward ) );
			// The gravity modifier is the larger of two values: a distance ramp (0 within 5 units,
			// 1 from 15) and how far the player faces away. It is 0.5 at 10 units when aligned.
			system.gravityModifier = Mathf.Max( Mathf.Clamp01( ( Vector3.Distance( transform.position, m_player.position ) - 5.0f ) / 10 ), dot );
		}
	}

	private void Audio () {
		ThiefRaidAudio.AudioEnum sfx;
		if (animationType == TweenAnimationType.PoleJump) {
			sfx = ThiefRaidAudio.AudioEnum.PoleSlide;
		} else if (animationType == TweenAnimationType.Roll) {
			sfx = ThiefRaidAudio.AudioEnum.Dodging;
		} else if (animationType == TweenAnimationType.SlideOverBack || animationType == TweenAnimationType.SlideOverBelly) {
			sfx = ThiefRaidAudio.AudioEnum.Slidding;
		} else {
			sfx = ThiefRaidAudio.AudioEnum.jumping;
		}
		Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast( "Audio", sfx, null, MessengerMode.DONT_REQUIRE_LISTENER );
	}
}
