/*
 * Teaches zooming as a three-stage machine run on each late update. The player zooms in to 0.9,
 * input pauses for one second while the arrow moves to zoom out, then the player zooms out to 0.2.
 * That completes the zoom tutorial, hides the arrow and removes this component. SetUI must be
 * called before Start because Start uses the UI helper.
 */
using UnityEngine;

public class ZoomTutorial : MonoBehaviour
{
	private const float ZOOM_IN_AMT = 0.9f;
	private const float WAIT_TIME = 1.0f;
	private const float ZOOM_OUT_AMT = 0.2f;

	CameraZoom m_cameraZoom;
	UICityTutorial m_uiTutorial;

	ZoomTutorialStage m_stage;

	float m_time;

	void Start()
	{
		m_cameraZoom = gameObject.GetComponent<CameraZoom>();
		m_stage = ZoomTutorialStage.ZoomIn;
		m_cameraZoom.SetInputEnabled(true);
		m_uiTutorial.SetZoomingEnabled(true);
		m_uiTutorial.FocusArrowOnZoomIn();
	}

	void LateUpdate()
	{
		// The zoom is clamped between 0.2 and 0.9 every frame, so a target of 1.2 is passed as
		// 0.9.
		m_cameraZoom.SetZoom(Mathf.Clamp(m_cameraZoom.targetZoom, ZOOM_OUT_AMT, ZOOM_IN_AMT));
		switch(m_stage)
		{
		case ZoomTutorialStage.ZoomIn:
			// Reaching 0.9 snaps the zoom there, locks input and moves the arrow to the zoom out
			// button.
			if(m_cameraZoom.targetZoom >= ZOOM_IN_AMT)
			{
				m_cameraZoom.SetZoom(ZOOM_IN_AMT);
				m_cameraZoom.SetInputEnabled(false);
				
				m_stage = ZoomTutorialStage.Wait;
				
				m_uiTutorial.FocusArrowOnZoomOut();
			}
			break;
		case ZoomTutorialStage.Wait:
			m_time += Time.deltaTime;
			// Input is re-enabled only after one second, so the zoom-out gesture cannot begin
			// early.
			if(m_time >= WAIT_TIME)
			{
				m_cameraZoom.SetInputEnabled(true);
				m_stage = ZoomTutorialStage.ZoomOut;
			}
			break;
		case ZoomTutorialStage.ZoomOut:
			if(m_cameraZoom.targetZoom <= ZOOM_OUT_AMT)
			{
				m_cameraZoom.SetZoom(ZOOM_OUT_AMT);
				m_cameraZoom.SetInputEnabled(false);
				SingletonBehaviour<TutorialController>.instance.CompleteZoomTutorial();
				
				SingletonBehaviour<TutorialController>.instance.HideArrow();
				Destroy(this);
			}
			break;
		}
	}

	public void SetUI (UICityTutorial uiTutorial)
	{
		m_uiTutorial = uiTutorial;
	}

	enum ZoomTutorialStage
	{
		ZoomIn,
		Wait,
		ZoomOut
	}
}
