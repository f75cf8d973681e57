using UnityEngine;

/** Animates the fade of the camera */
public class AnimationCameraFade : AnimationFrameEvent {
	// the target fade value for this camera
	public float targetFade;
	
	// the duration in frame count
	public float overFrames;
	
	/// <summary>
	/// Fades the camera to targetFade over overFrames frames. For example, 15 frames at 30 fps
	/// takes 0.5 s.
	/// </summary>
	protected override void OnTargetFrame(float overflow) {
		// retrieve an instance of the CameraFader
		CameraFader camFader = gameObject.GetComponent<CameraFader>();
		
		// add one if the camera has none yet
		if(null == camFader) {
			// The fader is created on demand and stays on the camera after this event is
			// destroyed.
			camFader = gameObject.AddComponent<CameraFader>();
		}
		
		// Start fade
		// Note that we are dividing by FPS as the unit should be second
		camFader.FadeOverDuration(targetFade, overFrames/fps, false);

		Destroy(this);
	}
}
