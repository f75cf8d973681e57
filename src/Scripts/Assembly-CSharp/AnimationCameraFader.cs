using UnityEngine;
using System.Collections;

// Uses premade RenderFade shader material and adjusts alpha over time animtation
// to fade in or out objects in the scene
// Used Renderer.material.SetFloat to set the alpha value of the texture by animating it.
public class AnimationCameraFader : AnimationFrameEvent {
	
	public float 		fade;
	public float 		targetFade;
	public float 		overFrames;
	/// <summary>
	/// The base LateUpdate calls OnTargetFrame on every frame after the target is reached. This
	/// flag starts the Fade coroutine only once, because this component stays alive until the fade
	/// ends.
	/// </summary>
	private bool		oneTime=false;
	public Interpolate.EaseType easeType;
	public Interpolate.Function ease;
	private MeshRenderer  mMeshRenderer;
	
	/// <summary>
	/// GetComponentInChildren also checks this object itself. The fade writes to the material of
	/// the first MeshRenderer it finds.
	/// </summary>
	void Awake () {
		// get meshrenderer so we can reference its material. It should be GameObject -> materialSphere (material) placed by default.
		mMeshRenderer = gameObject.GetComponentInChildren<MeshRenderer>();
		
	}


	// Start
	protected override void Start () {
		base.Start();
		// ease must be resolved before the first trigger, because Fade calls it on every frame.
		ease = Interpolate.Ease(easeType);
	}
	
	protected override void OnTargetFrame (float overflow) {
		if (!oneTime)
		{
			// Start fade coroutine
			// Note that we are dividing by FPS as the unit should be second
			FadeOverDuration(targetFade, overFrames/fps, true);
			oneTime = true; // run this code only once. May be obsolete at this point.
		}
	}
	
	/// Setup a smooth fade in/out from current fade to target fade over the specified duration
	public void FadeOverDuration(float toFade, float duration, bool cleanup=true) {
		StartCoroutine(Fade(fade, toFade, duration, cleanup));
	}
	
	
	/// Change color from fromFade to toFade
	IEnumerator Fade(float fromFade, float toFade, float duration, bool cleanup) {
		float time = 0f;
		time = 0f;
		while(time < duration) {
			
			// If FADE OUT
			if (this.fade > 0) {

				// A positive fade runs the easing with its ends swapped and inverts the result
				// into the alpha.
				mMeshRenderer.material.SetFloat("_GrabpassAlpha", (1 - ease(toFade, fromFade, time, duration)));
			} else {
				// If FADE IN
				mMeshRenderer.material.SetFloat("_GrabpassAlpha", ease(fromFade, toFade, time, duration));
			}
			time += Time.deltaTime;
			yield return 0;
		}
		// Records where this fade ended, so the next FadeOverDuration starts from here.
		fade = toFade;
		
		if(cleanup) {
			// Destroying the component also sends the AnimationFader broadcast from OnDestroy.
			Destroy(this);
		}
	}
	
	// Sends a message to the object whenever AnimationCameraFader script is destroyed
	void OnDestroy() {
		// DONT_REQUIRE_LISTENER lets the broadcast go out without error when nobody listens. It
		// fires on any destruction, including unloading the scene.
		Messenger.Broadcast("AnimationFader", MessengerMode.DONT_REQUIRE_LISTENER);
	}

}
