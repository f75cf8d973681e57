/*
 * Plays in and out transitions for scenes. The OnTransitions message starts a coroutine by name.
 * Each coroutine fades through a CameraFader added to the main camera on demand, then activates
 * its transition object. It disables UI controls, map bounds and camera input, and waits for the
 * child Runner to reach endOfTrack. While m_update is set, FixedUpdate eases the camera toward
 * cameraTransform. TransitionIn restores the controls after two seconds of easing; TransitionOut
 * fades again and then activates transition.
 */
using UnityEngine;
using System.Collections;

public class SceneTransition : CinematicController
{
	public Transform cameraTransform;
	public GameObject transitionIn;
	public GameObject transitionOut;
	public GameObject transition;

	CameraFader m_fader;

	bool m_update;
	float m_time;
	
	public enum Transition { In, Out }
	
	private void Awakw()
	{
		DontDestroyOnLoad(gameObject);
		
		if(transitionIn) transitionIn.SetActive(false);
		if(transitionOut) transitionOut.SetActive(false);
	}
	
	void OnTransitions(Transition state)
	{		
		switch(state)
		{
		// Starting a direction twice runs two coroutines that share m_update, cameraTransform and
		// the fader.
		case Transition.In:	StartCoroutine("TransitionIn"); break;
		case Transition.Out: StartCoroutine("TransitionOut"); break;
		}
	}
	
	IEnumerator TransitionIn()
	{
		// The fader is created once on the main camera and then reused.
		if(m_fader == null)
			m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
		
		if(m_fader)
		{
			m_fader.fade = 1;
			m_fader.FadeOverDuration(0, 1);
		}
		
		// transitionIn needs children named CameraInit and CameraPosition. The camera is placed at
		// CameraInit both before and after the object is activated.
		Camera.main.transform.position = transitionIn.transform.FindChild("CameraInit").transform.position;
		Camera.main.transform.forward = transitionIn.transform.FindChild("CameraInit").transform.forward;
		
		yield return new WaitForSeconds(1.0f);
		
		transitionOut.SetActive(false);
		transitionIn.SetActive(true);

		Camera.main.transform.position = transitionIn.transform.FindChild("CameraInit").transform.position;
		Camera.main.transform.forward = transitionIn.transform.FindChild("CameraInit").transform.forward;
		
		cameraTransform = transitionIn.transform.FindChild("CameraPosition").transform;

		// disable controls and map bounds
		GameObject uiroot = GameObject.FindWithTag("UIRoot");
		if(uiroot != null) {
			uiroot.BroadcastMessage("SetControlsEnabled", false, SendMessageOptions.DontRequireReceiver);
		}
		
		TopDownBoundingArea bounds = FindObjectOfType(typeof(TopDownBoundingArea)) as TopDownBoundingArea;
		if(bounds != null) bounds.enabled = false;
		// This broadcast does not pass DontRequireReceiver.
		Camera.main.BroadcastMessage("SetInputEnabled", false);
		
		// wait for runner to disolve to end
		Runner runner = transitionIn.GetComponentInChildren<Runner>();
		while(!runner.endOfTrack) yield return 0;
		
		// smooth out camera position
		m_update = true;
		// Two seconds of easing before input returns.
		yield return new WaitForSeconds(2);
		
		if(uiroot != null) {
			uiroot.BroadcastMessage("SetControlsEnabled", true, SendMessageOptions.DontRequireReceiver);
		}
		
		if(bounds != null) bounds.enabled = true;
		Camera.main.BroadcastMessage("SetInputEnabled", true);
		
		// done
		m_update = false;
	}
	
	/// <summary>
	/// Unlike TransitionIn, this does not snap the camera to CameraInit. It runs the same fade call
	/// pair twice, once around each state change.
	/// </summary>
	IEnumerator TransitionOut()
	{		
		if(m_fader == null)
			m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
		
		if(m_fader)
		{
			m_fader.fade = 0;
			m_fader.FadeOverDuration(1, 1);
		}
		
		yield return new WaitForSeconds(1.0f);
				
		transitionIn.SetActive(false);
		transitionOut.SetActive(true);
		
		cameraTransform = transitionOut.transform.FindChild("CameraPosition").transform;
		
		// disable controls and map bounds
		GameObject uiroot = GameObject.FindWithTag("UIRoot");
		if(uiroot != null) {
			uiroot.BroadcastMessage("SetControlsEnabled", false, SendMessageOptions.DontRequireReceiver);
		}
		
		TopDownBoundingArea bounds = FindObjectOfType(typeof(TopDownBoundingArea)) as TopDownBoundingArea;
		if(bounds != null) bounds.enabled = false;
		Camera.main.BroadcastMessage("SetInputEnabled", false);
		
		if(m_fader)
		{
			m_fader.fade = 1;
			m_fader.FadeOverDuration(0, 1);
		}

		yield return new WaitForSeconds(1.0f);

		m_update = true;
		
		// wait for runner to disolve to end
		Runner runner = transitionOut.GetComponentInChildren<Runner>();
		while(!runner.endOfTrack) yield return 0;
		
		if(m_fader)
		{
			m_fader.fade = 0;
			m_fader.FadeOverDuration(1, 1);
		}
		
		yield return new WaitForSeconds(1.0f);
		
		// raise finished event
		OnTransition();
	}
	
	void FixedUpdate()
	{
		if(m_update)
		{
			// Each step covers fixedDeltaTime of the remaining gap; with a 0.02 step that is 2%,
			// so the camera approaches the target without reaching it exactly.
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, cameraTransform.position, Time.fixedDeltaTime);
			Camera.main.transform.forward  = Vector3.Lerp(Camera.main.transform.forward,  cameraTransform.forward,  Time.fixedDeltaTime);
		}
	}
	
	void OnTransition()
	{
		// Reached only at the end of TransitionOut.
		if(transition) transition.SetActive(true);
	}
}
