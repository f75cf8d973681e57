/*
 * Keeps a running total plus a per-category breakdown, fed by direct AddScore calls or
 * OnScoreEvent messages. For example, two "Catch" additions of 750 leave the breakdown at Catch
 * 1500 and the score at 1500.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scoring : MonoBehaviour
{
        private int m_score;
        private Dictionary<string, int> m_breakdown = new Dictionary<string, int>();

        public int score { get { return m_score; } }

        void OnScoreEvent(ScoreEvent scoreEvent)
        {
                AddScore(scoreEvent.type, scoreEvent.value);
        }

        public void AddScore(string type, int value)
        {                
                if (m_breakdown.ContainsKey(type))
                {
                        m_breakdown[type] += value;
                }
                else
                {
                        m_breakdown.Add(type, value);
                }

                m_score += value;
        }
}
