/*
 * Samples an eased Bezier curve through the child transforms, using slices samples, for the sliced
 * track; with no children it returns an empty array.
 */
using UnityEngine;
using System.Collections.Generic;

public class BezierTrack : SlicedTrack {

	public Interpolate.EaseType easeType;

	public override Vector3[] RecomputePoints() {
		var controlPoints = this.transform.GetListComponentsInChildren<Transform>();
		controlPoints.Remove(this.transform);
		Vector3[] newPoints;
		if (controlPoints.Count > 0) {
			var newPointsList = new List<Vector3>(Interpolate.NewBezier(Interpolate.Ease(easeType), controlPoints.ToArray(), slices));
			newPoints = newPointsList.ToArray();
		} else {
			newPoints = new Vector3[0];
		}
		return newPoints;
	}
}
