/*
 * A countdown driven by Time.time that only advances when IsDone is polled: IsDone subtracts the
 * time passed since its last reading, clamps at zero and reports completion. Reset restarts from a
 * length, Complete forces zero, and Pause and Resume freeze the count. progress rises from 0 at
 * full length to 1 at zero; for example, length 10 with time 2.5 gives 0.75.
 */
using UnityEngine;

public class Timer
{    
        public Timer (float length)
        {
                m_Length = length;                                
        }
        
        float m_Time;
        
        public float time
        {
                get { return m_Time; }
                set { m_Time = value; }
        }

        float m_Length;
        
        public float length
        {
                get { return m_Length; }
                set { m_Length = value; }
        }
        
        public float progress
        {
                get { return 1.0f - (m_Time / m_Length); }
        }

        float m_LastTime;
        bool m_Paused;

        public void Pause ()
        {
                // Subtracts the time since the last reading before pausing, so that interval still
                // counts. Resume then restarts the reference clock.
                float f = Time.time - m_LastTime;
                m_Time -= f;

                m_Paused = true;
        }
        
        public void Resume ()
        {
                m_LastTime = Time.time;

                m_Paused = false;
        }

        public void Reset ()
        {
                Reset (m_Length);
        }

        public void Reset (float l)
        {
                m_LastTime = Time.time;
                m_Time = l;
        }

        public void Complete ()
        {
                m_Time = 0.0f;
        }
        
        public bool IsDone ()
        {
                if (m_Paused)
                {
                        return m_Time <= 0.0f;
                }

                float f = Time.time - m_LastTime;
                m_Time -= f;
                m_LastTime = Time.time;

                if (m_Time <= 0.0f)
                {
                        m_Time = 0.0f;
                        return true;
                }

                return false;
        }
}
