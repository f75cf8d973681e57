// Stand-in for Unity's DepthOfFieldScatter image effect: keeps its focus settings.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class DepthOfFieldScatter : MonoBehaviour
{
	public float focalLength = 10f;
	public float focalSize = 0.05f;
	public float aperture = 11.5f;
	public Transform focalTransform;
	public float maxBlurSize = 2f;
}
