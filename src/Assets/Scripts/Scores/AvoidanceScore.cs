/*
 * Awards points for passing an obstacle without touching it. When the track places the object,
 * OnTrackInstantiate adds a child trigger box, and anything leaving that trigger is sent
 * OnScoreEvent with value while the obstacle is still valid. A collision with a Player- or
 * Enemy-tagged collider voids the award and deactivates the detector until OnReset restores both.
 */
using UnityEngine;

public class AvoidanceScore : MonoBehaviour
{
        public int value;

        public Vector3 size = new Vector3(25.0f, 2.0f, 1.0f);

        bool m_valid = true;

        GameObject m_detector;

        void OnTrackInstantiate(TrackDecoration decoration)
        {
                // Detect hits on another track element
                m_detector = new GameObject("Avoidance Detector");
                m_detector.transform.parent = transform;
                m_detector.transform.localPosition = new Vector3(-decoration.offset, 0.0f, 0.0f);
                m_detector.transform.localRotation = Quaternion.identity;
				
                BoxCollider col = m_detector.AddComponent<BoxCollider>();
                col.isTrigger = true;
                col.size = size;
                // Raises the centre by half the height so the box rests on the local ground plane.
                // The default height of 2 gives a centre at y 1 and a box spanning 0 to 2.
                col.center = new Vector3(0.0f, size.y * 0.5f, 0.0f);
        }

        void OnReset()
        {
                m_valid = true;

                if (m_detector)
                        m_detector.SetActive(true);
        }

        void OnCollisionEnter(Collision collision)
        {
                if (collision.collider.tag == "Player" || collision.collider.tag == "Enemy")
                {
                        m_valid = false;
                        m_detector.SetActive(false);
                }
        }

        void OnTriggerExit(Collider other)
        {
                if (m_valid)
                        other.SendMessage("OnScoreEvent", new ScoreEvent("Avoidance", value), SendMessageOptions.DontRequireReceiver);
        }
}
