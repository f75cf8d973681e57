/*
 * Turns a platform carrying vehicle targets placed in a circle, with one target at a time
 * rotatable by the user. Awake subscribes to category and vehicle selection and caches each
 * target's DragObject and PlatformsOrientation by index. Arrow messages call ChangePosition to
 * pick the next index and OnMoveAtAngle to start an eased turn. When a turn ends, the selected
 * target is unlocked and OnChangeVehicle announces its index. Update applies the current angle on
 * top of the rotation captured when the turn began.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GarageCirclePlatform : MonoBehaviour {

	public Interpolate.EaseType easeType;
	public Interpolate.Function ease;

	public Transform[] targets;

	public float distance		= 10.0f;
	public float initAngle		= 0.0f;
	public float speed			= 50.0f;
	public float duration		= 1.0f;

	float time;
	float angle;
	bool onRotation = false;
	
	Quaternion initRotation = Quaternion.identity;

	int index = 0;

	Transform m_transform;

	List<DragObject> m_dragObjects = new List<DragObject>();
	List<PlatformsOrientation> m_platformsOrientation = new List<PlatformsOrientation>();

	void Awake(){

		Messenger<VehicleType>.AddListener("SelectCategory", OnSelectCategory);
		Messenger<string>.AddListener("SelectVehicle", OnSelectVehicle);

		m_transform = transform;

		for (int i = 0; i < targets.Length; i++) {
			// Both lists are indexed alongside targets, so every target is expected to carry both
			// components.
			m_dragObjects.Add(targets[i].GetComponent<DragObject>());
			m_platformsOrientation.Add(targets[i].GetComponent<PlatformsOrientation>());
		}
	
	}

	// Use this for initialization
	void Start () {

		ease = Interpolate.Ease(easeType);

		initRotation = m_transform.localRotation;

		InitPositionsSpot(distance);

		UnlockedRotation(index);

		for (int i = 0; i < targets.Length; i++) {
			targets[i].localRotation = Quaternion.Euler(0, 60, 0);
		}
		
	}

	void OnSelectCategory(VehicleType type){
		Reset();
	}

	void OnSelectVehicle(string vehicle){
		Reset();
	}

	void Reset(){
		// Stopping by name only ends coroutines started by name, which is how OnMoveAtAngle starts
		// ChangeAngle.
		if(onRotation){ StopCoroutine("ChangeAngle"); }
		
		for (int i = 0; i < targets.Length; i++) {

			targets[i].position = Vector3.zero;
		}
		
		m_transform.localRotation = Quaternion.identity;
		
		index = 0;
		angle = 0.0f;
		initRotation = Quaternion.identity;
		onRotation = false;
		
		LockedRotation();
		targets[index].localRotation = Quaternion.Euler(0, 60, 0);
		UnlockedRotation(index);
		
		// Index 0 is broadcast so listeners follow the platform back to its first target.
		Messenger<int>.Broadcast("OnChangeVehicle", 0, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	void ChangePosition(int amout){		
		LockedRotation();

		// LockedRotation runs even during a turn, so a click then locks every target until the
		// running turn finishes and unlocks the current index.
		if(!onRotation){
			index += amout;
			// The index wraps within 0 to 2: a step of +1 from 2 gives 0, and a step of -1 from 0
			// gives 2.
			if (index < 0) {
				index = 2;
			} else if(index > 2){
				index = 0;
			}
		}
	}

	void LockedRotation(){
		for (int i = 0; i < targets.Length; i++) {
			m_dragObjects[i].init = false;
			m_dragObjects[i].enabled = false;
			m_platformsOrientation[i].enabled = true;
		}
	}
	
	void UnlockedRotation(int index){

		if(targets.Length > index){
			m_platformsOrientation[index].enabled = false;
			m_dragObjects[index].enabled = true;
		
			m_dragObjects[index].Initialize();
		}
		
	}

	void OnMoveAtAngle(float _angle){

		// Requests made during a turn are ignored, so turns never overlap.
		if( ! onRotation){
			
			onRotation = true;
			
			StopCoroutine("ChangeAngle");
			StartCoroutine("ChangeAngle", _angle);
		}
	}

	IEnumerator ChangeAngle(float _angle){

		time = 0;
		
		// Each turn is measured from the rotation at its start, so successive 120-degree turns
		// accumulate; Update composes angle with this captured rotation.
		initRotation = m_transform.localRotation;
		
		while(duration > time){
			time = Mathf.Clamp(time + Time.deltaTime, 0, duration);
			// Easing the absolute value and restoring the sign lets one curve serve both
			// directions. For example, -120 eases from 0 to 120 and then becomes 0 to -120.
			angle = ease(0.0f, Mathf.Abs(_angle), time, duration);
			angle *= Mathf.Sign(_angle);
			
			yield return 0;
		}
		
        Messenger<GarageAudio.Audio, string>.Broadcast("GarageAudio", GarageAudio.Audio.Rotation, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);

		onRotation = false;
		
		UnlockedRotation(index);
		
		Messenger<int>.Broadcast("OnChangeVehicle", index, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	public void InitPositionsSpot(float _distance){

		float _angle = initAngle;

		for (int i = 0; i < targets.Length; i++) {
			
			targets[i].position = (m_transform.position - targets[i].position).normalized * _distance;
			
			// circumference parametric equation
			
			float x = m_transform.position.x + Mathf.Cos(_angle * Mathf.Deg2Rad);
			float y = m_transform.position.z + Mathf.Sin(_angle * Mathf.Deg2Rad);
			
			Vector3 position = new Vector3(x, targets[i].position.y, y);
			
			Vector3 direction = (new Vector3(m_transform.position.x, targets[i].position.y, m_transform.position.z) - position).normalized * _distance;
			
			// Each target keeps its own height and ends up _distance from the platform centre
			// horizontally, on the side opposite the unit-circle point for _angle, that is, at
			// _angle plus 180 degrees.
			targets[i].position = new Vector3(m_transform.position.x, targets[i].position.y, m_transform.position.z) + direction;
			
			// This is integer division: 3 targets step by 120 degrees, while 7 step by 51 rather
			// than 51.43.
			_angle += 360/targets.Length;
		}
	}

	void Update() {
		
		m_transform.localRotation = Quaternion.AngleAxis(angle, Vector3.up) * initRotation;
	}

	void OnDestroy(){
		Messenger<VehicleType>.RemoveListener("SelectCategory", OnSelectCategory);
		Messenger<string>.RemoveListener("SelectVehicle", OnSelectVehicle);
	}
}
