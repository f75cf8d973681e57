/*
 * Drives the player's vehicle along a Runner track. Each physics step reads input, changes speed,
 * and advances the Runner. On ArcTrack arcs it derives a centripetal force from speed and turn
 * radius, which sets body yaw, skid intensity and accumulated slip. When slip passes 0.5, control
 * is dropped and a Derail message is sent. OnDerail and OnRerail stop and restore control. Rear
 * wheels lay skidmarks through the SkidmarkController, keeping one strip index per wheel.
 */
using UnityEngine;

[RequireComponent (typeof (Runner))]
public class Racer : MonoBehaviour {
	public float maxSpeed = 100;
	public float acceleration = 30;
	public float deceleration = 30;
	public float grip = 200;
	public float resetTime = 1.0f;
	public float rotationSmooth = 5;
	public float maxAngle = 70;
	public float skidSmooth = 20;
	public bool reverse = false;
	public Transform[] frontWheels;
	public Transform[] rearWheels;
	public SkidmarkController skidmarkController;

	int[] m_skidmarkIndex;
	float m_skid = 0;
	Runner m_runner;
	float m_speed;
	float m_slip;
	float m_angle;
	float m_externalAngle;
	bool m_control = true;
	bool m_move = true;
	float m_coef = 1;

	public float speed {
		get { return m_speed; }
	}

	public float skid {
		get { return m_skid; }
	}

	public bool move {
		get { return m_move; }
		// Setting move, either way, also zeroes the speed.
		set { m_move = value; m_speed = 0; }
	}

	public float externalAngle {
		get { return m_externalAngle; }
		set { m_externalAngle = value; }
	}

	void Awake() {
		m_runner = GetComponent<Runner>();
		// One skidmark strip index per rear wheel, sized once here.
		m_skidmarkIndex = new int[rearWheels.Length];
	}

