using UnityEngine;

public class InputEventFallthrough : SingletonBehaviour<InputEventFallthrough>
{
	public bool GetMouseButtonDown()
	{
		return Input.GetMouseButtonDown(0) && !IsOverUI();
	}

	public bool GetMouseButtonUp()
	{
		return Input.GetMouseButtonUp(0) && !IsOverUI();
	}

	private bool IsOverUI()
	{
		RaycastHit hit = new RaycastHit();
		return UICamera.Raycast(Input.mousePosition, ref hit) && hit.collider.gameObject.layer != LayerMask.NameToLayer("Default");
	}
}
