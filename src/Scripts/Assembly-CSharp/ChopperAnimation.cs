using UnityEngine;

public class ChopperAnimation : MonoBehaviour {
	private Animator animator;

	public float Layer1Weight = 1f;
	public float Layer2Weight = 1f;

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();
		if(!animator) { Debug.LogError("Animator is null !"); }
	}

	// Update is called once per frame
	void Update () {
	    // Reapplied every frame, so changes made in the inspector take effect live. The Animator
	    // needs both layers 0 and 1.
	    animator.SetLayerWeight(0, Layer1Weight);
		animator.SetLayerWeight(1, Layer2Weight);
	}
}
