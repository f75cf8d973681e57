/*
 * Records the Jump and RampJump flags from messages. Each frame it sets the main camera's
 * stopForward, true only while a plain jump is active, no ramp jump is active and the camera is
 * not in transition.
 */
using UnityEngine;

public class JumpCamera : MonoBehaviour {
	bool m_jump = false;
	bool m_rampJump = false;
	CameraFollow m_cam;
	
	void Awake(){
		Messenger<bool>.AddListener("Jump", OnJump);
		Messenger<bool>.AddListener("RampJump", OnRampJump);
		m_cam = Camera.main.GetComponent<CameraFollow>();
	}

	void OnDestroy(){
		Messenger<bool>.RemoveListener("Jump", OnJump);
		Messenger<bool>.RemoveListener("RampJump", OnRampJump);
	}

	void OnJump (bool e) {
		m_jump = e;
	}

	void OnRampJump(bool e){
		m_rampJump = e;
	}

	void Update(){
		if(!m_rampJump && m_jump && !m_cam.transition)
			m_cam.stopForward = true;
		else m_cam.stopForward = false;
	}

}
