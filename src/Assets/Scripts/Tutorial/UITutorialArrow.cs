/*
 * Keeps a tutorial arrow sprite over a target on every late update. The arrow starts hidden.
 */
using UnityEngine;

public class UITutorialArrow : MonoBehaviour
{
	public Transform target;
	public Vector3 offset = new Vector3(0f,0f,0f);
	public bool targetIsInWorldSpace;

	Camera m_uiCamera;
	UISprite m_sprite;

	void Awake()
	{
		m_uiCamera = gameObject.GetComponentInParents<Camera>();
		m_sprite = gameObject.GetComponentInChildren<UISprite>();
		SetHidden(true);
	}

	public void SetHidden (bool b)
	{
		m_sprite.enabled = !b;
	}

	void LateUpdate()
	{
		if(null != target)
		{
			Vector3 pos = Vector3.zero;
			if(targetIsInWorldSpace)
			{
				// A world-space target is projected through the main camera to viewport space,
				// then mapped back into the UI camera's world space at the near clip plane.
				pos = Camera.main.WorldToViewportPoint(target.position);
				
				pos.z = Camera.main.nearClipPlane;
				pos = m_uiCamera.ViewportToWorldPoint(pos);
				
				pos.z = 0f;
				transform.position = pos;
			}
			else
			{
				transform.position = target.transform.position;
			}
			// The offset is applied in local space, and z moves a further 10 units toward
			// negative.
			transform.localPosition += (offset + new Vector3(0f,0f,-10f));
		}
	}
}
