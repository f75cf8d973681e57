/*
 * Runs the racing minigame. It loads the track and cinematics scenes additively, then freezes and
 * hides both racers until a CompleteIntro message arrives. That message shows the racers and
 * starts a 3 s countdown; on CompleteCountdown it enables both racers and starts the timer and
 * standings. Each Lap message is checked one frame later. When the player exceeds the lap limit
 * both racers stop and CompleteLevel is sent with m_win, which is cleared if the enemy got there
 * first. Score and studs shrink as elapsed time approaches a base track time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RacerGameController : MinigameController {

    public GameObject spectators;

#pragma warning disable 169
    /// <summary>
    /// Both racers are found in Start and used by every enable and visibility call.
    /// </summary>
    GameObject m_player;
	GameObject m_enemy;
#pragma warning restore 169

    /// <summary>
    /// At or beyond this time, finish score and studs are zero.
    /// </summary>
    public int baseTrackTimeInMilliseconds = 2000;
    public float scoringMultiplier = 11;
	public float studMultiplier = 5;
	/// <summary>
	/// Lap counts line crossings, so with 4 the race ends on the fifth crossing.
	/// </summary>
	public int laps = 4;

	bool m_win = true;
	bool introCompleted = false;

	public override JobType type {
		get {
			return JobType.Racer;
		}
	}
	
	protected override void Awake() {
		// Listeners are removed in OnDestroy.
		Messenger<GameObject, float>.AddListener("Lap", OnLap);
		Messenger.AddListener("CompleteCountdown", OnCompleteCountdown);
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);

		Application.LoadLevelAdditive("Racer_Track_Web");
        Application.LoadLevelAdditive("Racer_Track_Cinematics");

		base.Awake();

    }

	IEnumerator Start() {
		m_player = GameObject.FindGameObjectWithTag("Player");
		// Throws if no RacerBot exists, since .gameObject is read on the result.
		m_enemy = ((RacerBot) FindObjectOfType(typeof(RacerBot))).gameObject;

		// Waits one frame before freezing the racers.
		yield return 0;

		// initialize player and enemy
		SetPlayerObjectEnabled(m_player, false);
        SetEnemyObjectEnabled(m_enemy, false);

        if (spectators)
        {
            spectators.SetActive(false);
        }

        // If the intro already completed, the racers stay visible.
        if (!introCompleted)
        {
            SetObjectVisible(m_player, false);
            SetObjectVisible(m_enemy, false);
        }

	}

    private void OnCompleteIntro()
    {
        if (spectators)
        {
            spectators.SetActive(true);
            // Every component under spectators may react to Begin.
            spectators.BroadcastMessage("Begin", SendMessageOptions.DontRequireReceiver);
        }

        SetObjectVisible(m_player, true);
        SetObjectVisible(m_enemy, true);

        introCompleted = true;

        // The countdown starts only after the intro.
        Countdown();
    }

	protected override void OnDestroy() {
		Messenger<GameObject, float>.RemoveListener("Lap", OnLap);
		Messenger.RemoveListener("CompleteCountdown", OnCompleteCountdown);
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);

        base.OnDestroy();
    }
	
	void Countdown() {
		// Its completion is expected as CompleteCountdown, handled below.
		Messenger<float>.Broadcast ("StartCountdown", 3f, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	void OnCompleteCountdown() {
		SetPlayerObjectEnabled(m_player, true);
		SetEnemyObjectEnabled(m_enemy, true);

		Messenger.Broadcast ("StartTimer");

		UIPosition pos = FindObjectOfType(typeof(UIPosition)) as UIPosition;
		if(pos) {
			pos.SendMessage("StartStandings", SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnLap(GameObject obj, float time) 
	{
        // wait for finish determination
        StartCoroutine (WaitAndCheckState (obj, time));
	}
	
	/// <summary>
	/// The same Lap message reaches LapsRunnerDetails in no fixed order relative to this listener.
	/// Waiting one frame ensures its Lap count already includes this crossing.
	/// </summary>
	IEnumerator WaitAndCheckState(GameObject obj, float time) {
		yield return 0;

        LapsRunnerDetails details = obj.GetComponentInParents<LapsRunnerDetails>();

		// A racer without LapsRunnerDetails is ignored.
		if(details && details.Lap > laps) {
			if(obj.tag == "Player") {
				SetPlayerObjectEnabled(obj, false);

				// When the player finishes, the enemy is frozen too.
				SetEnemyObjectEnabled(GameObject.FindWithTag("Enemy"), false);
				
				Messenger<bool>.Broadcast("CompleteLevel", m_win, MessengerMode.DONT_REQUIRE_LISTENER);
			} else if (obj.tag == "Enemy") {
                var racerBot = obj.GetComponentInParents<RacerBot>();
				// An enemy that finishes first stops accelerating and brakes at 200, and the
				// player can no longer win.
				racerBot.accelerate = false;
				racerBot.deceleration = 200;

				// If enemy finishes before player, then player does not win
				m_win = false;
			}
		}
	}

	/// <summary>
	/// Looks on obj first and then its parents. Toggles scoring, movement, which zeroes speed
	/// either way, and lane control.
	/// </summary>
	void SetPlayerObjectEnabled(GameObject obj, bool e) {
		Racer behavior = obj.GetComponent<Racer>();
		RacerLaneController laneControl = obj.GetComponent<RacerLaneController>();
		RacerScoring scoring = obj.GetComponent<RacerScoring>();

		if(null == scoring) {
			scoring = obj.GetComponent<RacerScoring>();
		}

        if (null == behavior)
        {
			behavior = obj.GetComponentInParents<Racer>();
        }

		if (null == laneControl)
		{
			laneControl = obj.GetComponentInParents<RacerLaneController>();
		}
	
		if (null != scoring)
		{
			scoring.enabled = e;
		}

        if (null != behavior)
        {
            behavior.move = e;
        }

		if(null != laneControl) {
			laneControl.enabled = e;
		}
	}

	/// <summary>
	/// Same lookup for the enemy's Movement, bot, lane control and Rigidbody.
	/// </summary>
	void SetEnemyObjectEnabled(GameObject obj, bool e) {
		Movement movement = obj.GetComponent<Movement>();
		RacerBot behavior = obj.GetComponent<RacerBot>();
		RacerLaneController laneControl = obj.GetComponent<RacerLaneController>();
		Rigidbody rigidBody = obj.GetComponent<Rigidbody>();
		
        if (null == movement)
        {
            movement = obj.GetComponentInParents<Movement>();
        }

        if (null == behavior)
        {
			behavior = obj.GetComponentInParents<RacerBot>();
        }
		
		if (null == laneControl)
		{
			laneControl = obj.GetComponentInParents<RacerLaneController>();
		}

        if (null == rigidBody)
        {
            rigidBody = obj.GetComponentInParents<Rigidbody>();
        }
	
		if (null != movement)
		{
			movement.enabled = e;
		}

        if (null != behavior)
        {
            behavior.enabled = e;
        }
		
		if (null != laneControl)
		{
			laneControl.enabled = e;
		}

		if (null != rigidBody)
		{
			// The Rigidbody is kinematic while the enemy is enabled and is handed back to physics
			// when disabled.
			rigidBody.isKinematic = e;
		}
	}

    void SetObjectVisible(GameObject obj, bool b)
    {
        SkinnedMeshRenderer[] skinnedRends = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
        MeshRenderer[] rends = obj.GetComponentsInChildren<MeshRenderer>();

        for (int i = 0; i < skinnedRends.Length; i++)
        {
            skinnedRends[i].enabled = b;
        }

        for (int i = 0; i < rends.Length; i++)
        {
            rends[i].enabled = b;
        }
    }

    protected override void Teardown()
    {
        if (spectators)
        {
            spectators.SetActive(false);
        }

        SetObjectVisible(m_player, false);
        SetObjectVisible(m_enemy, false);
    }

    protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win)
    {
        // Score is the remaining milliseconds clamped to [0, base], times the multiplier: base
        // 2000 and 1500 elapsed give 500 × 11 = 5500.
        var elapsedMilliseconds = (int)Mathf.Clamp(baseTrackTimeInMilliseconds - timer.elapsedMilliseconds, 0, baseTrackTimeInMilliseconds);
        scoring.AddScore("Finish", (int)(elapsedMilliseconds * scoringMultiplier));
    }

    protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win)
    {
        // Studs work in whole seconds: base 2000 ms gives 2, and 0.5 s elapsed leaves 1.5,
        // truncated to 1, times 5 = 5 studs.
        int baseTrackTimeInMilliseconds = (this.baseTrackTimeInMilliseconds / 1000);
        int elapsedSeconds = (int)Mathf.Clamp(baseTrackTimeInMilliseconds - timer.elapsed, 0, baseTrackTimeInMilliseconds);
        counter.AddStuds((int)(elapsedSeconds * studMultiplier));
    }
}
