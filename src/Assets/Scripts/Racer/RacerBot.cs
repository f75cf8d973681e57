/*
 * Drives the AI opponent along the Runner track with the same cornering force model as Racer, but
 * without input. On curved arcs it accelerates in proportion to the grip left and brakes when
 * force exceeds grip or accelerate is off, so its speed hovers near the cornering limit. Slip past
 * 0.5 sends Derail, and OnDerail and OnRerail turn control off and on.
 */
using UnityEngine;

[RequireComponent (typeof (Runner))]
public class RacerBot : MonoBehaviour {

	public float maxSpeed = 100;
	public float acceleration = 30;
	public float deceleration = 30;
	public float grip = 200;
	public float rotationSmooth = 5;
	public float maxAngle = 70;

	Runner m_runner;
	float m_speed;
	float m_slip;

	float m_angle;

	bool m_control = true;
	bool m_accelerate = true;

	public float speed {
		get { return m_speed; }
	}

	public bool accelerate {
		get { return m_accelerate; }
		set { m_accelerate = value; }
	}

	void Awake() {
		m_runner = GetComponent<Runner>();
	}
	
	void FixedUpdate() {
		if(m_control) {
			// Clamping happens before the move, so this step's speed change takes effect on the
			// next step.
			m_speed = Mathf.Clamp(m_speed, 0, maxSpeed);
			
			m_runner.Move(m_speed * Time.fixedDeltaTime);
			
			if(m_runner.track is ArcTrack) {
				
				ArcTrack arcTrack = (ArcTrack) m_runner.track;
				
				Arc currentArc = arcTrack.arcs[m_runner.index];
				
				float coef = Mathf.Abs (1 - Mathf.Clamp01(Mathf.Abs(currentArc.roll) / 90));
				
				float radius = Mathf.Abs(currentArc.radius - m_runner.offset * coef);
				
				if(Mathf.Abs (currentArc.radius) > 0) {
					float force = rigidbody.mass * (m_speed * m_speed / radius);
					
					// Same yaw target as the player, without an external angle.
					m_angle = Mathf.Lerp(m_angle, Mathf.Clamp01(force / grip) * maxAngle * Mathf.Sign(currentArc.radius) * coef, Time.fixedDeltaTime * rotationSmooth);
					
					force *= (1 + Mathf.Clamp01(-Vector3.Dot((currentArc.center - transform.position).normalized, transform.up)));

					// Brakes when told not to accelerate or when over grip.
					if(!m_accelerate || force > grip) {
						m_speed -= deceleration * Time.fixedDeltaTime;

						// Force is recomputed at the reduced speed, so slip reflects the braking.
						force = rigidbody.mass * (m_speed * m_speed / radius);
						force *= (1 + Mathf.Clamp01(-Vector3.Dot((currentArc.center - transform.position).normalized, transform.up)));
					
						// When the new force is under grip this term is negative and drains slip,
						// which is floored at 0.
						m_slip += (force / grip - 1) * Time.fixedDeltaTime;
						m_slip = Mathf.Max(m_slip, 0);
						
						Vector3 tangent = Vector3.Cross(currentArc.DirectionAtAngle(m_runner.current, 0), Vector3.up);
						
						if(m_slip > 0.5f) {
							// The bot's derail push is straight forward, times 100.
							SendMessage("Derail", transform.forward * 100, SendMessageOptions.DontRequireReceiver);
							return;
						}
					} else {
						// Acceleration scales with the remaining grip: force 150 on grip 200 gives
						// a quarter of full acceleration.
						m_speed += (1 - force / grip) * acceleration * Time.fixedDeltaTime;
						m_slip = 0;
					}
				} else {
					// Straight arcs use full acceleration or deceleration.
					if(m_accelerate) {
						m_speed += acceleration * Time.fixedDeltaTime;
					} else {
						m_speed -= deceleration * Time.fixedDeltaTime;
					}
					m_angle = Mathf.Lerp(m_angle, 0, Time.fixedDeltaTime * rotationSmooth);
				}
			}

			// Yaw is applied every controlled step, also off ArcTracks, using the last angle.
			transform.rotation *= Quaternion.AngleAxis(m_angle, Vector3.up);

		} else {
			// Out of control, the bot coasts to zero at twice its deceleration.
			m_speed -= deceleration * 2 * Time.fixedDeltaTime;
			m_speed = (m_speed <= 0) ? 0 : m_speed;
		}
	}
	
	public void OnDerail() {
		m_control = false;
	}

	private void OnRerail() {
		m_speed = 0;
		m_angle = 0;
		m_slip = 0;
		m_control = true;
	}
}
