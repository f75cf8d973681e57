/*
 * Gives fuel only once: the first collider with a FuelGauge that enters the trigger receives
 * amount, and later entries are ignored.
 */
using UnityEngine;

public class FuelPickup : MonoBehaviour
{
	public float amount = 5f;
	
	private bool m_exhausted = false;
	
	void OnTriggerEnter(Collider other)
	{
		if(!m_exhausted)
		{
			FuelGauge fuelGauge = other.GetComponent<FuelGauge>();
			if(!fuelGauge)
			{
				return;
			}
			
			fuelGauge.AddFuel(amount);
			m_exhausted = true;
		}
	}
}
