/*
 * Sits beside a Neighborhood and exposes its id and unlocked state through the reference fetched
 * in Awake. It also keeps a counter per job type, indexed by JobType.ToIndex().
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Neighborhood))]
public class MissionSpawn : MonoBehaviour
{
    Neighborhood neighborhood;
    public Transform spawnPoint;

    public string neighborhoodId
    {
        get { return neighborhood.neighborhoodId; }
    }

    public bool IsUnlocked
    {
        get { return neighborhood.unlocked; }
    }

    void Awake()
    {
        neighborhood = this.gameObject.GetComponent<Neighborhood>();
    }

    int[] buildingType = new int[Enum.GetValues(typeof(JobType)).Length];

    void AddBuilding(JobType type)
    {
        buildingType[type.ToIndex()]++;
    }

    void RemoveBuilding(JobType type)
    {
        buildingType[type.ToIndex()]--;
    }

    public int GetNumberBuildings(int index)
    {
        return buildingType[index];
    }
}
