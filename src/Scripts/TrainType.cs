using UnityEngine;

public enum TrainType
{
	Passenger_A = 1 << 0,
	Freigth_A = 1 << 1
}
