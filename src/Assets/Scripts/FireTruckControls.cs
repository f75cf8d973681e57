/*
 * Caches the truck's aiming and hose components from its children so they can be switched on and
 * off together. The game controller broadcasts TruckControls(false) on teardown to freeze them.
 */
using UnityEngine;

public class FireTruckControls : MonoBehaviour
{
	private LookAtRaycastHit m_lookAtRaycastHit;
	private AngleToMouse m_angleToMouse;
	private LockRotation m_lockRotation;
	private HoseSimple m_hoseSimple;

	void Awake()
	{
		m_lookAtRaycastHit = GetComponentInChildren<LookAtRaycastHit>();
		m_angleToMouse = GetComponentInChildren<AngleToMouse>();
		m_lockRotation = GetComponentInChildren<LockRotation>();
		m_hoseSimple = GetComponentInChildren<HoseSimple>();
	}

	public void TruckControls(bool enable)
	{
		// Each of the four components must exist in the children, because Awake's lookups are not
		// checked for null.
		m_lookAtRaycastHit.enabled = enable;
		m_angleToMouse.enabled = enable;
		m_lockRotation.enabled = enable;
		m_hoseSimple.enabled = enable;
	}
}
