/*
 * Stores the footprint of one building piece for layout.
 */
using UnityEngine;

public class FireBuildingPart : MonoBehaviour
{
	public float width = 4;
	public float height = 4;
}
