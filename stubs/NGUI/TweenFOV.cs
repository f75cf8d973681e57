// Stand-in for NGUI's TweenFOV (Tasharen Entertainment): tweens a camera's field of view.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class TweenFOV : UITweener
{
	public float from;
	public float to;

	public float fov { get { return GetComponent<Camera>().fieldOfView; } set { GetComponent<Camera>().fieldOfView = value; } }

	protected override void OnUpdate(float factor) { fov = from * (1f - factor) + to * factor; }

	public static TweenFOV Begin(GameObject go, float duration, float to)
	{
		TweenFOV comp = Begin<TweenFOV>(go, duration);
		comp.from = comp.fov;
		comp.to = to;
		comp.EndIfInstant();
		return comp;
	}
}
