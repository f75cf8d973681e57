/*
 * Runs the Arctic minigame. Awake loads the web and cinematics scenes additively and subscribes to
 * the intro events. The intro start freezes the player vehicle's physics, crash handling and
 * keyboard input, and the intro end restores them and starts any SnowStorm. Score and studs reward
 * time left under a base budget, and Teardown stops the vehicle and the storm.
 */
using UnityEngine;
using System.Collections;

public class ArcticGameController : MinigameController
{
	public int baseTimeLevelInMilliseconds = 100000;
	public float scoringMultiplier = 0.1f;
	public float studMultiplier = 3.5f;

	public override JobType type { get { return JobType.Arctic; } }

	protected override void Awake()
	{
		Application.LoadLevelAdditive("Arctic_Web");
		Application.LoadLevelAdditive("Arctic_Cinematics");
		
		// Listen to the intro events
		Messenger.AddListener("BeginIntro", new Callback(OnBeginIntro));
		Messenger.AddListener("CompleteIntro", new Callback(OnCompleteIntro));
		
		base.Awake();
	}
	
	void OnBeginIntro()
	{
		var go = GameObject.FindGameObjectWithTag("Player");
		if (go)
		{
			go.GetComponent<PhysicsVehicleCrash>().enabled = false;
			// A kinematic rigidbody is not moved by physics, so the vehicle holds still while the
			// intro plays.
			go.rigidbody.isKinematic = true;
			go.GetComponent<PhysicsVehicleKeyboardInput>().enabled = false;
		}
	}
	
	void OnCompleteIntro()
	{
		SnowStorm storm = FindObjectOfType(typeof(SnowStorm)) as SnowStorm;
		if(storm) storm.SendMessage("StartStorm", SendMessageOptions.DontRequireReceiver);
		var go = GameObject.FindGameObjectWithTag("Player");
		if (go) 
		{
			go.rigidbody.isKinematic = false;
			go.GetComponent<PhysicsVehicleKeyboardInput>().enabled = true;
			go.GetComponent<PhysicsVehicleCrash>().enabled = true;
		}
		StartCoroutine(WaitAndStartTutorial());
	}
	
	IEnumerator WaitAndStartTutorial()
	{
		yield return 0;
	}

	protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win)
	{
		// Score is the milliseconds left under the base time, clamped to between 0 and the base
		// time, times scoringMultiplier. For example, 100000 - 60000 = 40000, times 0.1 gives
		// 4000; any run over time scores 0.
		var point = Mathf.Clamp(baseTimeLevelInMilliseconds - timer.elapsedMilliseconds, 0, baseTimeLevelInMilliseconds);
		scoring.AddScore("Arctic", (int)(point * scoringMultiplier));
	}
	
	protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win)
	{
		if (win)
		{
			// Studs are given only on a win and are based on whole seconds left. For example, a
			// 100 s budget with 70 s elapsed leaves 30, and 30 × 3.5 = 105 studs.
			var second = baseTimeLevelInMilliseconds / 1000;
			var sec = (int)Mathf.Clamp(second - timer.elapsed, 0f, (float)second);
			
			counter.AddStuds((int)(sec * studMultiplier));
		}
	}
	
	protected override void Teardown()
	{
		PhysicsVehicleKeyboardInput physicsInput = FindObjectOfType(typeof(PhysicsVehicleKeyboardInput)) as PhysicsVehicleKeyboardInput;
		if(physicsInput) physicsInput.enabled = false;
		
		PhysicsVehicle physics = FindObjectOfType(typeof(PhysicsVehicle)) as PhysicsVehicle;
		if(physics) {
			// With zero engine power and a drag of 1, the vehicle loses speed rather than keeps
			// driving.
			physics.enginePower = 0;
			physics.gameObject.rigidbody.drag = 1f;
		}
		
		
		PhysicsVehicleCrash crash = FindObjectOfType(typeof(PhysicsVehicleCrash)) as PhysicsVehicleCrash;
		if(crash) crash.enabled = false;
		
		SnowStorm storm = FindObjectOfType(typeof(SnowStorm)) as SnowStorm;
		if(storm) storm.SendMessage("StopStorm", SendMessageOptions.DontRequireReceiver);
	}
	
	protected override void OnDestroy()
	{
		Messenger.RemoveListener("BeginIntro", new Callback(OnBeginIntro));
		Messenger.RemoveListener("CompleteIntro", new Callback(OnCompleteIntro));
		
		base.OnDestroy();
	}
}
