using UnityEngine;

public class UIStripDifficultyPopup : MonoBehaviour
{
	private bool m_canStripUI = false;

	public void StripDifficultyPopup(bool canStripUI)
	{
		m_canStripUI = canStripUI;
	}
}
