/*
 * Manages a road tile's traffic and pedestrian connections on each of its four sides. Awake passes
 * the road's decoration layer to every child TrackDecorationContainer, and Start applies the
 * inspector flags to the joint objects. SetTrafficEnabled and SetPedestriansEnabled work as
 * counters: each call moves every side's count up or down by one, and a side is on only once its
 * count reaches requiredEnables. Joint children are found once by name under "Traffic Joints" or
 * "Pedestrian Joints", then shown or hidden to match the flags. SetLocked freezes all counts and
 * flags.
 */
using System;
using UnityEngine;

public class Road : MonoBehaviour
{
        public Vehicle.Type type;
        public TrackDecorationLayer layer;

        public bool traffic_Top = true;
        public bool traffic_Bottom = true;
        public bool traffic_Right = true;
        public bool traffic_Left = true;

        public bool pedestrians_Top = true;
        public bool pedestrians_Bottom = true;
        public bool pedestrians_Right = true;
        public bool pedestrians_Left = true;

        /// <summary>
        /// Net number of enabling calls a side needs before it switches on. With the default of 1,
        /// a single true turns a side on and a single false turns it off.
        /// </summary>
        public int requiredEnables = 1;

        /// <summary>
        /// While true, both setters return at once and leave counts, flags and joints untouched.
        /// </summary>
        bool m_locked;

        /// <summary>
        /// Slots 0–3 count traffic enables for top, bottom, left and right; slots 4–7 count
        /// pedestrian enables in the same order. Every count starts at zero, so the inspector flag
        /// values last only until the first setter call recomputes them.
        /// </summary>
        int[] m_nbEnabled = new int[8];

        /// <summary>
        /// Cached joint objects, left null until an update finds its container. If the container is
        /// missing the array stays null and the search runs again on the next call.
        /// </summary>
        GameObject[] m_trafficJointObj;
        GameObject[] m_pedestrianJointObj;

        public void Awake()
        {
                TrackDecorationContainer[] containers = GetComponentsInChildren<TrackDecorationContainer>();
                if (containers.Length <= 0)
                {
                        return;
                }
                for (int i = 0; i < containers.Length; ++i)
                {
                        containers[i].layer = layer;
                }
        }

        void Start()
        {
                // Applies the serialized flags before any setter runs, so a road that nobody calls
                // still shows its inspector configuration.
                UpdateTrafficJoints();
                UpdatePedestrianJoints();
        }

        public void SetLocked(bool locked)
        {
                m_locked = locked;
        }

        /// <summary>
        /// Worked example with requiredEnables 2 and a count of 0: true gives 1 (side still off),
        /// true again gives 2 (side on), a third true stays at 2, and one false drops it to 1 (side
        /// off). Left and right default to false, so calls that omit them count those sides down.
        /// </summary>
        public void SetTrafficEnabled(bool flag_Up, bool flag_Down, bool flag_Left = false, bool flag_Right = false)
        {
                if (m_locked)
                        return;

                // Clamping keeps each count between 0 and requiredEnables. Extra false calls on a
                // side already at 0 therefore never have to be cancelled by extra true calls
                // later.
                m_nbEnabled[0] = Mathf.Clamp(m_nbEnabled[0] + (flag_Up ? 1 : -1), 0, requiredEnables);
                m_nbEnabled[1] = Mathf.Clamp(m_nbEnabled[1] + (flag_Down ? 1 : -1), 0, requiredEnables);
                m_nbEnabled[2] = Mathf.Clamp(m_nbEnabled[2] + (flag_Left ? 1 : -1), 0, requiredEnables);
                m_nbEnabled[3] = Mathf.Clamp(m_nbEnabled[3] + (flag_Right ? 1 : -1), 0, requiredEnables);
					
                traffic_Top = m_nbEnabled[0] >= requiredEnables;
                traffic_Bottom = m_nbEnabled[1] >= requiredEnables;
                traffic_Left = m_nbEnabled[2] >= requiredEnables;
                traffic_Right = m_nbEnabled[3] >= requiredEnables;

                UpdateTrafficJoints();
        }

        /// <summary>
        /// Same counting as SetTrafficEnabled, using slots 4–7, and it refreshes the pedestrian
        /// joints instead.
        /// </summary>
        public void SetPedestriansEnabled(bool flag_Up, bool flag_Down, bool flag_Left = false, bool flag_Right = false)
        {
                if (m_locked)
                        return;

                m_nbEnabled[4] = Mathf.Clamp(m_nbEnabled[4] + (flag_Up ? 1 : -1), 0, requiredEnables);
                m_nbEnabled[5] = Mathf.Clamp(m_nbEnabled[5] + (flag_Down ? 1 : -1), 0, requiredEnables);
                m_nbEnabled[6] = Mathf.Clamp(m_nbEnabled[6] + (flag_Left ? 1 : -1), 0, requiredEnables);
                m_nbEnabled[7] = Mathf.Clamp(m_nbEnabled[7] + (flag_Right ? 1 : -1), 0, requiredEnables);

                pedestrians_Top = m_nbEnabled[4] >= requiredEnables;
                pedestrians_Bottom = m_nbEnabled[5] >= requiredEnables;
                pedestrians_Left = m_nbEnabled[6] >= requiredEnables;
                pedestrians_Right = m_nbEnabled[7] >= requiredEnables;

                UpdatePedestrianJoints();
        }

