/*
 * Each frame, writes the scene's GameTimer into this object's label, showing remaining time on
 * countdowns unless elapsed time is asked for.
 */
using UnityEngine;

public class UITimer : MonoBehaviour
{
	public bool showElapsedForCountdown;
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
		// Either lookup in Awake may have found nothing; the label is then left unchanged.
		if(gameTimer != null && label != null)
		{
			label.text = GameTimer.SecondsToString(gameTimer.countDown && !showElapsedForCountdown ? gameTimer.remaining : gameTimer.elapsed);
		}
	}
}
