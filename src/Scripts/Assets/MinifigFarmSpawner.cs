/*
 * On Start, spawns every unlocked minifig except the last newly unlocked one, each inside a copy
 * of the container prefab placed at a random spot in a square around the spawner. If that
 * last-unlocked minifig still exists and is unlocked, it is spawned the same way with a badge
 * above it. The User marker is then cleared, so on the next Start that minifig appears with the
 * others and without a badge. The template prefab is destroyed at the end.
 */
using UnityEngine;

public class MinifigFarmSpawner : MonoBehaviour
{
    public GameObject prefab;
    public GameObject badgePrefab;
    public float radius = 50;

    void Start ()
    {
        GameObject[] objects = MinifigFactory.instance.CreateAllUnlockedExceptThisOne (User.instance.lastMinifigUnlocked);
        for (int i = 0; i < objects.Length; i++) {
            // Offsets are drawn independently in x and z within plus or minus radius, which gives
            // a square area. The y coordinate stays at the spawner's height.
            Vector3 position = this.transform.position + new Vector3 (Random.Range (-radius, radius), 0, Random.Range (-radius, radius));
            GameObject container = Instantiate (prefab, position, Quaternion.identity) as GameObject;
            objects [i].transform.parent = container.transform;
            objects [i].transform.localPosition = Vector3.zero;
            objects [i].transform.localRotation = Quaternion.identity;
        }
        if (MinifigFactory.instance.Exists (User.instance.lastMinifigUnlocked)
            && !string.IsNullOrEmpty (User.instance.lastMinifigUnlocked)
            && User.instance.GetMinifigUnlocked (User.instance.lastMinifigUnlocked)) {
            GameObject obj = MinifigFactory.instance.Create (User.instance.lastMinifigUnlocked);
            Vector3 position = this.transform.position + new Vector3 (Random.Range (-radius, radius), 0, Random.Range (-radius, radius));
            GameObject container = Instantiate (prefab, position, Quaternion.identity) as GameObject;
            GameObject badge = Instantiate (badgePrefab, Vector3.zero, Quaternion.identity) as GameObject;
            badge.transform.parent = container.transform;
            // The badge sits 2 units above the container origin, directly over the minifig.
            badge.transform.localPosition = Vector3.up * 2.0f;
            obj.transform.parent = container.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            User.instance.lastMinifigUnlocked = string.Empty;
        }

        // Runs after all containers have been cloned, so destroying the template does not affect
        // them.
        Destroy (prefab);
    }
}
