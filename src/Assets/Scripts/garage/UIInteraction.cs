/*
 * Each frame, finds which "3D GUI Object" collider lies under the mouse, moves this object onto it
 * and shows the first child of the found UIInteraction. A click broadcasts the hit object as an
 * "Interaction" message.
 */
using UnityEngine;

public class UIInteraction : MonoBehaviour 
{
	private UIInteraction obj;
	public float distance = 20;
	private Collider collider;
	
	void Awake()
	{
		obj = FindObjectOfType(typeof(UIInteraction)) as UIInteraction;
	}
	
	void Update()
	{
		RaycastHit hit; 
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);	
		if(Physics.Raycast(ray, out hit, 20, 1 << LayerMask.NameToLayer("3D GUI Object")))
		{
			// Acts only when the target changes, so repeated hits on the same collider skip the
			// move.
			if(this.collider != hit.collider)
			{
				this.transform.position = hit.collider.transform.position;
				obj.gameObject.transform.GetChild(0).gameObject.SetActive(true);		
				this.collider = hit.collider;
			}
		}
		else
		{
			this.collider = null;
			obj.gameObject.transform.GetChild(0).gameObject.SetActive(false);
		}		
	}
	
	void OnClick()
	{
		Messenger<GameObject>.Broadcast("Interaction", collider.gameObject, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
