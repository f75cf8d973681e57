using UnityEngine;

/** Set target transform of a camera object and its rotation to
 * the parent target */
public class AnimationCameraCut : AnimationFrameEvent {
	/// <summary>
	/// The camera becomes a child of this transform for the cut and follows its motion.
	/// </summary>
	public Transform target;
	/// <summary>
	/// When set, LookAtWithCorrection drives the rotation and rotationOffset is ignored.
	/// </summary>
	public Transform lookAt;

	/** this offset is mainly used for when animation when we terminate
	 * the animation early and does not keep the original local rotation*/
	public Vector3 rotationOffset = new Vector3(0f, -90f, 0f);
	
	/// <summary>
	/// Order matters here. The camera is reparented first, then its local position is zeroed so it
	/// sits exactly on the target.
	/// </summary>
	protected override void OnTargetFrame(float overflow) {
		// adopt the camera for duration of the cut by making it's parent the target
		transform.parent = this.target;
		
		// reset to original offset as specify by the respective target
		transform.localPosition = Vector3.zero;

		// if we have a target look at
		LookAtWithCorrection lookAtComponent = gameObject.GetComponent<LookAtWithCorrection>();

		// Only a cut that has a lookAt keeps the correction component. A cut without one removes
		// it and restores the fixed rotation.
		if(null != lookAt) {
			// second part of hackery, when we manually facing the head transform of
			// a minifig eg. Batman, we need to add an AnimationCameraCut that takes a LookAt
			// target rather than turning the camera's eye to face the target since blending
			// animation through the neck may cause awkward animation.
			//
			// so the cut here would mean enabling rotation correction via LookAtWithCorrection

			// setup a rotation correction component if need be
			if(null == lookAtComponent) {
				// The component is added on first use and reused by later cuts.
				lookAtComponent = gameObject.AddComponent<LookAtWithCorrection>();
			}

			// don't forget to set the target to look at
			lookAtComponent.target = this.lookAt;

		} else {
			// try to destroy the rotation correction component once we are done
			Destroy(lookAtComponent);

			// reset rotation to original offset as specify by the respective target
			transform.localRotation = Quaternion.Euler(this.rotationOffset);
		}
		
		// intuitively destroy the our script once we are done
		Destroy(this);
	}
}
