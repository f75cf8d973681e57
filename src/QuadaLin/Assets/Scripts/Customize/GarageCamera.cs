/*
 * Moves the camera along a line of length range by easing a 0–1 zoom toward a target zoom. Update
 * turns the moving input into target changes. LateUpdate clamps the target, eases the zoom and
 * translates the camera by the change, so the camera's position is only ever shifted relative to
 * where it is. When rotate is set, the pitch follows the zoom between minAngle and maxAngle.
 */
using UnityEngine;

public class GarageCamera : MonoBehaviour {

	public float sensitivity = 10.0f;
	public float range = 50.0f;
	public float smooth = 1.0f;
	public float upMoving = 0.5f;
	public float minAngle = 20.0f;
	public float maxAngle = 35.0f;

	public bool snap = true;

	public Interpolate.EaseType easeType;
	public Interpolate.Function ease;
	public float initialZoom;

	private float m_zoom = 0.0f;
	private float m_targetZoom = 0.0f;

	private float m_move;
	private bool m_inputEnabled = true;

	public Space space;
	
	public bool rotate = false;
	
	void Awake(){
		m_targetZoom = initialZoom;
		m_zoom = m_targetZoom;
	}
	
	public float zoom{
		get{ return m_zoom; }
	}
	
	public float targetZoom{
		get{ return m_targetZoom; }
	}
	
	public float moving{
		set{ m_move = value; }
	}
	
	public void ZoomBy(float amount){
		m_targetZoom += amount;
	}
	
	public void SetZoom(float amount){
		m_targetZoom = amount;
	}

	public void SetInputEnabled(bool b){
		m_inputEnabled = b;
	}
	
	public void ZoomIn(){ m_targetZoom += Time.deltaTime; }
	
	public void ZoomOut(){ m_targetZoom -= Time.deltaTime; }
	
	void Update(){
		var variance = m_move * sensitivity * Time.deltaTime;
		// With snap, the sign of the input picks the full zoom 1 or 0. Zero input leaves the
		// target untouched. Without snap, the input is added gradually.
		if (snap){
			if (variance < 0)
				SetZoom(0.0f);
			else if (variance > 0)
				SetZoom(1.0f);
		}else{
			ZoomBy(variance);
		}
	}
	
	void LateUpdate () {
		m_targetZoom = Mathf.Clamp01(m_targetZoom);
		upMoving = Mathf.Clamp01(upMoving);
		
		var prevZoom = m_zoom;
		// Only the zoom change times range is applied. For example, zoom going from 0.2 to 0.3
		// with range 50 moves the camera 5 units forward, plus 5 times upMoving upward.
		m_zoom = Mathf.Lerp(m_zoom, m_targetZoom, smooth * Time.deltaTime);
		var amount = (m_zoom-prevZoom)*range;
		
		//handle rotate
		if (rotate){
			var a = Mathf.Lerp(minAngle, maxAngle, m_zoom);
			transform.localRotation = Quaternion.AngleAxis(180, Vector3.up) * Quaternion.AngleAxis(a, Vector3.right);
		}

		//handle up moving
		transform.Translate(amount*Vector3.forward + amount*Vector3.up*upMoving, space);
	}

	void OnDrawGizmos(){
		// The gizmo draws the whole travel line around the current point, range times zoom behind
		// it and range times (1 - zoom) ahead of it.
		initialZoom = Mathf.Clamp01(initialZoom);
		var zoom = Application.isPlaying ? m_zoom : initialZoom;
		var src = transform.position - transform.forward * range * zoom;
		var dst = transform.position + transform.forward * range * (1.0f-zoom);
		Gizmos.DrawWireSphere(src, 0.5f);
		Gizmos.DrawLine(src, dst);
		Gizmos.DrawWireSphere(dst, 0.5f);
	}
}
