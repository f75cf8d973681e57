/*
 * Base for scene components that can forbid a decoration on a track.
 */
using UnityEngine;

public abstract class TrackDecorationBlocker : MonoBehaviour
{
	public abstract bool IsBlocked(Track track, TrackDecoration a);
}
