using UnityEngine;

public class LookAtWithCorrection : MonoBehaviour
{
	public Transform target;

	void LateUpdate()
	{
		if (null != target)
		{
			transform.LookAt(target);
		}
	}
}
