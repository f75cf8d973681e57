/*
 * Passes OnCollect on to the collectable's parent and its ancestors; a receiver must exist there.
 */
using UnityEngine;

public class ForwardCollectEvents : MonoBehaviour
{
	private GameObject target;

	private void OnCollect(Collectable collectable)
	{
		target = collectable.transform.parent.gameObject;
		
		if(target)
		{
			target.SendMessageUpwards("OnCollect", collectable, SendMessageOptions.RequireReceiver);
		}
	}
}
