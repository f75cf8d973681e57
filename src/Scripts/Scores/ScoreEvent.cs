/*
 * Carries a score category and its points through SendMessage to Scoring's OnScoreEvent.
 */
using UnityEngine;

public class ScoreEvent
{
        public string type;
        public int value;

        public ScoreEvent (string type, int value)
        {
                this.type = type;
                this.value = value;
        }
}
