/*
 * Runs the raid minigame. Awake freezes enemies and the player, loads two extra scenes additively
 * behind a loading screen and registers message handlers. BeginIntro hides the radar and the
 * loading screen. CompleteIntro turns movement, radar, joystick and timer back on, then starts a
 * fade and the tutorial. Each CreateEnemy raises the total and each CatchEnemy the caught count,
 * and CompleteLevel is broadcast one second after catches reach the total.
 */
using UnityEngine;
using System.Collections;

public class RaidGameController : MinigameController {

	public float			scoringMultiplier = 6.0f;

	/// <summary>
	/// Enemies caught so far; total is the number announced through CreateEnemy.
	/// </summary>
	private int             count;
	private int				total;
	private CameraFader		m_fader;
	private GameObject		m_uiRadar;

	public override JobType type {
		get {
			return JobType.Raid;
		}
	}

	protected override void Awake () {
		Messenger.AddListener( "CreateEnemy", new Callback( OnCreateEnemy ) );
		Messenger.AddListener( "CatchEnemy", new Callback( OnCatchEnemy ) );
		Messenger.AddListener( "CompleteIntro", new Callback( OnCompleteIntro ) );
		Messenger.AddListener( "SkipCinematic", new Callback( OnSkipCinematic ) );

		GameObject[] enemies = GameObject.FindGameObjectsWithTag( "Enemy" );
		foreach ( GameObject enemy in enemies ) {
			enemy.GetComponent<NavAgentFlee>().enabled = false;
		}
		
		GameObject player = GameObject.FindWithTag( "Player" );
		player.GetComponent<CharacterMovement>().enabled = false;

		Indicators indicators = FindObjectOfType(typeof(Indicators)) as Indicators;
		m_uiRadar = indicators.gameObject;

		Messenger.AddListener( "BeginIntro", new Callback( OnBeginIntro ) );

		SceneManager.instance.ShowLoading(true);

		Application.LoadLevelAdditive( "Thief_Raid_Web" );
		Application.LoadLevelAdditive( "Thief_Raid_Cinematics" );

		m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
		
		base.Awake();
	}

	protected override void OnDestroy () {
		// A new delegate for the same method and target compares equal, so these removals match
		// the handlers added in Awake.
		Messenger.RemoveListener( "CreateEnemy", new Callback( OnCreateEnemy ) );
		Messenger.RemoveListener( "CatchEnemy", new Callback( OnCatchEnemy ) );
		Messenger.RemoveListener( "CompleteIntro", new Callback( OnCompleteIntro ) );
		Messenger.RemoveListener( "SkipCinematic", new Callback( OnSkipCinematic ) );
		Messenger.RemoveListener( "BeginIntro", new Callback( OnBeginIntro ) );

		base.OnDestroy();
	}

	private void OnBeginIntro () {
		if ( m_uiRadar ) {
			m_uiRadar.SetActive( false );
		}
		SceneManager.instance.ShowLoading(false);

	}

	private void OnCompleteIntro () {
		if ( m_uiRadar ) {
			m_uiRadar.SetActive( true );
		}		
		BroadcastMessage( "StartTimer" );
		
		GameObject[] enemies = GameObject.FindGameObjectsWithTag( "Enemy" );
		foreach ( GameObject enemy in enemies ) {
			enemy.GetComponent<NavAgentFlee>().enabled = true;
		}

		GameObject player = GameObject.FindWithTag( "Player" );
		player.GetComponent<CharacterMovement>().enabled = true;
		
		Indicators indicators = FindObjectOfType(typeof(Indicators)) as Indicators;
		indicators.SetEnable( true );

		EasyJoystick joystick = FindObjectOfType( typeof( EasyJoystick ) ) as EasyJoystick;
		if ( joystick ) {
			joystick.enabled = true;
		}

		StartCoroutine( FadeInAfterFrame() );
		StartCoroutine( WaitAndStartTutorial() );
	}

	private IEnumerator WaitAndStartTutorial () {
		// Waits one frame before looking up the tutorial.
		yield return 0;

		TutorialSequence tutorial = FindObjectOfType( typeof( TutorialSequence ) ) as TutorialSequence;
		if ( tutorial ) {
			tutorial.StartCoroutine( "BeginTutorial" );
		}
	}

	private IEnumerator FadeInAfterFrame () {
		// Runs after the frame is rendered, sets the fader's fade to 1, then calls
		// FadeOverDuration with 0.0 and 0.16.
		yield return new WaitForEndOfFrame();

		
		if ( m_fader ) {
			m_fader.fade = 1.0f;
			m_fader.FadeOverDuration( 0.0f, 0.16f, true );
		}
	}
	
	private void OnSkipCinematic () {
		// Once the fader is destroyed, FadeInAfterFrame finds it null and skips the fade.
		Destroy( m_fader );
	}

	private void OnCreateEnemy () {
		total++;
	}

	private void OnCatchEnemy () {
        count ++;
        // Reaching the total, such as the third catch when three enemies were created, schedules
        // completion.
        if ( count >= total ) {
			StartCoroutine( OnCatchLastOne() );
		}
	}

	private IEnumerator OnCatchLastOne () {
		yield return new WaitForSeconds( 1.0f );
		Messenger<bool>.Broadcast( "CompleteLevel", true, MessengerMode.DONT_REQUIRE_LISTENER );
	}

	/// <summary>
	/// Stops every fleeing enemy and hides the radar. Player movement is turned off through the
	/// OnSetMovementEnabled message and by disabling CharacterMovement.
	/// </summary>
	protected override void Teardown () {
		if ( m_uiRadar ) {
			m_uiRadar.SetActive( false );
		}
		NavAgentFlee[] enemies = FindObjectsOfType( typeof( NavAgentFlee ) ) as NavAgentFlee[];
		if ( null != enemies) {
			foreach ( NavAgentFlee enemy in enemies ) {
				enemy.enabled = false;
			}
		}
		
		CatchBehaviour player = FindObjectOfType( typeof( CatchBehaviour ) ) as CatchBehaviour;
		if ( null != player ) {
			player.SendMessage( "OnSetMovementEnabled", false );
		}

		CharacterMovement movement = FindObjectOfType( typeof( CharacterMovement ) ) as CharacterMovement;
		if ( null != movement ) {
			movement.SendMessage( "OnSetMovementEnabled", false );
			movement.enabled = false;
		}
	}

	protected override void CalculateScore ( Scoring scoring, GameTimer timer, bool win ) {
		// Start time is truncated to whole seconds before scaling, and elapsed time is clamped to
		// 0 through that value. For example, 20,000 ms elapsed with multiplier 6 scores 120,000.
		int totalMilliseconds = ((int)timer.startTime) * 1000;
		int elapsedMilliseconds = (int)Mathf.Clamp( timer.elapsedMilliseconds, 0.0f, totalMilliseconds );

		scoring.AddScore( "ThiefRaid", (int)( elapsedMilliseconds * scoringMultiplier ) );
	}

	protected override void CalculateStuds ( StudCounter counter, GameTimer timer, bool win ) {

	}

}
