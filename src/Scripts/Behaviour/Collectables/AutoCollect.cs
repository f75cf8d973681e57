/*
 * On its first frame, announces its sibling Collectable through OnAutoCollect so that listening
 * Collectors take it.
 */
using UnityEngine;

[RequireComponent(typeof(Collectable))]
public class AutoCollect : MonoBehaviour 
{
	private Collectable m_collectable;

	private void Awake()
	{
		m_collectable = GetComponent<Collectable>();
	}

	private void Start()
	{
		Messenger<Collectable>.Broadcast("OnAutoCollect", m_collectable, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
