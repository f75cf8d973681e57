/*
 * Fades a UIPanel in as the main camera approaches. Alpha is 0 at startDistance and 1 at
 * endDistance or closer; for example, 200 and 100 give 0.5 at 150. Farther than startDistance,
 * alpha is left unchanged.
 */
using UnityEngine;

public class UIFadeWhenFarCamera : MonoBehaviour {

	public float startDistance = 200f;
	public float endDistance = 100f;
	float m_range;
	UIPanel m_panel;

	void Start () {
		m_panel = GetComponent<UIPanel>();
		m_range = startDistance - endDistance;
	}

	void LateUpdate(){
		if(Camera.main){
			float distance = Vector3.Distance(Camera.main.transform.position, transform.position);
			if(distance <= startDistance)
				m_panel.alpha = Mathf.Clamp01((m_range - (distance - endDistance))/ m_range);
		}
	}
}
