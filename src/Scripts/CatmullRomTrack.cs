/*
 * Builds a Catmull-Rom spline through the child transforms, sampled slices times and optionally
 * closed by loop, for the sliced track.
 */
using UnityEngine;
using System.Collections.Generic;

public class CatmullRomTrack : SlicedTrack {

	public bool loop = false;

	protected override void Awake () {
		// Points are computed before base.Awake; the returned array is not kept here.
		RecomputePoints();
		base.Awake();
	}

	public override Vector3[] RecomputePoints() {
		var controlPoints = this.transform.GetListComponentsInChildren<Transform>();
		controlPoints.Remove(this.transform);
		Vector3[] newPoints;
		if (controlPoints.Count > 0) {
			var newPointsList = new List<Vector3>(Interpolate.NewCatmullRom(controlPoints.ToArray(), slices, loop));
			newPoints = newPointsList.ToArray();
		} else {
			newPoints = new Vector3[0];
		}
		return newPoints;
	}

}
