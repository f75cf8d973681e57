/*
 * Moves and turns the helicopter from the Vertical and Horizontal input axes on each physics step
 * while control is enabled, and tilts a child model so it appears to bank. Losing and regaining
 * control is driven by messages. OnWillLoseControl turns input off and hands the body to physics,
 * OnDidLoseControl schedules a timed return, and the coroutine then sends OnWillGainControl and
 * OnDidGainControl. Once the intro-complete message has arrived, it broadcasts engine audio that
 * depends on whether the player is moving or turning.
 */
using UnityEngine;
using System.Collections;

public class HelicopterControls : MonoBehaviour
{
	public Transform model;
	public bool controlEnabled = true;
	public float rotationSmooth = 5f;
	public float speed = 20f;
	public float controlLossTime = 1f;
	public float turnSmooth = 15f;
	
	public float horizontalTilt = 15f;
	public float verticalTilt = 7f;
	
	private bool isIntroDone = false;
	
	private Vector3 destination = Vector3.zero;
	private float rot = 0f;
	
	private Quaternion initRotation = Quaternion.identity;
	
	void Awake()
	{
		initRotation = transform.rotation;
		rot = 0f;

		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
	}
	
	void OnDestroy() {
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
	}
	
	private void OnCompleteIntro()
	{
		isIntroDone = true;
	}
	
	void FixedUpdate()
	{
		if(controlEnabled)
		{
			float x = GetVerticalInput();
			float rotX = GetHorizontalInput();

			Vector3 direction = x * transform.forward;
			
			float rotY = rotX * rotationSmooth;

			if(isIntroDone)
			{
				if(direction.x != 0f || direction.z != 0f || rotY != 0f)
				{
					Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", CGRAudio.AudioEnum.HelicopterEngineMoving);

				}
				else
				{
					Messenger<CGRAudio.AudioEnum, string>.Broadcast("Audio", CGRAudio.AudioEnum.HelicopterEngineLoop);
				}
			}

			destination = direction;
			// rot adds up yaw in degrees on top of initRotation. For example, full Horizontal
			// input with rotationSmooth 5 adds 5 degrees per step.
			rot += rotY;

			transform.position += destination * speed * Time.fixedDeltaTime;
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.AngleAxis(rot, Vector3.up) * initRotation, turnSmooth * Time.deltaTime);
			
			if(null != model)
			{
				// Pitch follows forward input and roll runs opposite to turn input. Mathf.Sign(x)
				// flips the roll when reversing, and because Sign(0) is 1, turning while hovering
				// still rolls.
				Quaternion targetRotation = Quaternion.AngleAxis(x * verticalTilt, Vector3.right) * Quaternion.AngleAxis(-rotX * Mathf.Sign(x) * horizontalTilt, Vector3.forward);
				model.transform.localRotation = Quaternion.Slerp(model.transform.localRotation, targetRotation, Time.fixedDeltaTime * turnSmooth);
			}
		}
		else
		{
			// While control is off, the orientation left by physics becomes the new base and the
			// stored yaw resets, so regaining control does not snap back to the old heading.
			initRotation = transform.rotation;
			rot = 0f;
		}
	}
	
	float GetVerticalInput()
	{
		return Input.GetAxis("Vertical");
	}
	
	float GetHorizontalInput()
	{
		return Input.GetAxis("Horizontal");
	}
	
	void OnWillLoseControl()
	{
		// Levels the visual model before physics takes over the body.
		model.transform.localRotation = Quaternion.identity;

		controlEnabled = false;
		rigidbody.isKinematic = false;
	}
	
	void OnDidLoseControl()
	{
		// Stopping the named coroutine first means a repeated loss restarts the countdown instead
		// of starting a second one.
		StopCoroutine("GainControlAfterSeconds");
		
		StartCoroutine("GainControlAfterSeconds", controlLossTime);
	}
	
	void OnWillGainControl()
	{
		controlEnabled = true;
		rigidbody.isKinematic = true;
	}
	
	IEnumerator GainControlAfterSeconds(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		SendMessage("OnWillGainControl");
		SendMessage("OnDidGainControl");
	}
	
	void OnDrawGizmos()
	{
		Gizmos.DrawRay(transform.position, transform.forward * 10f);
	}
}
