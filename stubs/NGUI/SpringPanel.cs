// Stand-in for NGUI's SpringPanel (Tasharen Entertainment): springs its object's local position to target.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		// NGUI's spring: lerp 0.001 * strength of the remaining way once per elapsed millisecond.
		float t = 1f - Mathf.Pow(1f - 0.001f * strength, Mathf.Round(Mathf.Min(Time.deltaTime, 1f) * 1000f));
		Vector3 after = Vector3.Lerp(transform.localPosition, target, t);
		if ((after - target).magnitude < 0.01f) { after = target; enabled = false; }
		transform.localPosition = after;
	}
}
