/*
 * Places an object at a distance along a SlicedTrack. In the editor it keeps the object at the
 * last point of the span from startDistance over length. At play start it hides its own renderer
 * and can line the track with prefab copies.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ObjectOnTrack : MonoBehaviour {
	public SlicedTrack track;
	public float startDistance;
	public GameObject prefab;
	public float length = 1f;
	public bool buildOnTrack;

	void Start () {
		if(renderer)
			renderer.enabled = false;
		if(null != track){
			var points = track.GetPoints(startDistance, track.length);
			
			if(buildOnTrack && Application.isPlaying)
			for(int index = 0; index < points.Length - 1; index +=5){
				var go = Instantiate(prefab, points[index],
				           Quaternion.LookRotation((points[index] - points[index + 1]).normalized)) as GameObject;
				go.transform.parent = transform;
			}
		}
	}

	void Update(){
		if(!Application.isPlaying){
			if(renderer) renderer.enabled = true;
			UpdatePosition();
		}
	}

	public void UpdatePosition(){
		if(null != track){
			var points = track.GetPoints(startDistance, length);

			if(points.Length > 0)
			transform.position = points[points.Length - 1];
		}
	}
}
