/*
 * Pole variant of the bridge that attaches a PoleTweenObstacleBridge and passes on the
 * inspector-set node list instead of a single destination node.
 */
using UnityEngine;

public class PoleObstacleBridge : ObstacleBridge {

	public ObstacleNode[]			nodes;

	public override ITweenObstacle GetObstacleComponent( Collider playerCollider ) {
		return playerCollider.GetComponent<PoleTweenObstacleBridge>();
	}
	
	public override ITweenObstacle AddObstacleComponent( GameObject player ) {
		return player.AddComponent<PoleTweenObstacleBridge>();
	}

	public override ObstacleNode[] GetNodes() {
		return nodes;
	}
}
