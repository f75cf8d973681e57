/*
 * Ways cargo can be loaded: by farmer, forklift or crane.
 */
using UnityEngine;

public enum CargoLoadingType
{
    Farmer,
    Forklift,
    Crane
}
