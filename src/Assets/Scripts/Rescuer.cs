/*
 * Runs the helicopter's rescue cycle. While it stays in a trigger with a Rescuable and has room,
 * it lowers the rope, takes control away, and steers above the target until the timer ends, then
 * stores the target as a passenger. Over a DropZone with passengers, it either hovers at the drop
 * point until the save timer ends, or saves at once when this drop reaches the required count. The
 * target and dropZone fields mark which phase is running. Control changes go through
 * OnWillLoseControl and OnWillGainControl, and fuel use pauses during each phase.
 */
using System.Collections.Generic;
using UnityEngine;

public class Rescuer : MonoBehaviour
{
	public Transform model;
	public Transform hook;
	public int capacity = 3;
	public float dropRadius = 5f;
	public float ropeLength = 5.4f;
	public float saveTime = 1.5f;
	
	public Vector3 dropPointOffset = new Vector3(0f, 3f, 0f);

	public Vector3 LowHookPoint { // The lowest point the hook can reach.
		get {
			return new Vector3(hook.position.x, transform.position.y - ropeLength, hook.position.z);
		}
	}

	private Rescuable target;
	private DropZone dropZone;
		
	private Animator animator;
	/// <summary>
	/// One timer serves both phases; it is reset with pickupTime or saveTime when each phase
	/// starts.
	/// </summary>
	private Timer timer = new Timer(2.5f);
	
	private List<Rescuable> passengers = new List<Rescuable>();
	
	/// <summary>
	/// Set by the control-loss and control-regain messages. While it is false, triggers start
	/// nothing.
	/// </summary>
	private bool inControl = true;
	
	private FuelGauge fuelGauge;
	private CameraFollow cameraFollow;
	private RotateCamera rotateCamera;
	
	void Awake()
	{
		fuelGauge = GetComponent<FuelGauge>();
		cameraFollow = Camera.main.GetComponent<CameraFollow>();
		rotateCamera = Camera.main.GetComponent<RotateCamera>();
		animator = GetComponentInChildren<Animator>();

		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "Rescue");

