/*
 * On Start, searches the "Track Joint" layer within radius for a TrackJoint whose start direction
 * is under 90° from this object's forward. It puts the Runner on the track that joint returns for
 * the current directionWeight. The first match wins.
 */
using UnityEngine;

public class LinkToJointOnStart : MonoBehaviour
{
    public float radius = 1f;

    void Start()
    {
        Runner runner = gameObject.GetComponent<Runner>();
        Collider[] cols = Physics.OverlapSphere(transform.position, radius, 1 << LayerMask.NameToLayer("Track Joint"));
        foreach (Collider col in cols)
        {
            TrackJoint joint = col.GetComponent<TrackJoint>();
            if (null != joint && Vector3.Angle(transform.forward, joint.GetStartDirection()) < 90f)
            {
                runner.track = joint.GetTrack(runner.directionWeight);
                break;
            }
        }
    }
}