	void FixedUpdate() {
		if(m_control) {
			bool up = false;
			// Accelerates while mouse button 0 is held, the vertical axis is fully up, or Jump is
			// fully pressed.
			if(Input.GetMouseButton(0) || Input.GetAxisRaw("Vertical") == 1 || Input.GetAxis("Jump") == 1) {
				up = true;
			}

			// When move is off, the Runner is not advanced, but speed still rises or falls four
			// times faster.
			m_coef = m_move ? 1 : 4;

			if(up) {
				m_speed += acceleration * m_coef * Time.fixedDeltaTime;
			} else {
				m_speed -= deceleration * m_coef * Time.fixedDeltaTime;
			}

			// With acceleration 30 and a 0.02 s step, speed gains 0.6 per step and reaches 100 in
			// about 3.3 s.
			m_speed = Mathf.Clamp(m_speed, 0, maxSpeed);
			
			if(m_move) {
				if(reverse) {
					m_runner.Move(-m_speed * Time.fixedDeltaTime);
				} else {
					m_runner.Move(m_speed * Time.fixedDeltaTime);
				}
				
				if(m_runner.track is ArcTrack) {
					
					ArcTrack arcTrack = (ArcTrack) m_runner.track;
					
					Arc currentArc = arcTrack.arcs[m_runner.index];
					
					// Roll scales cornering: roll 0 gives 1, roll 45 gives 0.5, and roll of 90 or
					// more gives 0.
					float coef = Mathf.Abs (1 - Mathf.Clamp01(Mathf.Abs(currentArc.roll) / 90));
					
					// The effective radius shifts with the racer's lateral offset, by less on
					// rolled arcs.
					float radius = Mathf.Abs(currentArc.radius - m_runner.offset * coef);
					
					// A zero radius marks a straight arc.
					if(Mathf.Abs (currentArc.radius) > 0) {
						// Centripetal force m·v²/r: mass 1, speed 20, radius 10 gives 40.
						float force = rigidbody.mass * (m_speed * m_speed / radius);
						
						// Target yaw is force/grip (capped at 1) times maxAngle, signed by turn
						// direction and scaled by roll, plus the external angle. For example,
						// force 100 and grip 200 give 35 degrees; the yaw then eases toward this
						// target.
						m_angle = Mathf.Lerp(m_angle, Mathf.Clamp01(force / grip) * maxAngle * Mathf.Sign(currentArc.radius) * coef + m_externalAngle, Time.fixedDeltaTime * rotationSmooth);
						
						// Force grows by up to double when the car's up vector points away from
						// the arc centre.
						force *= (1 + Mathf.Clamp01(-Vector3.Dot((currentArc.center - transform.position).normalized, transform.up)));
						
						// Skid appears only once force exceeds 0.7 of grip.
						m_skid = Mathf.Lerp(m_skid, Mathf.Clamp01(force / grip - 0.7f), Time.fixedDeltaTime * skidSmooth);
						
						if(force > grip) {
							// Slip grows by the excess ratio per second. Force 300 on grip 200
							// adds 0.5/s, so it derails after about one second over grip.
							m_slip += (force / grip - 1) * Time.fixedDeltaTime;
							m_slip = Mathf.Max(m_slip, 0);

							if(m_slip > 0.5f) {
								m_control = false;
								// The derail push points away from the arc centre plus forward,
								// times 400. Returning skips the wheel, yaw and skidmark updates
								// for this step.
								SendMessage("Derail", ((-(currentArc.center - transform.position).normalized + transform.forward) * 400), SendMessageOptions.DontRequireReceiver);
								return;
							}
						} else {
							// Slip resets fully as soon as force is back within grip.
							m_slip = 0;
						}
					} else {
						// On straights, yaw eases to the external angle and skid fades out.
						m_angle = Mathf.Lerp(m_angle, m_externalAngle, Time.fixedDeltaTime * rotationSmooth);
						m_skid = Mathf.Lerp(m_skid, 0, Time.fixedDeltaTime * skidSmooth);
					}
				}
				
				foreach(Transform wheel in frontWheels) {
					// Spin assumes a wheel radius of 0.5: speed/0.5 as rad/s, converted to
					// degrees.
					wheel.Rotate(Vector3.forward * (m_speed / 0.5f) * Time.deltaTime * Mathf.Rad2Deg, Space.Self);
				}

				foreach(Transform wheel in rearWheels) {
					wheel.Rotate(Vector3.forward * (m_speed / 0.5f) * Time.deltaTime * Mathf.Rad2Deg, Space.Self);
				}

				if(reverse) {
					// In reverse, yaw is negated and a half turn is added, so the body faces back
					// along the track.
					transform.rotation *=  Quaternion.AngleAxis(-m_angle, Vector3.up) * Quaternion.AngleAxis(180, Vector3.up);
				} else {
					foreach(Transform wheel in frontWheels) {
						Vector3 rot = wheel.localRotation.eulerAngles;
						// Front wheels steer by half the body angle, opposite in sign.
						rot.y = -m_angle * 0.5f;
						wheel.localRotation = Quaternion.Euler(rot);
					}
					
					transform.localRotation *= Quaternion.AngleAxis(m_angle, Vector3.up);

				}

				// generate skidmarks

				if(m_skid > 0) {
					for(int i = 0; i < rearWheels.Length; i++) {
						// Marks are placed 0.45 below each wheel, 0.275 wide, with skid as
						// intensity. Feeding back the returned index continues the same strip.
						m_skidmarkIndex[i] = skidmarkController.AddSkidmark(rearWheels[i].position + new Vector3(0, -0.45f, 0), Vector3.up, 0.275f, m_skid, m_skidmarkIndex[i]);
					}
				} else {
					for(int i = 0; i < rearWheels.Length; i++) {
						// -1 ends the strips, so the next skid starts new ones.
						m_skidmarkIndex[i] = -1;
					}
				}
			}
		} else {
			// Without control, speed falls at twice the deceleration rate down to zero, and the
			// Runner is not moved.
			m_speed -= deceleration * 2 * Time.fixedDeltaTime;
			m_speed = (m_speed <= 0) ? 0 : m_speed;
		}
	}

	public void OnDerail() {
		for(int i = 0; i < rearWheels.Length; i++) {
			m_skidmarkIndex[i] = -1;
		}

		m_skid = 0;
		m_control = false;
	}

	private void OnRerail() {
		// Rerailing restarts from a standstill with no yaw or slip.
		m_speed = 0;
		m_angle = 0;
		m_slip = 0;
		m_control = true;
	}
}
