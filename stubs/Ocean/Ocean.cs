// Stand-in for the Unity community Ocean package's Ocean: a flat sea at height 0.
using UnityEngine;

public class Ocean : MonoBehaviour
{
	public float GetWaterHeightAtLocation(float x, float z)
	{
		return 0f;
	}
}
