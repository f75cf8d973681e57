using UnityEngine;

/** Send message to target to animate DOF focus */
public class AnimateDOF : AnimationFrameEvent {
	public Transform target;
	
	/// <summary>
	/// Points the DepthOfFieldScatter on this object at target, if one exists. The component then
	/// removes itself, so it fires only once.
	/// </summary>
	protected override void OnTargetFrame(float overflow) {
		DepthOfFieldScatter DOF = this.GetComponent<DepthOfFieldScatter>();
		if(DOF) {
			DOF.focalTransform = this.target;
		}
		
		// get rid of script once done
		// one issue we're facing is that lagging frames
		// will cause the animation to not actually reach
		// the said frame at 30fps and will instead
		// skip past it
		// This AnimationFrameEvent takes that into account
		// by keeping the script alive and reawaken upon next
		// animation pass
		Destroy(this);
	}
}
