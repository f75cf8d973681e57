/*
 * Holds the Animator off for delay seconds, then enables it and sets the float "Type" to the enum
 * index (Type1 0, Type3 2).
 */
using UnityEngine;
using System.Collections;

public class SpectatorAnimator : MonoBehaviour {

	public float delay;
	public SpectatorAnimationType type;

	public enum SpectatorAnimationType {
		Type1,
		Type2,
		Type3
	}

	private IEnumerator Start() {
		var animator = gameObject.GetComponent<Animator>();
		animator.enabled = false;
		yield return new WaitForSeconds(this.delay);
		animator.enabled = true;
		animator.SetFloat("Type", (int)this.type);
	}
}
