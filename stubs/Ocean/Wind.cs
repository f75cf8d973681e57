// Stand-in for the Unity community Ocean package's Wind: keeps its wave scale.
using UnityEngine;

public class Wind : MonoBehaviour
{
	public float waveSacale = 1f;
}
