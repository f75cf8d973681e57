/*
 * Writes the remaining time of a GameTimer into its label every frame, using the first GameTimer
 * in the scene unless SetGameTimer supplies another.
 */
using UnityEngine;

public class UIStopwatch : MonoBehaviour
{
	GameTimer gameTimer;
	UILabel label;
	
	void Awake()
	{
		label = GetComponent<UILabel>();
		
		if(null == gameTimer)
		{
			gameTimer = FindObjectOfType(typeof(GameTimer)) as GameTimer;		
		}
	}
	
	void Update()
	{
		if(gameTimer != null && label != null)
		{
			label.text = GameTimer.SecondsToString(gameTimer.remaining);
		}
	}

	public void SetGameTimer(GameTimer timer)
	{
		gameTimer = timer;
	}
}
