using UnityEngine;

public class DestroyAfterSeconds : MonoBehaviour
{
	public float delay = 1.0f;

	void Start()
	{
		Destroy(gameObject, delay);
	}
}
