using UnityEngine;

public class UICustomButton : MonoBehaviour
{
	public enum MinifigParts
	{
		HeadAccessory,
		Head,
		Body,
		Legs
	}

	public MinifigParts minifigParts;

	private CustomMinifig m_minifig;

	private void Awake()
	{
		Messenger<GameObject>.AddListener("Selected", OnSelected);
		Messenger.AddListener("Unselected", OnUnselected);
	}

	private void OnDestroy()
	{
		Messenger<GameObject>.RemoveListener("Selected", OnSelected);
		Messenger.RemoveListener("Unselected", OnUnselected);
	}

	private void OnSelected(GameObject target)
	{
		m_minifig = target.GetComponent<CustomMinifig>();
	}

	private void OnUnselected()
	{
		m_minifig = null;
	}

	private void Next()
	{
		if(null == m_minifig) return;

		switch(minifigParts)
		{
		case MinifigParts.HeadAccessory:
			m_minifig.NextHeadAccessory();
			break;
		case MinifigParts.Head:
			m_minifig.NextHead();
			break;
		case MinifigParts.Body:
			m_minifig.NextBody();
			break;
		case MinifigParts.Legs:
			m_minifig.NextLegs();
			break;
		}
	}

	private void Prev()
	{
		if(null == m_minifig) return;

		switch(minifigParts)
		{
		case MinifigParts.HeadAccessory:
			m_minifig.PrevHeadAccessory();
			break;
		case MinifigParts.Head:
			m_minifig.PrevHead();
			break;
		case MinifigParts.Body:
			m_minifig.PrevBody();
			break;
		case MinifigParts.Legs:
			m_minifig.PrevLegs();
			break;
		}
	}
}
