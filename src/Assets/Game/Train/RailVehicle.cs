/*
 * Measures how far a rail vehicle's body reaches beyond its front and rear axles along z, using
 * the combined bounds of its skinned renderers whose names lack "shadow".
 */
using UnityEngine;

public class RailVehicle : MonoBehaviour {
	public Transform frontAxle;
	public Transform rearAxle;
	float m_frontExtent;
	float m_rearExtent;

	public float frontExtent { get { return m_frontExtent; } }
	public float rearExtent { get { return m_rearExtent; } }

	void Awake() {
		SkinnedMeshRenderer[] renderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		Bounds b = new Bounds(transform.position, Vector3.zero);
		for(int i = 0; i < renderers.Length; i++) {
			if(renderers[i].name.ToLower().Contains("shadow"))
				continue;

			Bounds r = renderers[i].bounds;
			b.Encapsulate(r);
		}

		// For example, extents.z of 6 with the front axle at local z 4 gives 2.
		m_frontExtent = b.extents.z - transform.InverseTransformPoint(frontAxle.position).z;
		m_rearExtent = b.extents.z + transform.InverseTransformPoint(rearAxle.position).z;
	}
}
