/*
 * Raises the AboveWaterObject's hover height and swaps its smoothing while a rescue is in
 * progress, then restores the values it read in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(AboveWaterObject))]
public class ChangeHeightOnRescue : MonoBehaviour {
	
	public float rescueHeight = 10.0f;
	public float rescueSmooth = 5.0f;

	private float m_defaultHeight;
	private float m_defaultSmooth;
	private AboveWaterObject m_aboveWaterObject;
	
	void Awake()
	{
		m_aboveWaterObject = GetComponent<AboveWaterObject>();
		
		// Defaults are captured only once, so changes made to AboveWaterObject after Awake are
		// overwritten when a rescue completes.
		m_defaultHeight = m_aboveWaterObject.height;
		m_defaultSmooth = m_aboveWaterObject.smooth;
	}
	
	void OnBeginRescue( Rescuable target )
	{
		m_aboveWaterObject.height = rescueHeight;
		m_aboveWaterObject.smooth = rescueSmooth;
	}
	
	void OnCompleteRescue( Rescuable target )
	{
		m_aboveWaterObject.height = m_defaultHeight;
		m_aboveWaterObject.smooth = m_defaultSmooth;
	}
}
