/*
 * Adds one lap-time row for each Lap message from the player, up to the race's lap count. Every
 * frame, completed laps show their stored chronos, the lap in progress shows the timer's elapsed
 * time minus the finished laps, and later rows show zero. An optional arrow moves to the row of
 * the lap in progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIChrono : MonoBehaviour
{  
    public LapsRunnerDetails lapsRunnerDetails;
    public GameObject arrowLap;
    public GameObject prefab;
    
    private GameTimer gameTimer;
    private RacerGameController m_racerGameController;
    private float initPosY;
    private List<UILabel> labels = new List<UILabel>();
    /// <summary>
    /// Index of the last row created; -1 means no rows yet.
    /// </summary>
    private int lap = -1;

	void Awake()
	{
        // Registered in Awake and removed in OnDestroy.
        Messenger<GameObject,float>.AddListener("Lap",OnLap);

		if(lapsRunnerDetails == null)
		{
			// Falls back to the first Player-tagged object that has LapsRunnerDetails.
			GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Player");
			for(int i = 0; i < gameObjects.Length; ++i)
			{
				lapsRunnerDetails = gameObjects[i].GetComponent<LapsRunnerDetails>();

				if(lapsRunnerDetails)
				{
					break;
				}
			}
		}

        m_racerGameController = FindObjectOfType(typeof(RacerGameController)) as RacerGameController;
        gameTimer = FindObjectOfType(typeof(GameTimer)) as GameTimer;
    }

    void OnDestroy()
    {
        Messenger<GameObject, float>.RemoveListener("Lap", OnLap);        
    }

    void Start()
    {
        if (arrowLap)
        {
            initPosY = arrowLap.transform.localPosition.y;
        }
    }

    void OnLap(GameObject obj, float time)
    {
        // With 3 laps, rows 0, 1 and 2 are created, and a fourth Lap message adds nothing.
        if (obj.CompareTag("Player") && m_racerGameController.laps > (lap + 1))
        {
            CreateNewLapChrono(++lap);
        }
    }

    void CreateNewLapChrono(int lap)
    {
        GameObject go = Instantiate(prefab) as GameObject;
        go.transform.parent = transform;
        // Rows are placed 40 units apart going down: row 2 sits at (100, -80, 0).
        go.transform.localPosition = new Vector3(100,0,0) + (Vector3.up * (-40 * lap));
        go.transform.localScale = Vector3.one;
        labels.Add(go.transform.FindChild("Chrono").GetComponent<UILabel>());
    }

	// Update is called once per frame
	void Update ()
    {        
        float sum = 0;

        for (int i = 0; i < labels.Count; ++i)
        {
            // The last chrono index is treated as the lap in progress: with a count of 3, rows 0
            // and 1 show stored times and row 2 shows running time.
            if (i < lapsRunnerDetails.GetChronoCount() - 1)
            {
                sum += lapsRunnerDetails.GetChrono(i);
                labels[i].text = (i + 1).ToString() + "  " + GameTimer.SecondsToString(lapsRunnerDetails.GetChrono(i));
            }
            else if (i < lapsRunnerDetails.GetChronoCount())
            {
                // sum already holds the finished laps, added in earlier passes of this loop.
                labels[i].text = (i + 1).ToString() + "  " + GameTimer.SecondsToString(gameTimer.elapsed - sum); 

                if(arrowLap)
                {
                    // Uses the same 40-unit spacing, measured from the arrow's starting height.
                    arrowLap.transform.localPosition = new Vector3(arrowLap.transform.localPosition.x, (-40 * i) + initPosY, arrowLap.transform.localPosition.z);
                }
            }
            else
            {
                labels[i].text = (i+1).ToString() + "  " + GameTimer.SecondsToString(0);
            }
        }
	}
}
