/*
 * After StartStandings is received, shows the entry in positions that matches the runner's current
 * rank and hides the rest. It broadcasts a position-down or position-up audio cue whenever the
 * rank differs from the previous frame.
 */
using UnityEngine;

public class UIPosition : MonoBehaviour
{
    public Standings standings;
    public Runner runner;
    public GameObject[] positions;

    private int lastIndex;
    private bool m_update;

    void Awake()
    {
        if (standings == null)
        {
            standings = FindObjectOfType(typeof(Standings)) as Standings;
        }

        if(runner == null)
        {
			GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Player");
			for(int i = 0; i < gameObjects.Length; ++i)
			{
				runner = gameObjects[i].GetComponent<Runner>();

				if(runner)
				{
					break;
				}
			}
		}
    }

	void StartStandings()
	{
        // Seeds lastIndex so the first update plays no cue.
        lastIndex = standings.GetPosition(runner)-1;
		m_update = true;		
	}
	
    void Update()
    {
        if (m_update)
        {
            if (null == standings)
            {
                return;
            }

            // Zero-based rank; an unlisted runner gives -2, so no entry is shown.
            int index = standings.GetPosition(runner) - 1; 
            if (lastIndex != index)
            {                
                // A larger index means a worse rank, so the position-down cue plays.
                if (lastIndex < index)
                {
                    Messenger<RacerAudio.Audio, string>.Broadcast("Audio", RacerAudio.Audio.PositionDown, null, MessengerMode.DONT_REQUIRE_LISTENER);                    
                }
                else
                {
                    Messenger<RacerAudio.Audio, string>.Broadcast("Audio", RacerAudio.Audio.PositionUp, null, MessengerMode.DONT_REQUIRE_LISTENER);
                }

                lastIndex = index;
            }
            
            // A rank beyond the length of positions leaves every entry hidden.
            for (int i = 0; i < positions.Length; i++)
            {
                if (index == i)
                {
                    positions[i].SetActive(true);
                }
                else
                {
                    positions[i].SetActive(false);
                }
            }
        }
    }
}
