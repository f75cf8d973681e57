// Stand-in for the Unity community Ocean package's Boyancy (with the game's sink flag): keeps its state.
using UnityEngine;

public class Boyancy : MonoBehaviour
{
	public bool sink;
}
