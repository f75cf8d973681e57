/*
 * Switches a vehicle light in response to TurnLight messages. The light starts off, and the first
 * child Light is used when none is assigned.
 */
using UnityEngine;

public class VehicleLight : MonoBehaviour {
	
	public Light light;
	
	void Awake()
	{
		Messenger<bool>.AddListener("TurnLight",OnTurnLight);
			
		if(light == null)
		{
			light = GetComponentInChildren<Light>();
		}
			
		light.enabled = false;
	}
	
	void OnDestroy()
	{
		// Removing the listener here keeps the messenger from calling a destroyed object.
		Messenger<bool>.RemoveListener("TurnLight",OnTurnLight);
	}
	
	void OnTurnLight(bool e)
	{
		light.enabled = e;
	}
}
