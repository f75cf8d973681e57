using UnityEngine;

/** Sends a message to animate FOV of the camera */
public class AnimateFOV : AnimationFrameEvent {
	public float targetFOV;
	public float overFrames;

	protected override void OnTargetFrame(float overflow) {
		// The frames that remain after overflow are converted to seconds. For example, overFrames
		// 30, overflow 6 and fps 30 give 0.8 s. Max keeps the duration from going below 0.
		TweenFOV.Begin(this.gameObject, Mathf.Max((this.overFrames - overflow), 0)/this.fps, this.targetFOV);
		
		// stop this script, awaken this script on repated pass if animate frame has being overflowed
		Destroy(this);
	}
}
