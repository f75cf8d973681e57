/*
 * Models one track piece as a circular arc or straight run turning about its own up axis. It runs
 * from a start point (the link if set, else this transform) to the hidden child control that marks
 * the end. Either Calculate overload fills the shared state: center, radius, signed angle, length,
 * the straight flag and the control's pose. One overload works from angle and length, the other
 * from an end position, and the sampling methods then read that state. While playing, the start
 * getters return the values cached by the last Calculate; in the editor they read the transforms
 * live.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Arc : MonoBehaviour {
	public Transform control;
	public float roll;

	[SerializeField]
	Transform m_link;

	[SerializeField]
	float m_radius;

	[SerializeField]
	float m_angle;

	[SerializeField]
	float m_length;

	[SerializeField]
	Vector3 m_center;

	[SerializeField]
	Vector3 m_normal;

	[SerializeField]
	bool m_straight;

	Vector3 m_startDirection;
	Vector3 m_startPoint;
	Vector3 m_right;
	/// <summary>
	/// This is 1 at zero roll and falls to 0 at ±90 degrees or beyond, so roll 45 gives 0.5. It
	/// splits radiusOffset between changing the radius and shifting samples along the axis crossing
	/// the start direction and the normal.
	/// </summary>
	float m_rollModifier;

	public Transform link {
		get { return m_link; }
		set {
			// Snaps this transform onto the link, facing the link's forward, then rolls about its
			// own forward by roll degrees.
			m_link = value;
			
			if (m_link) {
				transform.position = m_link.position;
				transform.rotation = Quaternion.LookRotation(m_link.forward);
				transform.Rotate(Vector3.forward * roll, Space.Self);
			}
		}
	}
	
	public Vector3 center {
		get { return m_center; }
	}

	public float radius {
		get { return m_radius;	}
	}

	public float angle {
		get { return m_angle; }
	}

	public float length {
		get { return m_length; }
	}

	public Vector3 startDirection {
		get { return Application.isPlaying ? m_startDirection : (m_link ? m_link.forward : transform.forward); }
	}

	public Vector3 startPoint {
		get { return Application.isPlaying ? m_startPoint : (m_link ? m_link.position : transform.position); }
	}

	public Vector3 right {
		get { return Application.isPlaying ? m_right : transform.right; }
	}

	public Vector3 endDirection {
		get { return control.forward; }
	}

	public Vector3 endPoint {
		get { return control.position; }
	}

	public bool straight {
		get { return m_straight; }
	}

	public void OnEnable() {
		// A missing control is created 10 units ahead and measured from that position. The
		// angle-and-length overload then always rebuilds the state from the stored values and
		// places the control.
		if (null == control) {
			control = new GameObject("Control").transform;
			control.hideFlags = HideFlags.HideInHierarchy;
			control.parent = transform;
			control.position = transform.position + transform.forward * 10f;
			control.rotation = Quaternion.LookRotation(transform.forward);
			Calculate(control.position);
		}

		Calculate(m_angle, m_length);
	}

	public void Calculate(float angle, float length) {
		m_startDirection = m_link ? m_link.forward : transform.forward;
		m_startPoint = m_link ? m_link.position : transform.position;
		m_right = transform.right;

		m_angle = Mathf.Clamp(angle, -360, 360);
		m_length = Mathf.Abs(length);

		m_normal = -right;
		// The radius is signed. For example, angle 90 with length 10 gives 10 / 1.571 ≈ 6.37, and
		// angle -45 gives ≈ -12.73. A negative radius puts the center on the other side, since the
		// center lies at startPoint + right * radius.
		m_radius = m_angle == 0 ? 0 : m_length / (m_angle * Mathf.Deg2Rad);
		m_center = startPoint + -m_normal * m_radius;

		if (m_angle == 0) {
			control.position = startPoint + startDirection * m_length;
			control.rotation = Quaternion.LookRotation(startDirection);
			m_straight = true;
		} else {
			control.position = PointAtDistance(m_length);
			Vector3 direction = Vector3.Cross((m_center - control.position).normalized, transform.up) * Mathf.Sign(angle);

			if (direction != Vector3.zero) {
				control.rotation = Quaternion.LookRotation(direction);
			}

			m_straight = false;
		}

		// pre-calculate something
		m_rollModifier = Mathf.Abs(1f - Mathf.Clamp01(Mathf.Abs(roll) / 90f));
	}

	public void Calculate(Vector3 position) {
		m_startDirection = m_link ? m_link.forward : transform.forward;
		m_startPoint = m_link ? m_link.position : transform.position;
		m_right = transform.right;
	
		control.position = position;
		position = control.localPosition;
		position.y = 0;
		control.localPosition = position;

		Vector3 center = (control.position + startPoint) * 0.5f;
		Vector3 diff = control.position - startPoint;
		float sign = Mathf.Sign(MathUtil.SignedDotProduct(startDirection, diff, transform.up));
		Vector3 direction = Vector3.Cross(transform.up, diff).normalized * sign;
		m_normal = -right * sign;
		m_center = Vector3.zero;
			
		// The center is taken where the line from the start along -m_normal meets the
		// perpendicular bisector of the chord. If the call returns false, the piece becomes
		// straight and its length is the chord length.
		if (MathUtil.ClosestPointsOnTwoLines(out m_center, out m_center, startPoint, -m_normal, center, direction)) {
			Vector3 vectorToEnd = control.position - m_center;
			m_radius = Vector3.Distance(startPoint, m_center);
			// Vector3.Angle only gives 0 to 180, so a second side test switches to 360 minus it
			// for arcs past a half circle, before the sign is applied.
			m_angle = Vector3.Angle(vectorToEnd, m_normal);
		
			if (Mathf.Sign(MathUtil.SignedDotProduct(m_normal * sign, diff, transform.up)) < 0f) {
				m_angle = 360f - m_angle;
			}

			m_angle *= sign;
			m_length = Mathf.Abs(m_angle * Mathf.Deg2Rad * m_radius);
			control.rotation = Quaternion.LookRotation(Vector3.Cross((m_center - control.position).normalized, transform.up) * sign);
			m_straight = false;
		} else {
			m_radius = 0;
			m_angle = 0;
			m_length = diff.magnitude;
			control.rotation = Quaternion.LookRotation(startDirection);
			m_straight = true;
		}
	}

	public float Length(float radiusOffset = 0f) {
		if (m_straight) {
			return m_length;
		}
		
		// For example, angle 90, radius 10 and offset 2 at zero roll give radius 8 and a length of
		// about 12.57.
		float radius = m_radius - (radiusOffset * m_rollModifier);
		return Mathf.Abs(m_angle * Mathf.Deg2Rad * radius);
	}

	public float DistanceAtAngle(float angle, float radiusOffset = 0f) {
		float radius = m_radius - (radiusOffset * m_rollModifier);
		return Mathf.Abs(angle * Mathf.Deg2Rad * radius);
	}

	public float AngleAtDistance(float distance, float radiusOffset = 0f) {
		float radius = m_radius - (radiusOffset * m_rollModifier);
		float totalLength = Mathf.Abs(m_angle * Mathf.Deg2Rad * radius);
		// Distances past the end clamp to the full angle, and negative ones clamp to zero.
		float normal = Mathf.Clamp01(distance / totalLength);
		return normal * m_angle;
	}

	public Vector3 PointAtDistance(float distance, float radiusOffset = 0f) {
		Vector3 normalOffset = radiusOffset == 0 ? Vector3.zero : Vector3.Cross(startDirection, m_normal) * radiusOffset * (1f - m_rollModifier);
		
		if (m_straight) {
			return startPoint + startDirection * distance + right * (radiusOffset * m_rollModifier) + normalOffset;
		} else {
			return PointAtAngle(AngleAtDistance(distance, radiusOffset), radiusOffset);
		}
	}
	
	public Vector3 PointAtAngle(float angle, float radiusOffset = 0f) {
		Vector3 normalOffset = radiusOffset == 0 ? Vector3.zero : Vector3.Cross(startDirection, m_normal) * radiusOffset * (1f - m_rollModifier);

		float radius = m_radius - (radiusOffset * m_rollModifier);
		// In the angle-and-length case, angle 0 lands exactly on the start point for either sign
		// of radius, because the center sits at start + right * radius.
		Vector3 p = Quaternion.AngleAxis(angle, transform.up) * m_normal;
		return m_center + p.normalized * radius + normalOffset;
	}

	public Vector3 DirectionAtAngle(float angle, float radiusOffset = 0f) {
		Vector3 p = Quaternion.AngleAxis(angle, transform.up) * m_normal;
		return Vector3.Cross(transform.up, p);
	}
}
