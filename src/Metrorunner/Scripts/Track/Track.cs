/*
 * Abstract base for every track. It is also a TrackJoint whose GetTrack always returns itself, so
 * one track can act directly as another's joint. Subclasses define geometry and MoveDistance. In
 * Awake the base finds a joint near endPoint and sets previous on the tracks that follow, which
 * Runner uses when moving backward.
 */
using UnityEngine;

public abstract class Track : TrackJoint
{
    public TrackJoint joint;
    [HideInInspector] // difficult to draw and track down without storing this data
    public Track previous = null;

	protected float m_length;

	public float length
	{
		get { return m_length; }
	}

    public virtual bool deadEnd
    {
        // A track is a dead end when it has no joint or its joint is inactive in the hierarchy.
        get { return null == joint || !joint.gameObject.activeInHierarchy; }
    }

	public abstract float GetMax(int index);
    public abstract Vector3 GetPoint(int index, float current, float offset = 0f);
    public abstract Vector3 GetDirection(int index, float current, float offset = 0f);
    public abstract float GetDistance(int index, float current, float offset = 0f);
    /// <summary>
    /// Must place target, update index and current, and return the leftover: positive past the end,
    /// negative before the start, zero inside.
    /// </summary>
    public abstract float MoveDistance(Runner target, float distance, ref int index, ref float current);

    public abstract Vector3 startDirection { get; }
    public abstract Vector3 startPoint { get; }
    public abstract Vector3 endDirection { get; }
    public abstract Vector3 endPoint { get; }
    public abstract int segments { get; }

    protected virtual void Awake()
    {
        // A joint found near endPoint replaces any joint set in the inspector. If none is found,
        // the preset joint is kept.
        LinkToNearbyJoint();
        if (joint != null)
        {
            if (joint is Track)
            {
                (joint as Track).previous = this;
            }
            else
            {
				// When several tracks lead into one joint, each following track's previous ends up
				// as whichever of them ran Awake last.
				foreach (Track ft in joint.connections)
                {
                    if (null != ft)
                    {
                        ft.previous = this;
                    }
                }
            }
        }
    }

    protected virtual void LinkToNearbyJoint()
    {
        // A joint counts when it lies within 0.5 of endPoint and its start direction is under 90°
        // from endDirection. The first match wins.
        Collider[] cols = Physics.OverlapSphere(endPoint, 0.5f, 1 << LayerMask.NameToLayer("Track Joint"));
        foreach (Collider col in cols)
        {
            TrackJoint joint = col.GetComponent<TrackJoint>();
            if (null != joint && Vector3.Angle(endDirection, joint.GetStartDirection()) < 90f)
            {
                this.joint = joint;
                break;
            }
        }
    }

    public override Track GetTrack(float directionWeight)
    {
        return this;
    }

    public override Track[] GetConnections()
    {
        return new Track[] { this };
    }
}
