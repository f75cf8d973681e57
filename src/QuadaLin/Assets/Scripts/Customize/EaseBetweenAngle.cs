using UnityEngine;
using System.Collections;

public class EaseBetweenAngle : MonoBehaviour {

	public Interpolate.EaseType easeType;
	public float minAngle = 0.0f;
	public float maxAngle = 90.0f;
	public float duration = 1.0f;
	public Vector3 axis = Vector3.up;
	public bool inverseAngle = false;

	private Interpolate.Function m_ease;
	private Quaternion m_initialRotation;
	private float m_angle;
	private bool m_open = false;

	public float CurrentAngle {
		get { return m_angle; }
	}

	void Awake(){
		m_ease = Interpolate.Ease(easeType);
		m_initialRotation = transform.localRotation;
		m_angle = minAngle;
		transform.localRotation = Quaternion.AngleAxis(m_angle, axis) * m_initialRotation;
	}

	public void OnClick(){
		m_open = !m_open;
		float target = m_open ? (inverseAngle ? -maxAngle : maxAngle) : minAngle;
		StopCoroutine("Turn");
		StartCoroutine("Turn", target);
	}

	IEnumerator Turn(float target){
		float start = m_angle;
		float time = 0.0f;
		while(time < duration){
			time = Mathf.Clamp(time + Time.deltaTime, 0, duration);
			m_angle = m_ease(start, target - start, time, duration);
			transform.localRotation = Quaternion.AngleAxis(m_angle, axis) * m_initialRotation;
			yield return 0;
		}
		m_angle = target;
		transform.localRotation = Quaternion.AngleAxis(m_angle, axis) * m_initialRotation;
	}
}
