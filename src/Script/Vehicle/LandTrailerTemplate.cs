using UnityEngine;

public class LandTrailerTemplate : MonoBehaviour
{
	public LandTrailerType type;
}
