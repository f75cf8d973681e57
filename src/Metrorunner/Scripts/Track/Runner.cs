/*
 * Tracks where an object sits on a chain of tracks: the current track, the index and current
 * distance handed to it, and running totals. Move passes distance to the track's MoveDistance,
 * which places the transform and returns the leftover. A positive leftover continues through the
 * track's joint, which picks the next track by directionWeight, or ends at a dead end. A negative
 * leftover moves to the previous track. The loop repeats until a track absorbs the rest. onMove
 * and onJump report progress and track switches.
 */
using UnityEngine;

public delegate void MoveDelegate(float amount);
public delegate void JumpDelegate(Track origin, Track destination, bool jumpToJoint);

public class Runner : MonoBehaviour
{
    public Track track;
    public float offset = 0f;
    public bool jumpTracks = true;
    public bool updateRotationX = true;
    public bool updateRotationY = true;
    public bool updateRotationZ = true;
    public float startDistance = 0f;

    public float m_directionWeight = 0f;
    public float m_lastDirectionWeight = 0f;

    public event MoveDelegate onMove;
    public event JumpDelegate onJump;

	private float m_totalDistance = 0f;
	private float m_trackDistance = 0f;
	private float m_remaining = 0f;
    private bool m_end = false;
    private int m_index = 0;
    private float m_current = 0f;

    public float directionWeight
    {
        get
        {
            return m_directionWeight;
        }
        set
        {
            // Only a nonzero weight is remembered. After setting 1, then 0, then -1,
            // lastDirectionWeight is 1.
            if (m_directionWeight != 0f)
                m_lastDirectionWeight = m_directionWeight;
            m_directionWeight = value;
        }
    }

    public float lastDirectionWeight
    {
        get
        {
            return m_lastDirectionWeight;
        }
        set
        {
            m_lastDirectionWeight = value;
        }
    }

    public int index
    {
        get { return m_index; }
    }

    public float current
    {
        get { return m_current; }
    }

    public float trackDistance
    {
        get { return m_trackDistance; }
    }

    public float totalDistance
    {
        get { return m_totalDistance; }
    }

    public float remaining
    {
        get { return m_remaining; }
        set { m_remaining = value; }
    }

    public bool endOfTrack
    {
        get { return m_end; }
    }
	
	void Awake ()
	{
        Reset();
	}

    void Start()
    {
        // Moving by startDistance in Start places the runner on its track immediately.
        Move(startDistance);
    }

    public void Reset()
    {
        m_index = 0;
        m_current = 0f;
        m_remaining = 0;
        m_end = false;
    }
	
	public void Move (float distance)
	{
        if (!track) return;

		m_totalDistance += distance;
		m_remaining += distance;
		m_trackDistance += distance;

        // store rotation components to reapply
        Vector3 ang = transform.rotation.eulerAngles;

        // move through each track
        while (track && (m_remaining = track.MoveDistance(this, m_remaining, ref m_index, ref m_current)) != 0f)
        {
            // our movement ended in a bigger distance
            if (m_remaining > 0f)
            {
                // move track notification
                if (onMove != null)
                    onMove(distance - m_remaining);
                // reset track values
                m_index = 0;
                m_current = 0f;
                // distance is zeroed so the final onMove after the loop does not fire again after
                // a track switch.
                distance = 0f;
                // Distance on the new track starts at the carried-over amount.
                m_trackDistance = m_remaining;

                // attempt to jump joints opposed to ending movement
                if (jumpTracks && track.joint != null)
                {
                    JumpToJoint(track.joint);
                }
                else
                {
                    SendMessage("EndOfTrack", track, SendMessageOptions.DontRequireReceiver);
                    // A null track ends the loop and sets endOfTrack.
                    track = null;
                }

                // ending because end of track
                if (null == track)
                    m_end = true;
            }
            else
            if (m_remaining < 0f)
            {
                // move track notification
                if (onMove != null)
                    onMove(distance - m_remaining);
                // reset track values
                m_index = int.MaxValue;
                // int.MaxValue tells the previous track's MoveDistance to start from its far end.
                m_current = 0f;
				distance = 0f;

				// can continue in a negative direction
				if (null != track.previous)
				{
					Track origin = track;
					track = track.previous;
                    // A previous track of length 20 with -3 remaining gives a trackDistance of 17.
                    m_trackDistance = track.length + m_remaining;
                    if (onJump != null)
                        onJump(origin, track, false);
				}
				else
				{
					// end at track start
                    m_index = 0;
                    // With no previous track, the runner stays at the track start and the leftover
                    // distance is dropped.
                    m_current = 0f;
					m_trackDistance = 0f;
					m_remaining = 0f;
				}
            }
        }

        // reapply updated rotation components
        Vector3 ang2 = transform.rotation.eulerAngles;
        // Locked axes get their angles from before the move, undoing what the tracks set on them.
        if (!updateRotationX) ang2.x = ang.x;
        if (!updateRotationY) ang2.y = ang.y;
        if (!updateRotationZ) ang2.z = ang.z;
        transform.rotation = Quaternion.Euler(ang2);

        // movement completed notification
        if (distance != 0f && onMove != null)
            onMove(distance - m_remaining);
	}

    /// <summary>
    /// The joint chooses the next track from directionWeight, and onJump reports the switch with
    /// jumpToJoint set to true.
    /// </summary>
    public void JumpToJoint(TrackJoint joint)
    {
        Track origin = track;
        track = joint.GetTrack(directionWeight);
        if (onJump != null)
            onJump(origin, track, true);
    }
}
