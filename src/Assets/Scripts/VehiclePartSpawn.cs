/*
 * A marker component whose transform position serves as a vehicle-part spawn point for the
 * dispatcher.
 */
using UnityEngine;

public class VehiclePartSpawn : MonoBehaviour {
    
}
