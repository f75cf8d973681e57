using UnityEngine;

public class SliderKeyboardInput : MonoBehaviour
{
	public bool disableInIntersection;
}
