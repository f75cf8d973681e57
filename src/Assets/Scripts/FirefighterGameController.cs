/*
 * Runs the firefighter minigame. Awake loads two extra scenes and waits for "CompleteIntro". Start
 * gathers every object tagged "FireBuilding" with its FireSpawner and HealthBuilding, and keeps
 * them and the player disabled until the intro ends. The Progress coroutine then watches each
 * building each frame and reports a loss or a win through "CompleteLevel". The base class drives
 * teardown and the score and stud callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FirefighterGameController : MinigameController
{
	private GameObject[] m_prefab;
	/// <summary>
	/// Each list holds the FireSpawner at index 0 and the HealthBuilding at index 1, and Start,
	/// Progress and SetBuildingsEnabled rely on that order.
	/// </summary>
	private Dictionary<GameObject, List<Behaviour>> m_buildings;
	  
	private GameObject m_player;

	// computed vars.
	private int m_fires = 0;

	public int baseTimeLevelInMilliseconds = 2000;

	public float studDivider = 5;
	public float scoringMultiplier = 40;

	public float scoringDivider = 2;
	public override JobType type { get { return JobType.Fire; } }
	
	protected override void Awake()
	{
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Application.LoadLevelAdditive("Firefighter_Web");
		Application.LoadLevelAdditive("Firefighter_Cinematics");
		base.Awake();
	}

	protected override void OnDestroy()
	{
		// The listener must be removed so that a later "CompleteIntro" does not reach a destroyed
		// controller.
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);

		base.OnDestroy();
	}
	
	// Use this for initialization
	void Start()
	{
		m_buildings = new Dictionary<GameObject, List<Behaviour>>();
		m_prefab = GameObject.FindGameObjectsWithTag("FireBuilding");
		foreach(GameObject prefab in m_prefab)
		{
			m_buildings.Add(prefab, new List<Behaviour>());
			m_buildings[prefab].Add(prefab.GetComponent<FireSpawner>());
			m_buildings[prefab].Add(prefab.GetComponent<HealthBuilding>());
		}
		
		foreach(KeyValuePair<GameObject, List<Behaviour>> data in m_buildings)
		{
			m_fires += ((FireSpawner)data.Value[0]).goal;
		}

		m_player = GameObject.FindWithTag("Player");
		m_player.SetActive(false);
		SetBuildingsEnabled(false);
	}
	
	void OnCompleteIntro()
	{
		// start level.
		StopCoroutine("Progress");
		StartCoroutine("Progress");

		// enable player.
		SetBuildingsEnabled(true);
		m_player.SetActive(true);
		
		// enable big timer.
		Messenger.Broadcast("StartTimer");
		
		// enable joystick.
		EasyJoystick joystick = FindObjectOfType(typeof(EasyJoystick)) as EasyJoystick;
		if(joystick)
		{
			joystick.enabled = true;
		}
	}
	
	void SetBuildingsEnabled(bool b)
	{
		foreach(KeyValuePair<GameObject, List<Behaviour>> data in m_buildings)
		{
			for(int i = 0; i < data.Value.Count; i++)
			{
				data.Value[i].enabled = b;
			}
		}
	}
	
	IEnumerator Progress()
	{
		while(m_buildings.Count > 0)
		{
			foreach(KeyValuePair<GameObject, List<Behaviour>> data in m_buildings)
			{
				// A building that reaches full heat before all of its goal fires are out loses the
				// whole level at once.
				if(((HealthBuilding)data.Value[1]).HotProgress >= 1)
				{
					if(((FireSpawner)data.Value[0]).Extinguished != ((FireSpawner)data.Value[0]).goal)
					{
						OnFinish(false);
						yield break;
					}
				}
				else if(((FireSpawner)data.Value[0]).Extinguished == ((FireSpawner)data.Value[0]).goal)
				{
					// Removing an entry invalidates the enumerator, so the loop breaks and resumes
					// on the next frame.
					m_buildings.Remove(data.Key);
					break;
				}
			}
			
			yield return 0;
		}
		
		// The level is won once every building has been removed by reaching its goal.
		OnFinish(true);
	}
	
	void OnFinish(bool win)
	{
		Messenger<bool>.Broadcast("CompleteLevel", win, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	protected override void Teardown()
	{
		// This reaches FireTruckControls on this object and its children, so aiming and spraying
		// stop.
		BroadcastMessage("TruckControls", false, SendMessageOptions.DontRequireReceiver);
		Camera.main.GetComponent<FirefighterZoomCam>().enabled = false;
		
		//hide character
		m_player.SetActive(false);
	}

	protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win)
	{
		// With the defaults and 1000 ms elapsed, (2000 - 1000) / 2 = 500 base points, times 40
		// gives 20000. Elapsed times of 2000 ms or more give 0.
		int baseTimeScore = (int)Mathf.Clamp((baseTimeLevelInMilliseconds - timer.elapsedMilliseconds) / scoringDivider, 0, baseTimeLevelInMilliseconds);
		scoring.AddScore("FireFigther", (int)(scoringMultiplier * baseTimeScore));
	}
		
	protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win)
	{
		if(win) {
			// With the default 2000 ms this is 2 seconds, and the per-fire time bonus is clamped
			// to between 0 and that value.
			int maxTime = baseTimeLevelInMilliseconds / 1000; 
			int time = (int)Mathf.Clamp((maxTime - timer.elapsed) % 60, 0, maxTime);
			counter.AddStuds((int)(m_fires * time / studDivider));
		}
	}
}
