// Stand-in for NGUI's SpringPanel (Tasharen Entertainment): springs its object's local position to target.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;

	void Update()
	{
		// NGUI's spring at its strength of 10: lerp 1% of the remaining way once per elapsed millisecond.
		float t = 1f - Mathf.Pow(0.99f, Mathf.Round(Mathf.Min(Time.deltaTime, 1f) * 1000f));
		Vector3 after = Vector3.Lerp(transform.localPosition, target, t);
		if ((after - target).magnitude < 0.01f) { after = target; enabled = false; }
		transform.localPosition = after;
	}
}
