/*
 * Base for lane components: a width, and repositioning from an offset.
 */
using UnityEngine;

public abstract class LaneMover : MonoBehaviour {

	public float width = 3.0f;

	public abstract void RecalculatePositionFromOffset(float offset);
}
