/*
 * Shows the time elapsed since Start as hour:min:sec in a GUI label. FixedUpdate tracks the time,
 * but the displayed fields change only while stop is false, and stop stays true until Resume runs.
 * Pause and Resume shift startTimer so that the paused span is left out of the count.
 */
using UnityEngine;

public class TimerLaps : MonoBehaviour 
{
	private float startTimer = 0;
	private float currentTime = 0.0f;
	private float sec = 0;
	private int min = 0;
	private int hour = 0;
	
	public float posX = 10.0f;
	public float posY = 100.0f;
	public float width = 100.0f;
	public float heigth = 100.0f;
	public bool stop = true;
	private float pauseTime = 0;
	
	void Start()
	{
		startTimer = (int)Time.time;
	}
	void FixedUpdate () 
	{
		// Reduces to currentTime = Time.time - startTimer; e.g. startTimer 5 and Time.time 130
		// give 125, which is shown as 0:2:5.
		currentTime += Time.time - (startTimer + currentTime);
        if(!stop)
		{
        	sec = currentTime % 60;
        	min = ((int)currentTime / 60) % 60;
        	hour= (int)currentTime / 3600;
		}
    }
	
	public void Pause()
	{
		stop = true;
		pauseTime = currentTime;
	}
	
	public void Resume()
	{
		stop = false;
		startTimer += currentTime - pauseTime;
		currentTime -= (currentTime - pauseTime);
	}
	
	public void Restart()
	{
		startTimer = (int)Time.time;
	}

	void OnGUI()
	{	
		Rect rect = new Rect(posX, posY,width, heigth);
		GUI.Label(rect , hour + ":" + min + ":" + sec);
	}
}
