using UnityEngine;

public class UI3DButton : MonoBehaviour
{
	public float dragThreshold = 10.0f;

	protected bool canceled = false;

	private bool m_pressed = false;
	private Vector3 m_pressedPosition;

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			canceled = false;
			m_pressedPosition = Input.mousePosition;
		}
		m_pressed = isPressed;
	}

	void Update()
	{
		if (m_pressed && Vector3.Distance(Input.mousePosition, m_pressedPosition) > dragThreshold)
		{
			canceled = true;
		}
	}
}
