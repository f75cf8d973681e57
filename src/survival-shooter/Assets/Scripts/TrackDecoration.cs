/*
 * Serializable placement of one decoration: segment index, 0–1 position along that segment,
 * sideways offset, template, and the spawned object if any.
 */
using UnityEngine;

[System.Serializable]
public class TrackDecoration
{
	public float offset;
	public int index;
	public float position;
	
	public TrackDecorationTemplate template;
	
	public GameObject obj;

	public TrackDecoration(TrackDecorationTemplate template = null)
	{
		this.template = template;
	}

	/// <summary>
	/// Sizes fall back to 1 when there is no template.
	/// </summary>
	public float width {
		get { return template ? template.width : 1f; }
	}
		      
	public float length {
		get { return template ? template.length : 1f; }
	}
		
	public float height {
		get { return template ? template.height : 1f; }
	}
}
