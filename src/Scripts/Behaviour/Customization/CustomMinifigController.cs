/*
 * Links saved figure data to the child CustomMinifigs. When the user loads, the saved array is
 * stored. Start pairs it with the children by order, and when the user saves, every child is
 * exported back. Data loaded after Start is not applied to the figures.
 */
using UnityEngine;

public class CustomMinifigController : MonoBehaviour
{
	CustomMinifig[] m_minifigs;
	CustomMinifigData[] m_minifigData;

	private void Awake()
	{		
		User.onDidLoad += HandleUserDidLoad;
		User.onWillSave += HandleUserWillSave;
	}
	
	private void OnDestroy()
	{
		User.onDidLoad -= HandleUserDidLoad;
		User.onWillSave -= HandleUserWillSave;
	}
	
	private void HandleUserDidLoad(UserData data)
	{
		m_minifigData = data.customMinifigs;
	}
	
	private void HandleUserWillSave(UserData data)
	{
		// If Start has not run yet, the saved data is left unchanged.
		if(m_minifigs == null) return;
		
		// save customization
		m_minifigData = new CustomMinifigData[m_minifigs.Length];
		
		for(int i = 0; i < m_minifigs.Length; ++i)
		{
			m_minifigData[i] = m_minifigs[i].Export();
		}
		
		data.customMinifigs = m_minifigData;
	}

	private void Start()
	{
		m_minifigs = gameObject.GetComponentsInChildren<CustomMinifig>();
		
		for(int i = 0; i < m_minifigs.Length; ++i)
		{			
			// Children are matched to saved entries by order; children without an entry get the
			// male default, which also becomes their reset target.
			if(m_minifigData != null && m_minifigData.Length > i)
			{
				m_minifigs[i].m_customMinifigData = m_minifigData[i]; // custom saved
				m_minifigs[i].Import(m_minifigData[i]);
			}
			else
			{
				m_minifigs[i].m_customMinifigData = new CustomMinifigData(MinifigGender.Male);
				m_minifigs[i].Import(m_minifigs[i].m_customMinifigData); // default
			}
		}		
	}
}
