/*
 * Controls the coast guard rescue minigame. Awake finds the fuel gauge, rescue counter and drop
 * zone, hides the gauge's UI base and freezes Movement until CompleteIntro arrives. That message
 * starts the timer, UI, movement, fuel use and joystick. A coroutine started in Start polls every
 * frame and finishes the level as a loss when fuel reaches zero, or a win when the rescued count
 * equals the required count. Score and studs shrink as elapsed time grows and scale with the
 * required rescue count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

	public class CoastGuardGameController : MinigameController
	{
		private FuelGauge m_fuelgauge;
        private RescueCounter m_rescueCounter;

        public int baseTimeLevelInMilliseconds = 2000;
        public float studMultiplier = 5.0f;
        public float scoringMultiplier = 13.0f;
	
		public override JobType type
		{
			get{ return JobType.CoastGuard; }
		}
        private DropZone m_dropZone;
		
        private GameObject m_uiBase;

		protected override void Awake()
		{
			
			// This subscription is paired with the removal in OnDestroy, so a destroyed controller
			// does not stay registered.
			Messenger.AddListener("CompleteIntro", OnCompleteIntro);
			
			m_fuelgauge = FindObjectOfType(typeof(FuelGauge)) as FuelGauge;
            m_rescueCounter = FindObjectOfType(typeof(RescueCounter)) as RescueCounter;
            m_dropZone = FindObjectOfType(typeof(DropZone)) as DropZone;
			
            // The UI base is found by path under the fuel gauge and stays hidden until the intro
            // completes.
            m_uiBase = m_fuelgauge.transform.Find("ui/Base").gameObject;
            m_uiBase.SetActive(false);
			
			Movement movement = FindObjectOfType(typeof(Movement)) as Movement;
			// Movement is off so the player cannot move during the intro; OnCompleteIntro turns it
			// back on.
			movement.enabled = false;
			
			base.Awake();
		}
		
		protected override void OnDestroy()
		{			
			Messenger.RemoveListener("CompleteIntro",OnCompleteIntro);

			base.OnDestroy();
		}
		
		void Start()
		{		
			// Stopping first ensures only one Progress loop runs.
			StopAllCoroutines();
			
			StartCoroutine(Progress());
		}
		
		private void OnCompleteIntro()
		{
            // BroadcastMessage reaches only this object and its children, so the StartTimer
            // handler must sit in that hierarchy.
            BroadcastMessage("StartTimer"); 
            m_uiBase.SetActive(true); 
            Movement m = FindObjectOfType(typeof(Movement)) as Movement;
			m.enabled = true;
			
			m_fuelgauge.RunFuelConsumption(true);
			
		    EasyJoystick joy = FindObjectOfType(typeof(EasyJoystick)) as EasyJoystick;
			
    		if(joy)
    			joy.enabled = true;
		}

        private IEnumerator Progress()
        {
            while (true)
            {
                // The loss needs Fuel to equal 0.0 exactly.
                if (m_fuelgauge.Fuel == 0.0f)
                {
                    OnFinish(false);
                }
				
				if (m_rescueCounter.rescued == m_rescueCounter.required)
                {
                    OnFinish(true);
                }

                // Yielding 0 resumes the loop on the next frame.
                yield return 0;
            }
        }

        private void OnFinish(bool win)
        {
            Messenger<bool>.Broadcast("CompleteLevel", win);

            m_uiBase.SetActive(false);

            // This also ends Progress, so the finish is reported once.
            StopAllCoroutines();
        }

        
	
        protected override void Teardown()
        {
			// Teardown lowers the wave scale, tells the helicopter it is losing control, hides the
			// drop zone and stops the fuel gauge.
			Ocean ocean = (FindObjectOfType(typeof(Ocean)) as Ocean);
            Wind wind = ocean.GetComponent<Wind>();

            wind.waveSacale = 0.05f;
			
            HelicopterControls agent = (FindObjectOfType(typeof(HelicopterControls)) as HelicopterControls);
            agent.SendMessage("OnWillLoseControl");
			
            m_dropZone.gameObject.SetActive( false );
			
            m_fuelgauge.enabled = false;
        }
	
        protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win)
        {
            // The time bonus falls to zero at baseTimeLevelInMilliseconds. 500 ms elapsed leaves
            // 1500, so with 3 required rescues and multiplier 13 the score is 3 × 1500 × 13 =
            // 58500.
            int baseTime = Mathf.Clamp(baseTimeLevelInMilliseconds - timer.elapsedMilliseconds, 0, baseTimeLevelInMilliseconds);

            scoring.AddScore("CoastGuard", (int)(m_rescueCounter.required * baseTime * scoringMultiplier));
        }
		
		protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win)
		{
			// Studs are awarded only on a win; a loss adds none.
			if(win)
			{
        		// Integer division turns 2000 ms into 2 seconds. Elapsed 0.5 s leaves 1.5,
        		// truncated to 1, so 3 rescues at multiplier 5 give 15 studs.
        		int baseTime = baseTimeLevelInMilliseconds / 1000;

				int value = (int)Mathf.Clamp(baseTime - timer.elapsed, 0.0f, baseTime);
				counter.AddStuds((int)(value * m_rescueCounter.required * studMultiplier));
			}
		}
	}
