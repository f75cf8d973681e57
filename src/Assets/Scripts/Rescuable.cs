/*
 * A person that a Rescuer can pick up. The Rescuer drives it through ProgressRescue during the
 * pickup, OnRescued when it is attached to the hook, and OnCompleteSave when it is dropped off. It
 * announces itself with CreateIndicator in Awake and adds itself to the required total with
 * CreateRescuables in Start. During the pickup it plays Grab and eases toward the hook, and after
 * the rescue it rides parented to the hook.
 */
using UnityEngine;

public class Rescuable : MonoBehaviour
{
	public float pickupTime = 1f;
	public Vector3 offset = new Vector3(0f, -1.6f, -0.55f);
	
	private Animator m_animator;
	
	void Awake()
	{
		m_animator = GetComponentInChildren<Animator>();
		Messenger<GameObject>.Broadcast("CreateIndicator", gameObject, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	void Start()
	{
		Messenger<int>.Broadcast("CreateRescuables", 1, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	void Update()
	{
	
	}
	
	public void OnBeginRescue(Rescuer rescuer)
	{
		
	}
	
	public void OnCancelRescue(Rescuer rescuer)
	{
	}
	
	public void OnRescued(Rescuer rescuer)
	{
		m_animator.SetBool("Grab", false);

		// offset is applied in this object's local space, so (0, -1.6, -0.55) hangs it 1.6 below
		// the hook and 0.55 behind along its own facing.
		transform.position = rescuer.hook.position + transform.TransformDirection(offset);
		transform.rotation = Quaternion.Euler(0f, rescuer.hook.rotation.eulerAngles.y, 0f);

		Messenger<Rescuable>.Broadcast("OnRescue", this, MessengerMode.DONT_REQUIRE_LISTENER);
		
		// Searched before the object is reparented, so this finds its current carrier; that object
		// sinks and is destroyed after 5 seconds.
		Boyancy boyancy = transform.GetComponentInParent<Boyancy>();
		if(null != boyancy)
		{
			boyancy.sink = true;
			Destroy(boyancy.gameObject, 5f);
		}
		RubberIndicator indicator = transform.GetComponentInParent<RubberIndicator>();
		if(null != indicator)
		{
			Destroy(indicator);
		}
		
		transform.parent = rescuer.hook.transform;
		
	}
	
	public void ProgressRescue(Rescuer rescuer, float progress)
	{
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, rescuer.transform.rotation.eulerAngles.y, 0f), Time.fixedDeltaTime * 10f);
		
		// Grab stays on between progress 0.4 and 0.5. Past 0.5 it is turned off again and the body
		// eases toward its hook offset.
		if(progress > 0.4f)
		{
			m_animator.SetBool("Grab", true);
			m_animator.applyRootMotion = false;
		}
		if(progress > 0.5f)
		{

			m_animator.SetBool("Grab", false);
			
			transform.position = Vector3.Lerp(transform.position, rescuer.hook.position + transform.TransformDirection(offset), Time.fixedDeltaTime * 10f);
		}
	}
	
	public void OnBeginSave(Rescuer rescuer)
	{
		
	}
	
	public void OnCompleteSave(Rescuer rescuer)
	{
		m_animator.SetBool("Drop", true);
		m_animator.applyRootMotion = true;
		
		// Removes only this component, so the object and its animator stay on while it stops being
		// rescuable.
		Destroy(this);
	}
}