        void UpdateTrafficJoints()
        {
                // road joints only affect non-sidewalks
                if (type != Vehicle.Type.Land)
                        return;
					
                // The children are read only once. Joints added under the container after the
                // first call are never seen.
                if (m_trafficJointObj == null)
                {
                        Transform jointTransform = transform.Find("Traffic Joints");
                        if (null == jointTransform) return;
                        m_trafficJointObj = new GameObject[jointTransform.childCount];
                        for (int i = 0; i < m_trafficJointObj.Length; i++)
                        {
                                m_trafficJointObj[i] = jointTransform.GetChild(i).gameObject;
                        }
                }

                for (int i = 0; i < m_trafficJointObj.Length; i++)
                {
                        // A joint matches either its side name or a lettered alias: A is top, B is
                        // bottom, C is left and D is right. Joints with any other name are left
                        // alone. The activeSelf check skips SetActive when the state is already
                        // right.
                        if (m_trafficJointObj[i].name == "Joint_Top" || (m_trafficJointObj[i].name == "Joint_A"))
                        {
                                if (m_trafficJointObj[i].activeSelf != traffic_Top)
                                {
                                        m_trafficJointObj[i].SetActive(traffic_Top);
                                }
                        }
                        else if (m_trafficJointObj[i].name == "Joint_Bottom" || (m_trafficJointObj[i].name == "Joint_B"))
                        {
                                if (m_trafficJointObj[i].activeSelf != traffic_Bottom)
                                {
                                        m_trafficJointObj[i].SetActive(traffic_Bottom);
                                }
                        }
                        else if (m_trafficJointObj[i].name == "Joint_Left" || (m_trafficJointObj[i].name == "Joint_C"))
                        {
                                if (m_trafficJointObj[i].activeSelf != traffic_Left)
                                {
                                        m_trafficJointObj[i].SetActive(traffic_Left);
                                }
                        }
                        else if (m_trafficJointObj[i].name == "Joint_Right" || (m_trafficJointObj[i].name == "Joint_D"))
                        {
                                if (m_trafficJointObj[i].activeSelf != traffic_Right)
                                {
                                        m_trafficJointObj[i].SetActive(traffic_Right);
                                }
                        }
                }
        }

        public void UpdatePedestrianJoints()
        {
                // sidewalk joints only affect roads
                if (type != Vehicle.Type.Land)
                        return;

                // Follows UpdateTrafficJoints, but for the "Pedestrian Joints" container, and it
                // also returns early for any type other than Land.
                if (m_pedestrianJointObj == null)
                {
                        Transform jointTransform = transform.Find("Pedestrian Joints");
                        if (null == jointTransform) return;
                        m_pedestrianJointObj = new GameObject[jointTransform.childCount];
                        for (int i = 0; i < m_pedestrianJointObj.Length; i++)
                        {
                                m_pedestrianJointObj[i] = jointTransform.GetChild(i).gameObject;
                        }
                }

                for (int i = 0; i < m_pedestrianJointObj.Length; i++)
                {
                        if (m_pedestrianJointObj[i].name == "Joint_Top" || (m_pedestrianJointObj[i].name == "Joint_A_Sidewalk"))
                        {
                                if (m_pedestrianJointObj[i].activeSelf != pedestrians_Top)
                                {
                                        m_pedestrianJointObj[i].SetActive(pedestrians_Top);
                                }
                        }
                        else if (m_pedestrianJointObj[i].name == "Joint_Bottom" || (m_pedestrianJointObj[i].name == "Joint_B_Sidewalk"))
                        {
                                if (m_pedestrianJointObj[i].activeSelf != pedestrians_Bottom)
                                {
                                        m_pedestrianJointObj[i].SetActive(pedestrians_Bottom);
                                }
                        }
                        else if (m_pedestrianJointObj[i].name == "Joint_Right" || (m_pedestrianJointObj[i].name == "Joint_C_Sidewalk"))
                        {
                                if (m_pedestrianJointObj[i].activeSelf != pedestrians_Right)
                                {
                                        m_pedestrianJointObj[i].SetActive(pedestrians_Right);
                                }
                        }
                        else if (m_pedestrianJointObj[i].name == "Joint_Left" || (m_pedestrianJointObj[i].name == "Joint_D_Sidewalk"))
                        {
                                if (m_pedestrianJointObj[i].activeSelf != pedestrians_Left)
                                {
                                        m_pedestrianJointObj[i].SetActive(pedestrians_Left);
                                }
                        }
                }
        }
}
