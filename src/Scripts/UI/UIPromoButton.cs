/*
 * Swaps between the promo object and the regular view when OnActivate is received. Active shows
 * the promo and turns off the main camera object, the UI camera, its UICamera and the UIPanel
 * found from the UIRoot; inactive reverses each of these. Nothing changes if no promo object was
 * assigned or found by name.
 */
using UnityEngine;

public class UIPromoButton : MonoBehaviour 
{
	GameObject m_mainCamera;
	Camera m_uiCamera;
	UICamera m_uiCameraComponent;
	UIPanel m_uiPanel;

	public GameObject uiPromo;	// Unity Gameobject name (might not be UI since it doesn't use NGUI Camera)

	void Awake()
	{
		// A camera tagged MainCamera must exist when this wakes, since Camera.main is dereferenced
		// directly.
		m_mainCamera = Camera.main.gameObject;

		GameObject go = GameObject.FindWithTag("UIRoot");
		if(go)
		{
			m_uiCamera = go.GetComponentInChildren<Camera>();
			m_uiCameraComponent = go.GetComponentInChildren<UICamera>();
			m_uiPanel = NGUITools.FindInParents<UIPanel>(go);			
		}

		if(uiPromo == null)
			uiPromo = GameObject.Find("UI Promo");
	}

	void OnActivate(bool isActive)
	{
		if(null != uiPromo)
		{
			if(null != uiPromo)
			{
				NGUITools.SetActive(uiPromo, isActive);

				UIPanel panel = NGUITools.FindInParents<UIPanel>(uiPromo);

				if (panel != null)
					panel.Refresh();
			}

			if(null != m_mainCamera)
				m_mainCamera.SetActive(!isActive);

			if(null != m_uiCamera)
				m_uiCamera.enabled = !isActive;

			if(null != m_uiCameraComponent)							
				m_uiCameraComponent.enabled = !isActive;

			if(null != m_uiPanel)
			{
				m_uiPanel.enabled = !isActive;
				m_uiPanel.Refresh();
			}
		}
	}
}
