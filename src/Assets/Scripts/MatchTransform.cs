using UnityEngine;

public class MatchTransform : MonoBehaviour
{
	public Transform target;

	void LateUpdate()
	{
		if (target)
		{
			transform.position = target.position;
			transform.rotation = target.rotation;
		}
	}
}
