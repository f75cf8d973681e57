using UnityEngine;

public class DestroyTargetOnClick : MonoBehaviour
{
	public GameObject target;

	void OnClick()
	{
		if (target)
		{
			Destroy(target);
		}
	}
}