		animator.SetLayerWeight(1, 1f);
		animator.SetLayerWeight(2, 1f);
	}

	void OnDidLoseControl()
	{
		inControl = false;
	}

	void OnDidGainControl()
	{
		inControl = true;
	}

	/// <summary>
	/// Disabling during a pickup tells listeners the rescue has ended and cancels it, so no pickup
	/// is left half-run.
	/// </summary>
	void OnDisable()
	{
		if(null != target)
		{
			SendMessage("OnCompleteRescue", target, SendMessageOptions.DontRequireReceiver);
			target.OnCancelRescue(this);
			target = null;

			animator.SetBool("ropeStarts", false);
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if(!inControl) { return; }
		
		// dropZone stays null until a save starts, so touching a DropZone cannot restart a save
		// already under way.
		if(passengers.Count > 0 && null == dropZone)
		{
			DropZone otherDropZone = other.GetComponent<DropZone>();
			if(null != otherDropZone)
			{
				RescueCounter counter = Object.FindObjectOfType(typeof(RescueCounter)) as RescueCounter;
				// If this drop reaches the required total, the save finishes immediately with no
				// hover. For example, 4 already rescued plus 2 aboard against 6 required.
				if(counter.rescued + passengers.Count >= counter.required)
				{
					dropZone = otherDropZone;
					CompleteSave ();
				}
				else
				{
					BeginSave(otherDropZone);
				}
			}
		}

		// A pickup can only start when no save or pickup is in progress.
		if(null == dropZone && null == target)
		{
			Rescuable otherRescuable = other.GetComponent<Rescuable>();
			
			if(null != otherRescuable)
			{
				if(Full()) {
					return;
				}
						
				BeginRescue(otherRescuable);
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
	}

	void FixedUpdate()
	{
		if(null != target)
		{
			if(timer.IsDone())
			{
				CompleteRescue();
			}
			else
			{
				float ropeLength = this.ropeLength;
				Vector3 toRopeDist = transform.position - hook.transform.position;
				toRopeDist.y = 0;
				
				Vector3 goal = Vector3.zero;
				// In the first half the goal is rope length above the target. It is shifted by the
				// hook's horizontal offset so the hook, not the body, lines up over the target,
				// and moved back by the passenger offset. The second half keeps the current
				// height.
				if(timer.progress < 0.5) {
					goal += target.transform.position;
					goal += toRopeDist;
					goal += new Vector3(0f, ropeLength, 0f);
					goal += target.transform.forward * -target.offset.z;
				}
				else {
					goal += new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z);
					goal += toRopeDist;
					goal += target.transform.forward * -target.offset.z;

					// Raises the AboveWaterObject height to 9 during the lifting half.
					GetComponent<AboveWaterObject>().height = 9f;
				}
				
				// A Lerp factor of 5 times the step closes about 10% of the gap each 0.02 s step,
				// which gives eased motion.
				transform.position = Vector3.Lerp(transform.position, goal, 5f * Time.fixedDeltaTime);
				target.ProgressRescue(this, timer.progress);
			}
		}
		
		if(null != dropZone && passengers.Count > 0)
		{
			// Hovers so the first passenger's offset lines up over the drop point.
			transform.position = Vector3.Lerp(transform.position,
				dropZone.dropPoint.position + dropPointOffset + dropZone.dropPoint.forward * passengers[0].offset.z,
				5f * Time.fixedDeltaTime);
			
			foreach(Rescuable rescuable in passengers)
			{
				rescuable.transform.rotation = Quaternion.Slerp(rescuable.transform.rotation, Quaternion.LookRotation(dropZone.dropPoint.forward), 5f * Time.fixedDeltaTime);
				// Passengers are moved every step so each hangs from the hook at its own offset.
				rescuable.transform.position = hook.position + rescuable.transform.TransformDirection(rescuable.offset);
			}
			
			if(timer.IsDone())
			{
				CompleteSave();
			}
		}
	}
	
	public bool Full() {
		return passengers.Count >= capacity;
	}
	
	void BeginRescue(Rescuable target)
	{
		Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", CGRAudio.AudioEnum.RescueWireDown);
		
		this.target = target;
		
		timer.Reset(target.pickupTime);
		
		// Sends OnBeginRescue with this Rescuer to everything under the target's parent, such as
		// SharkBehaviors, so the target must have a parent. The next SendMessage passes the
		// Rescuable to this object's own scripts.
		target.gameObject.transform.parent.BroadcastMessage("OnBeginRescue", this, SendMessageOptions.DontRequireReceiver);
		
		SendMessage("OnBeginRescue", target, SendMessageOptions.DontRequireReceiver);
		// No OnDidLoseControl is sent here, so HelicopterControls schedules no timed regain;
		// CompleteRescue gives control back itself.
		SendMessage("OnWillLoseControl");

		fuelGauge.RunFuelConsumption(false);
		
		animator.SetBool("ropeStarts", true);
		
		Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", CGRAudio.AudioEnum.RescueWireup);
	}
	
	private void CompleteRescue()
	{
		SendMessage("OnCompleteRescue", target, SendMessageOptions.DontRequireReceiver);
		
		Messenger.Broadcast("NextStepTutorial", MessengerMode.DONT_REQUIRE_LISTENER);
		
		target.OnRescued(this);
		Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", CGRAudio.AudioEnum.MiniFigRescued);
		
		animator.SetBool("ropeStarts", false);
		
		// The passenger count after adding is what Full compares to capacity.
		passengers.Add(target);
		
		rotateCamera.enabled = false;
		cameraFollow.enabled = true;
		cameraFollow.interpolate = true;
		
		SendMessage("OnWillGainControl");
		fuelGauge.RunFuelConsumption(true);
		
		// Clearing target ends the pickup phase checked in FixedUpdate and OnTriggerStay.
		this.target = null;
	}
	
	void BeginSave(DropZone zone)
	{
		Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", CGRAudio.AudioEnum.RescueWireDown);
		
		dropZone = zone;
		
		timer.Reset(saveTime);

		SendMessage("OnWillLoseControl", SendMessageOptions.DontRequireReceiver);
		SendMessage("OnBeginSave", SendMessageOptions.DontRequireReceiver);

		fuelGauge.RunFuelConsumption(false);

		animator.SetBool("ropeStarts", true);

		foreach(Rescuable rescuable in passengers)
		{
			rescuable.OnBeginSave(this);
		}
		
		Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", CGRAudio.AudioEnum.RescueWireup);
	}
	
	void CompleteSave()
	{
		animator.SetBool("ropeStarts", false);
		
		SendMessage("OnWillGainControl");
		
		fuelGauge.RunFuelConsumption(true);
		
		// Each passenger is handed over to the drop zone. It is parented to the zone, given a
		// Movement that follows the zone's Track, and set to be destroyed at the end of the track.
		foreach(Rescuable rescuable in passengers)
		{
			rescuable.OnCompleteSave(this);
			rescuable.transform.parent = dropZone.transform;
			
			Movement runner = rescuable.gameObject.AddComponent<Movement>();
			runner.runner.track = dropZone.GetComponentInChildren<Track>();
			runner.maxSpeed = 6f;
			runner.runner.updateRotationX = false;
			runner.runner.updateRotationZ = false;

			// Sent once per passenger, so RescuerScoring awards save points for each one.
			SendMessage("OnCompleteSave", rescuable, SendMessageOptions.DontRequireReceiver);
			
			rescuable.gameObject.AddComponent<DestroyAtEndOfTrack>();
		}

		Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", CGRAudio.AudioEnum.MiniFigDropOffSafe);

		// The count has to be read before Clear empties the list.
		dropZone.SavePassengers(passengers.Count);
		
		passengers.Clear();
		
		// Clearing dropZone allows pickups and later saves again.
		dropZone = null;
	}
	
	void OnDrawGizmos()
	{
		if(rigidbody)
		{
			Gizmos.DrawWireSphere(transform.position + rigidbody.velocity.normalized * dropRadius, dropRadius);
		}
	}
}
