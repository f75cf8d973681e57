using UnityEngine;
using System.Collections;

/** Animation for the construction process for a complicated model
 * allows for end-user to rotate the model while it is being built.
 * As such, I can't use the world coordinates because it will make
 * the staggered drop animation for all the piece move at different
 * time unless the camera is stationary.
 * 
 * However, given that this arise mainly from setting a custom
 * m_time attribute on the structure which caused it to appear really
 * fast thus looks like the cameras stay stationary */
public class ConstructionAnimation : MonoBehaviour {
	// relative root to iterate children of
	public Transform root;

	// delay for each child relative to root
	public float delayTime = 0.01f;

	// amount of time the child drop vertically
	public float dropTime = 0.25f;

	// how high to drop up vertically
	public Vector3 dropOffset = new Vector3(0f, 0f, 50f);

	// Whether to play this construction animation on Awake
	public bool playOnAwake = false;

	// this is absolute global time
	public float m_time = 0f;

	// easing applied to the drop of each child
	public Interpolate.EaseType easeType;
	private Interpolate.Function ease;

	// snapshot of initial local position the child transforms
	private Vector3[] m_snapshot;

	// animation speed multiplier
	private float m_timeScale = 1f;
	public float timeScale {
		get { return m_timeScale; }
		set { m_timeScale = value; }
	}

	// the total length of the construction animation in seconds
	public float Length {
		get {
			if(null == root) { return 0f; }
			// For example, 100 children with a 0.01 s delay and a 0.25 s drop give 1.25 s.
			return root.childCount * delayTime + dropTime;
		}
	}

	void Awake () {
		ease = Interpolate.Ease(easeType);

		// Without a root, m_snapshot stays null and Play and PlayReversed return immediately.
		if(null == root) { return; } // don't animate unbuilt clips without root set
		
		// allocate the same number of Vector3 as children
		m_snapshot = new Vector3[root.childCount];
		
		// keep a snapshot of local position for all children under root
		int index = 0;
		// Children are enumerated in sibling order, matching the root.GetChild(i) lookup in
		// UpdatePosition. The child count must stay the same after Awake.
		foreach(Transform child in root) {
			m_snapshot[index] = child.localPosition;
			++index;
		}

		if(playOnAwake) {
			StartCoroutine("Play");
		}
	}
	
	// set local position for each children under root
	void UpdatePosition() {
		// clamp the global animation time between 0 seconds and the overall length of this animation
		m_time = Mathf.Clamp(m_time, 0f, this.Length);
		// Each child starts i * delayTime later. For example, with m_time 0.5 s, child 20 has
		// landed and child 30 is 0.2 s into its drop.
		int numChildren = root.childCount;
		
		for(int i = 0; i < numChildren; ++i) {
			Vector3 dropped = m_snapshot[i] + this.dropOffset;
			Vector3 landed  = m_snapshot[i];

			// delay for this child
			float start = m_time - i * delayTime;

			Transform child = root.GetChild(i);
			// A child whose delay has not yet passed waits at dropOffset above its landed
			// position.
			if(start > 0f) {
				// child reached destination if start time is greater than drop time
				if(start < dropTime) {
					child.localPosition = Vector3.Lerp(dropped, landed, ease(0f, 1f, start, dropTime));
				} else {
					child.localPosition = landed;
				}
			} else {
				// child sits up on top if animation has not been triggered
				child.localPosition = dropped;
			}
		}
	}
	
	public void Stop() {
		// end any coroutine
		StopAllCoroutines();
	}
	
	/// Animate local position of all children transform under root from top to bottom
	public IEnumerator Play() {
		if(null == root) { yield break; }
		// Playback continues from the current m_time, so it can resume after Stop. The final
		// update after the loop snaps every child to its last pose.
		while(m_time < this.Length) {
			this.UpdatePosition();
			yield return 0;
			m_time += Time.deltaTime * m_timeScale;
		}
		this.UpdatePosition();
	}
	
	/// Animate local position of all children transform under root from bottom to top
	public IEnumerator PlayReversed() {
		if(null == root) { yield break; }
		// Runs the drop backwards until m_time reaches 0, lifting the children back to their
		// dropped positions.
		while(m_time > 0f) {
			this.UpdatePosition();
			yield return 0;
			m_time -= Time.deltaTime * m_timeScale;
		}
		this.UpdatePosition();
	}
	
	/// Skip to the end of construction animation
	public void SkipToEnd() {
		// Sets only the time. The children move on the next UpdatePosition, for example from Play.
		m_time = Length;
	}
}
