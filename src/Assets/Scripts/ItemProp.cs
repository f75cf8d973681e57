/*
 * Per-prefab data used when filtering and positioning items on lots.
 */
using UnityEngine;

public class ItemProp : MonoBehaviour
{
	[HideInInspector]
	public string spotID;
	public ItemCategory category;
	public Vector3 offset;
	public int width = 1;
	public int depth = 1;
}
