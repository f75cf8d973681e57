/*
 * Scene object for one mission: Initialize tags the given data with its neighborhood, and
 * CompleteMission hands that data to MissionController and then destroys this object.
 */
using UnityEngine;

public class Mission : MonoBehaviour
{
    public MissionData data;

    public void Initialize(string neighborhoodId, MissionData data)
    {
        this.data = data;
        this.data.neighborhoodId = neighborhoodId;
    }

    public void CompleteMission()
    {
        SingletonBehaviour<MissionController>.instance.CompleteMission(data);

        Destroy(gameObject);
    }
}
