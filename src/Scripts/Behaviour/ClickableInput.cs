/*
 * Turns left mouse clicks into an OnClick message on the Clickable hit by a ray from the main
 * camera.
 */
using UnityEngine;

public class ClickableInput : MonoBehaviour
{
	bool m_inputEnabled = true;
	
	public void SetInputEnabled(bool b)
	{
		m_inputEnabled = b;
	}
	
	void Update()
	{
		if(m_inputEnabled)
		{
			if(Input.GetMouseButtonDown(0))
			{
				RaycastHit h;
				Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
				
				// The mask 1 << layer index restricts hits to the Default layer.
				if(Physics.Raycast(r, out h, Mathf.Infinity, 1 << LayerMask.NameToLayer("Default")))
				{
					Clickable c = h.collider.GetComponent<Clickable>();
					// SendMessage can reach OnClick even though it is protected.
					if(null != c) c.SendMessage("OnClick");
				}
			}
		}
	}
}
