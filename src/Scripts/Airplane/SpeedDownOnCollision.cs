/*
 * On a collision with a collider tagged "Enemey", sends it OnBackward and ignores a missing
 * receiver.
 */
using UnityEngine;

public class SpeedDownOnCollision : MonoBehaviour 
{
	void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.tag == "Enemey")
		{
			collision.collider.SendMessage("OnBackward", SendMessageOptions.DontRequireReceiver);
		}
	}
}
