/*
 * Holds one public category per vehicle, picked from an eight-value enum.
 */
using UnityEngine;

public class Vehicle : MonoBehaviour
{ 
	public Type type;

	public enum Type
	{
		Land,
		Fly,
		Water,
		LandTrailer,
		Rail,
		RailTrailer,
		Snow,
		Extra,
	}
}
