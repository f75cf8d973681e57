/*
 * Handler signature taking a single BuildingLot argument and returning nothing.
 */
using UnityEngine;

public delegate void BuildingLotChangedDelegate(BuildingLot lot);
