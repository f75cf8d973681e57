using UnityEngine;

// Interactable script that pushes objects it touches
public class ExplosionAnim : MonoBehaviour {
	public int force = 100;

	void OnTriggerEnter(Collider other) {
		// Pushes outward from this object's position. The other collider must have a Rigidbody.
		other.GetComponent<Rigidbody>().AddForce((other.transform.position - transform.position).normalized * force);
	}

}
