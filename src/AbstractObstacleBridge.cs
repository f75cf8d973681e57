/*
 * Declares, for subclasses to implement, how to look up an obstacle by a player collider, attach
 * one to a player object, and list its nodes.
 */
using UnityEngine;

public abstract class AbstractObstacleBridge : MonoBehaviour {

    public abstract ITweenObstacle GetObstacleComponent(Collider playerCollider);
    public abstract ITweenObstacle AddObstacleComponent(GameObject player);
    public abstract ObstacleNode[] GetNodes();
	
}
