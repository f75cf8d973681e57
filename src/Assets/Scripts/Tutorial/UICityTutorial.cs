/*
 * Prepares the city screen for the tutorial by greying the UI and hiding the sidebar and the
 * camera controls. It exposes helpers that turn the zoom controls on and point the tutorial arrow
 * at the zoom in and zoom out buttons. Destroying the component shows the sidebar and the camera
 * controls again.
 */
using UnityEngine;

public class UICityTutorial : MonoBehaviour
{
	GameObject m_sidebar;
	GameObject m_cameracontrols;
	void Awake()
	{
		// The child paths are fixed. If the hierarchy is renamed, FindChild returns null and these
		// lines throw.
		m_sidebar = transform.FindChild("Camera/Anchor - Left/Buttons").gameObject;
		m_cameracontrols = transform.FindChild("Camera/Anchor - Bottom Right/Camera Controls").gameObject;
	}
	
	void Start()
	{
		BroadcastMessage("SetColor", Color.gray);
		m_sidebar.SetActive(false);
		m_cameracontrols.SetActive(false);
		
		SetZoomingEnabled(false);
	}

	public void SetZoomingEnabled (bool e)
	{
		// Movement button colliders are set to the opposite of e, so turning zoom on turns panning
		// off. The controls object is briefly activated here and ends active only when e is true.
		m_cameracontrols.SetActive(true);
		Transform movementTF = m_cameracontrols.transform.FindChild("Movement");
		UIRepeatButtonMessage[] buttons = movementTF.GetComponents<UIRepeatButtonMessage>();
		for(int i = 0 ; i < buttons.Length ; i++)
		{
			buttons[i].collider.enabled = !e;
		}
		m_cameracontrols.SetActive(e);
	}

	public void FocusArrowOnZoomIn()
	{
		Transform zoomIn = m_cameracontrols.transform.FindChild("Zooming/Zoom In");
		zoomIn.BroadcastMessage("SetColor", Color.white);
		
		SingletonBehaviour<TutorialController>.instance.SetArrow(zoomIn, new Vector3(1.0f, 25.0f, 0.0f));
	}

	public void FocusArrowOnZoomOut()
	{
		// The zoom in button is greyed out again before the arrow moves to zoom out.
		Transform zoomIn = m_cameracontrols.transform.FindChild("Zooming/Zoom In");
		zoomIn.BroadcastMessage("SetColor", Color.gray);
		
		Transform zoomOut = m_cameracontrols.transform.FindChild("Zooming/Zoom Out");
		zoomOut.BroadcastMessage("SetColor", Color.white);
		
		SingletonBehaviour<TutorialController>.instance.SetArrow(zoomOut, new Vector3(1.0f, 25.0f, 0.0f));
	}

	void OnDestroy()
	{
		m_sidebar.SetActive(true);
		m_cameracontrols.SetActive(true);
	}
}
