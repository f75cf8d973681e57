/*
 * Train kinds as bit flags, where ToIndex counts right shifts, so Passenger_A gives 0 and
 * Freigth_A gives 1.
 */
using UnityEngine;

public enum TrainType
{
	Passenger_A = 1 << 0,
	Freigth_A = 1 << 1
}

public static class TrainTypeExtensions
{
	public static int ToIndex(this TrainType type)
	{
		int index = 0;
		for (int value = (int)type; value > 1; value >>= 1)
			index++;
		return index;
	}
}
