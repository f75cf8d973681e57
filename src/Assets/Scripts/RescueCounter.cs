/*
 * Keeps two running totals fed by messages: required grows with each CreateRescuables broadcast,
 * and rescued grows with each RescueRescuables broadcast. The listeners are added in Awake and
 * removed in OnDestroy.
 */
using UnityEngine;

public class RescueCounter : MonoBehaviour
{
	public int rescued { get { return m_rescued; } }
	public int required { get { return m_required; } }

	private int m_rescued = 0;
	private int m_required = 0;

	void Awake()
	{
		Messenger<int>.AddListener("CreateRescuables", CreateRescuables);
		Messenger<int>.AddListener("RescueRescuables", RescueRescuables);
	}
	
	void OnDestroy()
	{
		Messenger<int>.RemoveListener("CreateRescuables", CreateRescuables);
		Messenger<int>.RemoveListener("RescueRescuables", RescueRescuables);
	}

	public void CreateRescuables(int count)
	{
		m_required += count;
	}
	
	public void RescueRescuables(int count)
	{
		m_rescued += count;
	}
}
