/*
 * Building groups starting at one, so City is 1 and Arctic is 2.
 */
using UnityEngine;

public enum BuildingGroup
{
    City = 1,
    Arctic
}
