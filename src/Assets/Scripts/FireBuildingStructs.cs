/*
 * Groups the three prefab variants of one storey.
 */
using UnityEngine;
using System;


[Serializable]
public class FireBuildingFloor
{
	public GameObject left;
	public GameObject center;
	public GameObject right;
}
