/*
 * Marks a scene object with the BuildingGroup it belongs to.
 */
using UnityEngine;

public class BuildingProp : MonoBehaviour {
	public BuildingGroup buildingGroup;
}
