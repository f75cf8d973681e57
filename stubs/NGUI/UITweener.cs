// Stand-in for NGUI's UITweener (Tasharen Entertainment): base of the tweens. Moves a factor from 0 to 1 (or back
// when played in reverse) over its duration each Update; then disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float mFactor;
	float mDirection = 1f;

	void Update()
	{
		mFactor += mDirection * (duration > 0f ? 1f / duration : 1000f) * Time.deltaTime;
		bool finished = mFactor > 1f || mFactor < 0f;
		mFactor = Mathf.Clamp01(mFactor);
		OnUpdate(mFactor);
		if (finished) enabled = false;
	}

	// Plays forward (toward "to") or in reverse (toward "from").
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	protected abstract void OnUpdate(float factor);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.enabled = true;
		return comp;
	}

	// A Begin with no duration jumps to the end at once.
	protected void EndIfInstant()
	{
		if (duration > 0f) return;
		OnUpdate(1f);
		enabled = false;
	}
}
