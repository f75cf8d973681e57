/*
 * What a bubble shows: nothing, a minifig or a garage.
 */
using UnityEngine;

public enum BubbleContent {
	None,
	Minifig,
	Garage
}
