/*
 * Counts elapsed seconds, advancing only in Update while the timer is not stopped. It starts in
 * Start when startAutomatically is set, on the first trigger entry when startTrigger is set, or on
 * a "StartTimer" message, and it stops on "StopTimer". In countdown mode it clamps time at
 * startTime, stops, and broadcasts "TimerExpire". The remaining values are startTime minus
 * elapsed, floored at zero, and the static helpers format seconds for display.
 */
using UnityEngine;

public class GameTimer : MonoBehaviour
{
        public bool countDown = false;
        public float startTime = 60.0f;
        public bool startAutomatically = true;
        public bool startTrigger;

        bool stopped = true;

        float time;

        void Awake()
        {
                // Registered in Awake and removed in OnDestroy, so the messenger no longer calls
                // this component once it is destroyed.
                Messenger.AddListener("StartTimer", StartTimer);
                Messenger.AddListener("StopTimer", StopTimer);
        }

        void OnDestroy()
        {
                Messenger.RemoveListener("StartTimer", StartTimer);
                Messenger.RemoveListener("StopTimer", StopTimer);
        }

        void Start()
        {
                time = 0.0f;

                if (startAutomatically)
                        StartTimer();
        }

        void Update()
        {
                if (!stopped)
                {
                        time += Time.deltaTime;

                        // Without countDown, time grows without limit and "TimerExpire" never
                        // fires. Clamping to startTime makes remaining read exactly zero after
                        // expiry.
                        if (countDown && time >= startTime)
                        {
                                time = startTime;
                                StopTimer();
                                Messenger.Broadcast("TimerExpire", MessengerMode.DONT_REQUIRE_LISTENER);
                        }
                }
        }

        void OnTriggerEnter(Collider other)
        {
                if(startTrigger)
                {
                        StartTimer();
                        // Clearing the flag means only the first trigger entry starts the timer.
                        // Later entries do nothing, even after a StopTimer.
                        startTrigger = false;
                }
        }

        void StartTimer()
        {
                stopped = false;
        }

        void StopTimer()
        {
                stopped = true;
        }

        void ResetTimer()
        {
                time = 0.0f;
        }
        
        void ResetTimerWithValue(float val)
        {
                time = 0.0f;
                startTime = val;
        }

        public float elapsed { get { return time; } }
        public int elapsedMilliseconds { get { return (int)(time * 1000.0f); } }
        public float remaining { get { return Mathf.Max(startTime - time, 0.0f); } }
        /// <summary>
        /// Example: with startTime 60 and time 59.25, the result is 0.75 × 1000 = 750, truncated to
        /// int but returned as a float.
        /// </summary>
        public float remainingMilliseconds { get { return (int)(Mathf.Max(startTime - time, 0.0f) * 1000.0f); } }

        public static string SecondsToString(int sec)
        {
                // Example: 125 gives min 2 and seconds 5, formatted as "02:05".
                int min = sec / 60;
                int seconds = sec % 60;
                return string.Format("{0:00}:{1:00}", min, seconds);
        }
        
        //Doesn't work for int
        public static string SecondsToString(float sec)
        {
                sec = Mathf.Max(0.0f, sec);

                int min = (int)(sec / 60.0f);
                int seconds = (int)(sec % (60.0f));
                // Example: 75.37 gives min 1, seconds 15 and decaSeconds (15.37 − 15) × 10 = 3, so
                // the result is "1:15.3". For 9.5 the minutes part is dropped because min is 0,
                // giving "09.5".
                int decaSeconds = (int)((sec % (60.0f) - seconds)*10.0f);                
                
                min = Mathf.Max(0, min);
                seconds = Mathf.Max(0, seconds);
                decaSeconds = Mathf.Max(0, decaSeconds);                                

                string format = string.Empty;

                if(min > 0)
                {
                        format += string.Format("{0:0}:",min);
                }
                format += string.Format("{0:00}.{1:0}", seconds, decaSeconds);

                return format;                
                
        }
}
