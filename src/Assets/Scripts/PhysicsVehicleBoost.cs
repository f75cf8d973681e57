/*
 * Grants a timed speed boost, either by collecting studs or through ForceBoost when collection is
 * off. Studs are counted per parent transform, and a group that reaches five triggers a broadcast
 * "Boost" message and an OnSpeedEvent to this object's components. Each collected stud restarts a
 * timer that clears all counts, so a group must be finished within delayCollect seconds between
 * pickups. StopBoost cancels the timer, clears the counts and asks the components to purge speed
 * effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(PhysicsVehicleSpeedController))]
public class PhysicsVehicleBoost : PhysicsVehicleComponent {

    public float delayCollect = 0.5f;
    public float delayBoost = 3.0f;

    public float forceMultiplier = 2.0f;
    public bool byCollection = true;

    private float forceMulti = 1.0f;
    private float timeBoost;
    private bool studLine = false;
    private bool boost = false;
    /// <summary>
    /// Counts studs picked up per parent transform; each parent acts as one stud line.
    /// </summary>
    private Dictionary<Transform, int> m_studList = new Dictionary<Transform, int>();
    private const int REQUIRED_STUDS = 5;

    private void Awake() {
        // Adds a speed controller at runtime if one is missing, so OnSpeedEvent has a receiver.
        if (null == GetComponent<PhysicsVehicleSpeedController>())
            gameObject.AddComponent<PhysicsVehicleSpeedController>();

        SingletonBehaviour<AudioManager>.instance.AddAudioSource(null, "Audio");
    }

    void OnCollect(Collectable collectable) {
        if (collectable.CompareTag("Stud") && byCollection) {
            // Studs sharing a parent add to the same counter.
            if (m_studList.ContainsKey(collectable.transform.parent))
                m_studList[collectable.transform.parent]++;
            else m_studList.Add(collectable.transform.parent, 1);

            List<Transform> completedStuds = new List<Transform>();

            foreach (KeyValuePair<Transform, int> kv in m_studList) {
                if (kv.Value >= REQUIRED_STUDS)
                    completedStuds.Add(kv.Key);
            }

            // Only one boost is sent even if several groups complete on the same pickup.
            if (completedStuds.Count > 0) {
                Messenger.Broadcast("Boost", MessengerMode.DONT_REQUIRE_LISTENER);
                gameObject.SendMessage("OnSpeedEvent", new SpeedEvent(forceMultiplier, delayBoost), SendMessageOptions.DontRequireReceiver);
            }

            // Completed groups are removed so they cannot trigger again.
            for (int i = 0; i < completedStuds.Count; i++) {
                m_studList.Remove(completedStuds[i]);
            }

            // Restarting the timer means the counts are wiped delayCollect seconds after the
            // latest pickup, not the first.
            StopCoroutine("ClearStudListAfterSeconds");
            StartCoroutine("ClearStudListAfterSeconds", delayCollect);
        }
    }

    public void ForceBoost() {
        // Has an effect only when byCollection is false, so collection mode and forced mode do not
        // both fire.
        if (!byCollection) {
            Messenger.Broadcast("Boost", MessengerMode.DONT_REQUIRE_LISTENER);
            gameObject.SendMessage("OnSpeedEvent", new SpeedEvent(forceMultiplier, delayBoost), SendMessageOptions.DontRequireReceiver);
        }
    }
    
    IEnumerator ClearStudListAfterSeconds(float seconds) {
        yield return new WaitForSeconds(seconds);
        m_studList.Clear();
    }

    /// <summary>
    /// Also stops the pending clear so an earlier timer cannot run after the reset.
    /// </summary>
    public void StopBoost() {
        StopCoroutine("ClearStudListAfterSeconds");
        m_studList.Clear();
        gameObject.SendMessage("PurgeSpeedEffects", SendMessageOptions.DontRequireReceiver);
    }
}
