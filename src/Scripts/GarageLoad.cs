/*
 * Pairs a vehicle category with a vehicle name string.
 */
using UnityEngine;

public struct GarageLoad{
	public VehicleType category;
	public string vehicle;
}
