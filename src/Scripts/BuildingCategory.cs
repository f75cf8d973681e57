/*
 * Building model categories, with Rig as zero and LowPoly as one.
 */
using UnityEngine;

public enum BuildingCategory
{
    Rig = 0,
    LowPoly
}
