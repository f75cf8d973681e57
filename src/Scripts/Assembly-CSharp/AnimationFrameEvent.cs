using UnityEngine;

/** Since scripting in animation is not allowed, this is a helper class that let us
 * do script calling in animation
 * 
 * For production game, we want to be able to override the target and animation for
 * flexibility though */
public abstract class AnimationFrameEvent : MonoBehaviour {
	/// <summary>
	/// Compared against the clip time multiplied by fps, so the frame count depends on the fps
	/// field.
	/// </summary>
	public int frame; 						// Frame at which animation event is called
	private Animation m_animation;			// Animation object attached to GameObject to be animated
	/// <summary>
	/// Prevents a trigger before playback begins, because an animation that has not started also
	/// reports isPlaying as false.
	/// </summary>
	private bool m_started = false;
	protected abstract void OnTargetFrame(float overflow);
	public float fps = 30; // the rest of script uses 30 fps as default unless overwritten.
    
	protected virtual void Start() {

		// Falls back to an Animation found by the parent search when this object has none of its
		// own.
		if(null == this.animation) {
			m_animation = gameObject.GetComponentInParents<Animation>();
		} else {
			m_animation = this.animation;
		}
	}

	/** Animation playback may encounter lag frames and may not reach the
	 * targeted frame causing the code to never trigger. A more robust way to
	 * do this is to keep track of the animation time and overflow that to the
	 * frame targeted. This way once we've reach the valid time of an animation
	 * without hit the targeted frame, we'll force an early trigger */
	protected virtual void LateUpdate () {
		// cherck animation time overflowed, only trigger once
		// division by fps should result the animation time in unit of second
		if(null != m_animation) {
			// used a flag to know manually if the animation was triggered to play.
			if (m_animation.isPlaying){
				m_started = true;
			}
			if (m_started){
				// Triggers once the clip time reaches the frame, or once playback has stopped
				// after starting, which covers a lagging frame that skips past the target.
				if (m_animation[m_animation.clip.name].time * this.fps >= this.frame || !m_animation.isPlaying) {
					// calculate overflow value
					float overflow = (m_animation[m_animation.clip.name].time * this.fps) - this.frame;
					
					if(overflow < 0f) {
						// When the time is before the frame, the clip length stands in for the
						// time. For example, a 2 s clip at 30 fps against frame 30 gives 30.
						overflow = (m_animation[m_animation.clip.name].length * this.fps) - this.frame;
					}
					// Runs on every LateUpdate while the condition holds. Subclasses destroy
					// themselves to fire only once.
					OnTargetFrame(overflow);
				}
			}
		}
	}

	protected virtual void OnFaceFrame(float overflow) {
	}
}

/** Broadcast message to a callback, it's cheating for callbacks without
 * arguments since we are no supposed to use SendMessage() */
public class BroadcastOnAnimationFrame : AnimationFrameEvent {
	public string callback;

	protected override void OnTargetFrame(float overflow) {
		// An empty callback name sends nothing, but the component is still removed.
		if(!string.IsNullOrEmpty(callback)) {
			Messenger.Broadcast(callback, MessengerMode.DONT_REQUIRE_LISTENER);
		}
		Destroy(this);
	}
}

/** Destroy target component at the specified frame */
public class DestroyComponentOnAnimationFrame : AnimationFrameEvent {
	// the component we want to destroy
	public Component component;
	
	protected override void OnTargetFrame(float overflow) {
		if(null != component) {
			Destroy(component);
		}
		Destroy(this);
	}
}

/** Send message to target during animation at a particular frame */
public class SendMessageOnAnimationFrame : AnimationFrameEvent {
	public GameObject target;
	public string callback;
	
	protected override void OnTargetFrame(float overflow) {
		if(target && !string.IsNullOrEmpty(callback)) {
			// Sends only when both a target and a callback name are set.
			target.SendMessage(callback);
		}
		Destroy(this);
	}
}
