/*
 * Lists the prefab choices for one building style.
 */
using UnityEngine;

public class FireBuildingTemplate : MonoBehaviour
{
	public GameObject[] bases;
	public FireBuildingFloor[] floors;
	public GameObject[] roofs;
}
