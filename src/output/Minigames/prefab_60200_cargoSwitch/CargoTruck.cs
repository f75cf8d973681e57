using UnityEngine;

public class CargoTruck : MonoBehaviour 
{
	public SwitchCargo switchCargo;
}
