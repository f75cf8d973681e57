// Stand-in for Unity's DepthOfFieldScatter image effect: keeps its focus target.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class DepthOfFieldScatter : MonoBehaviour
{
	public Transform focalTransform;
}
