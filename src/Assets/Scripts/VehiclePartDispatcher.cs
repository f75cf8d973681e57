/*
 * Places vehicle part prefabs at registered spawn points, one per Dispatch call, with the first
 * call made one frame after Start. Spawn points move between an open list of candidates and a
 * close list of recently used points. Each dispatch picks the open point whose summed distance to
 * the close points is largest, instantiates the part there, and returns the oldest close point to
 * the open list once more than two are blocked. A type of -1 means a random vehicle type is taken
 * from the part controller.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class VehiclePartDispatcher : MonoBehaviour {

    /// <summary>
    /// Indexed by the integer value of VehicleType, so the array order must match the enum.
    /// </summary>
    public GameObject[] prefabs;

    private List<VehiclePartSpawn> open = new List<VehiclePartSpawn>();
    private List<VehiclePartSpawn> close = new List<VehiclePartSpawn>();

    /// <summary>
    /// Waits one frame so the first dispatch runs after this frame's other Start calls.
    /// </summary>
    private IEnumerator Start () {
        yield return 0;
        Dispatch();
    }

    public void AddSpawns(VehiclePartSpawn[] spawns) {
        foreach (var spawn in spawns) {
            AddSpawn(spawn);
        }
    }

    public void AddSpawn(VehiclePartSpawn spawn) {
        if (!open.Contains(spawn))
            open.Add(spawn);
    }

    public bool Dispatch() {
        return Dispatch((VehicleType)(-1));
    }

    public bool Dispatch(VehicleType type) {

        if (SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.Completed ||
            SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.ShowVehicleUnlocked) {
            // All vehicles unlocked - dont spawn part
            if (SingletonBehaviour<VehiclePartController>.instance.AllPartsTaken) {
                Debug.LogWarning("Dispatch vehicle part failed! All parts have been collected");
                return false;
            }
        }
        // Check if we have space in the open list
        if (open.Count <= 0) {
            Debug.LogWarning("Dispatch vehicle part failed! No space in open list");
            return false;
        }

        // Shuffling breaks ties at random. With an empty close list every sum is zero, so the
        // first shuffled point wins.
        open.Shuffle();

        float maxDist = 0.0f;
        VehiclePartSpawn newSpawn = open[0];
        foreach (VehiclePartSpawn spawn in open) {
            float dist = 0.0f;
            for (int i = 0; i < close.Count; i++) {
                dist += Vector3.Distance(spawn.transform.position, close[i].transform.position);
            }
            if (dist > maxDist) {
                maxDist = dist;
                newSpawn = spawn;
            }
        }

        if (type == (VehicleType)(-1)) {
            type = SingletonBehaviour<VehiclePartController>.instance.GetRandomVehicleType(true);
        }

        GameObject part = CreatePart(type);
        if (!part) {
            Debug.LogWarning("Dispatch vehicle part failed! Could not Instantiate prefab of type '" + type.ToString() + "'");
            return false;
        }

        open.Remove(newSpawn);
        close.Add(newSpawn);

        part.transform.position = newSpawn.transform.position;

        // For example, after dispatches at A, B and C, A goes back to open and only B and C stay
        // blocked.
        if (close.Count > 2) { // Keep last 2 spawns blocked
            var removingSpawn = close[0];
            close.Remove(removingSpawn);
            open.Add(removingSpawn);
        }

        return true;
    }

    private GameObject CreatePart(VehicleType type) {
        if (type != (VehicleType)(-1) && null != prefabs[(int)type]) {
            return Instantiate(prefabs[(int)type], Vector3.zero, Quaternion.identity) as GameObject;
        }
        return null;
    }
}
