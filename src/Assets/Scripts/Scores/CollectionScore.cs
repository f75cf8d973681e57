/*
 * On each OnCollected message, adds value under "Collection" to the Scoring object found once in
 * Awake. Nothing is added if no Scoring exists.
 */
using UnityEngine;

public class CollectionScore : MonoBehaviour
{
        public int value;

        private Scoring scoring;

        void Awake ()
        {
                scoring = FindObjectOfType(typeof(Scoring)) as Scoring;
        }
        
        void OnCollected (Collector collector)
        {
                if (scoring)
                        scoring.AddScore("Collection", value);
        }
}
