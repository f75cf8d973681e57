/*
 * Keeps this object at a fixed distance along the main camera's ray through the spot where a UI
 * object appears in its own camera, turned to face the main camera.
 */
using UnityEngine;

public class UIWorldObject : MonoBehaviour 
{
	public GameObject uiObject;
	public string uiObjectTag = string.Empty;
	private Camera m_uiCamera;
	public float distance = 8;

	void Awake()
	{
		// The tag lookup is used only when no object was assigned in the inspector.
		if(null == uiObject)
		{
			uiObject = GameObject.FindWithTag(uiObjectTag);
		}

		if(null != uiObject)
		{
			m_uiCamera = uiObject.GetComponentInParents<Camera>();
		}
	}

	void LateUpdate()
	{
		if(uiObject != null && Camera.main != null)
		{
			Vector3 v =  m_uiCamera.WorldToViewportPoint(uiObject.transform.position);
			Ray ray = Camera.main.ViewportPointToRay(v);
			transform.position = ray.origin + ray.direction * distance;
			transform.LookAt(Camera.main.transform);
		}		
	}
}
