/*
 * Keeps a cargo count between 0 and startingCargo and plays a hit sequence on each OnModifyCargo
 * message. That sequence spins rotateObj, sets the model's Hit, sends a hold-cargo audio
 * broadcast, and shows and animates the box while cargo remains. Invokes hide the box at 2.15 s
 * and clear Hit at 3.03 s, and Finish is broadcast if cargo is then 0.
 */
using UnityEngine;

public class CargoHold : MonoBehaviour 
{
	public int startingCargo = 10;
	public float time = 1f;
	
	public GameObject[]   prefabs;
	
	public EaseBetweenAngle rotateObj;
	
	public Animator modelAnimator;
	public Animator boxAnimator;
	
	private int m_cargo;
		
	public int cargo
	{
		get
		{
			return m_cargo;
		}
	}
		
	void Awake()
	{
		m_cargo = startingCargo;
		
		modelAnimator.SetLayerWeight(1, 1f);
	}
	
	void OnModifyCargo(int amount)
	{
		rotateObj.OnClick();
		
		modelAnimator.SetBool("Hit", true);				
		Messenger<AirplaneAudio.AudioEnum, string>.Broadcast("Audio", AirplaneAudio.AudioEnum.HoldCargo, null, MessengerMode.DONT_REQUIRE_LISTENER);
		
		// The test uses the count from before the change, so no box shows once cargo is 0.
		if (m_cargo > 0 && boxAnimator)
		{
			boxAnimator.ForceStateNormalizedTime(0f);
			boxAnimator.gameObject.SendMessage("SetHidden", false, SendMessageOptions.DontRequireReceiver);
			boxAnimator.SetBool("Hit", true);		
		}
		
		m_cargo += amount;
		// For example, cargo 1 with amount -1 becomes 0, and OnHit then broadcasts Finish; cargo
		// 10 with amount 1 stays at 10.
		m_cargo = Mathf.Clamp(m_cargo, 0, startingCargo);
		
		Invoke("BoxFalling", 2.15f);
		Invoke("OnHit", 3.03f);
	}
	
	void BoxFalling()
	{
		if (boxAnimator)
		{
			boxAnimator.ForceStateNormalizedTime(0f);
			boxAnimator.SetBool("Hit", false);		
			boxAnimator.gameObject.SendMessage("SetHidden", true, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnHit()
	{		
		rotateObj.OnClick();
		
		modelAnimator.SetBool("Hit", false);
		
		if (m_cargo == 0)
		{
			Messenger.Broadcast("Finish", MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
}
