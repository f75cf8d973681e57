using UnityEngine;

public class CargoTemplate : MonoBehaviour
{
	public CargoType type;
}
