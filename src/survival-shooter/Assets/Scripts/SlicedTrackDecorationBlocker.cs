/*
 * Vetoes decorations on its one track whose distance along it, extended by the decoration's full
 * length both ways, overlaps the window from startDistance to startDistance plus length.
 */
using UnityEngine;

public class SlicedTrackDecorationBlocker : TrackDecorationBlocker
{
	public SlicedTrack track;
	public float startDistance;
	public float length = 1f;
		
	public override bool IsBlocked(Track t, TrackDecoration a)
	{
		if (t != track)
			return false;
		
		float p = t.GetDistance(a.index, a.position * track.GetMax(a.index), 0f);
		float ep = p + a.length;
		float sp = p - a.length;

		if (ep > startDistance && ep < startDistance + length)
			return true;

		if (sp > startDistance && sp < startDistance + length)
			return true;

		if (sp <= startDistance && ep >= startDistance + length)
			return true;
		
		return false;
	}
}
