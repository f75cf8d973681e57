using UnityEngine;

public class UIConfirm : MonoBehaviour
{
	public GameObject valid;
	public GameObject cancel;

	private CustomMinifig m_minifig;

	private void Awake()
	{
		Messenger<GameObject>.AddListener("Selected", OnSelected);
	}

	private void OnDestroy()
	{
		Messenger<GameObject>.RemoveListener("Selected", OnSelected);
	}

	private void OnSelected(GameObject target)
	{
		m_minifig = target.GetComponent<CustomMinifig>();
	}

	private void OnValid()
	{
		if(null != m_minifig) m_minifig.Save();
		Unselect();
	}

	private void OnCancel()
	{
		if(null != m_minifig) m_minifig.ResetCustom();
		Unselect();
	}

	private void Unselect()
	{
		m_minifig = null;
		Messenger.Broadcast("Unselected", MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
