/*
 * On start, shows the cargo panel if any CargoHold is in the scene, and otherwise shows the timer
 * panel.
 */
using UnityEngine;

public class UIResultsInfo : MonoBehaviour
{
	public GameObject timer;
	public GameObject cargo;
	
	void Start ()
	{
		CargoHold cargoHold = (FindObjectOfType(typeof(CargoHold)) as CargoHold);
		
		if ( null != cargoHold )
		{
			cargo.SetActive(true);
			timer.SetActive(false);
		}
		else
		{
			cargo.SetActive(false);
			timer.SetActive(true);
		}
	}
}
