/*
 * Referees a round of several trains. Each "Play" restarts a countdown that shrinks per train,
 * lowers the match probability and reads how many lots remain. Each "CompleteCargo" decrements
 * that count. A timer expiry or a delivered lot triggers GameStatus, which acts only once
 * CargoController reports transport complete. GameStatus then either ends the level, broadcasting
 * "CompleteLevel" with a win when failures stay under maxFail, or asks for the next train and
 * advances the train counter.
 */
using UnityEngine;

public class TrainCargoGameController : MinigameController
{
	public float timeByTrain = 3f;
	public int numTrains = 3;
	public float timeRemove = 5f;
	public int maxFail = 3;
	public float matchBaseProbability = 1f;
	public float matchPurcentToRemove = 0.2f;

	/// <summary>
	/// One-based index of the train being played; GameStatus increments it after each "NextTrain".
	/// </summary>
	private int m_currentTrain = 1;
		
	int m_total;
	int m_fail;

	bool m_timeExpire;
	
	public override JobType type
	{
		get { return JobType.Police; }
	}

	public int Fail
	{
		get
		{
			return m_fail;
		}
	}

	public float MatchProbability
	{
		get
		{
			return matchBaseProbability;
		}		
	}

	protected override void Awake ()
	{
		base.Awake();
		
		Messenger.AddListener("TimerExpire", OnTimerExpire);
		Messenger.AddListener("CompleteCargo", OnCompleteCargo);
		Messenger.AddListener("Play", OnPlay);
		
		matchBaseProbability = Mathf.Clamp01(matchBaseProbability);
	}

	void Start()
	{
		GameObject timerObject = new GameObject("GameTimer");
		m_timer = timerObject.AddComponent<GameTimer>();
		// The timer counts down and waits for OnPlay to start it with the per-train value.
		m_timer.startTime = timeByTrain;
		m_timer.countDown = true;
		m_timer.startAutomatically = false;

		UIStopwatch timerUI = FindObjectOfType(typeof(UIStopwatch)) as UIStopwatch;
							
		if (null != timerUI) 
		{
			timerUI.SetGameTimer(m_timer);
		}
	}

	protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win)
	{
	}

	protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win)
	{
	}

	protected override void Teardown()
	{
	}

	protected override void OnDestroy()
	{
		Messenger.RemoveListener("TimerExpire", OnTimerExpire);
		Messenger.RemoveListener("CompleteCargo", OnCompleteCargo);
		Messenger.RemoveListener("Play", OnPlay);
		
		base.OnDestroy();
	}

	void OnPlay()
	{
		if (m_timer)
		{		
			// Each later train gets timeRemove fewer seconds: with timeByTrain 30 and timeRemove
			// 5, the third train gets 30 - 10 = 20.
			m_timer.SendMessage("ResetTimerWithValue", timeByTrain - timeRemove * (m_currentTrain - 1), SendMessageOptions.DontRequireReceiver);
			m_timer.SendMessage("StartTimer", SendMessageOptions.DontRequireReceiver);
		}
		
		// The reduction stacks on the already lowered value: starting at 1 with 0.2, train 1 keeps
		// 1, train 2 gets 0.8, and train 3 gets 0.8 - 0.4 = 0.4.
		matchBaseProbability -= matchPurcentToRemove * (m_currentTrain - 1);		
		matchBaseProbability = Mathf.Clamp01(matchBaseProbability);
		
		m_total = CargoController.instance.AvailableLot;
	}

	void OnTimerExpire()
	{
		m_timeExpire = true;

		InputCargoTrain train =  FindObjectOfType(typeof(InputCargoTrain)) as InputCargoTrain;
						
		if (null != train)
		{
			train.EnableInput(false);	
		}
		
		if (m_timer)
		{
			m_timer.SendMessage("StopTimer");
		}
		
		GameStatus();
	}

	void OnCompleteCargo()
	{
		m_total--;	
		
		// Kept within 0 to 50, so extra completions never push it negative.
		m_total = Mathf.Clamp(m_total, 0, 50) ;
		
		GameStatus();
	}

	void GameStatus()
	{
		if (CargoController.instance.TransportIsComplete)
		{
			if (m_timeExpire)
			{
				// Lots still waiting when time ran out count as failures: maxFail 3 and two misses
				// of 2 lots give 4, ending the level as lost.
				m_fail += m_total;
			}
		
			// The level ends on the last train once it is cleared or timed out, or on any train as
			// soon as failures reach maxFail.
			if ( (numTrains == m_currentTrain && (m_total == 0 || m_timeExpire)) || (m_fail >= maxFail) )
			{
				m_timeExpire = false;

				InputCargoTrain train =  FindObjectOfType(typeof(InputCargoTrain)) as InputCargoTrain;
						
				if (null != train)
				{
					train.EnableInput(false);	
				}

				Messenger<bool>.Broadcast("CompleteLevel", m_fail < maxFail, MessengerMode.DONT_REQUIRE_LISTENER);
			}				
			else if (m_total == 0 || m_timeExpire)
			{
				m_timeExpire = false;				
				
				if (m_timer)
				{
					m_timer.SendMessage("StopTimer");
				}
				
				Messenger.Broadcast("NextTrain", MessengerMode.DONT_REQUIRE_LISTENER);
				
				m_currentTrain++;		
			
			}
		}

	}
}
