/// <summary>
/// Obstacle that starts a tween over nodes and reports a duration per index.
/// </summary>
public interface ITweenObstacle {
	void Begin(ObstacleNode[] nodes, TweenAnimationType animType);
	float GetDuration(int index);
}
