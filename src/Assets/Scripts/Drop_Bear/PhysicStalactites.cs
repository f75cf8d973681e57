/*
 * A falling stalactite stops falling and freezes in place when it hits a collider on the Road
 * layer.
 */
using UnityEngine;

public class PhysicStalactites : MonoBehaviour {
	
	void OnCollisionEnter ( Collision other){
		if(other.gameObject.layer == LayerMask.NameToLayer("Road")){
			rigidbody.useGravity = false;
			rigidbody.isKinematic = true;
		}
	}
}
