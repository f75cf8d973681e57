/*
 * Ranks the listed runners by re-sorting a list every frame. In normal order, a higher lap comes
 * first, then a higher lane index on the last arc of an ArcTrack, then a greater distance along
 * the track. Setting reverse flips all three keys. GetPosition reads a runner's 1-based rank from
 * the last sort, and GetCountRunners gives the list size.
 */
using System.Collections.Generic;
using UnityEngine;

public class Standings: MonoBehaviour
{
    private struct Standing
    {
        public Runner runner;
        public LapsRunnerDetails details;

        public Standing(Runner _runner, LapsRunnerDetails _details)
        {
            runner = _runner;
            details = _details;
        }

        /// <summary>
        /// Read fresh on every access, so each sort compares live track distances.
        /// </summary>
        public float distance { get { return runner.track.GetDistance(runner.index, runner.current, 0f); } }
                
        public int lap { get { return details.Lap; } }

    }

    /// <summary>
    /// When true, the lowest lap, lane index and distance sort first.
    /// </summary>
    public bool reverse;   

    public Runner[] runners;

    private List<Standing> standings = new List<Standing>();

    
    public int GetPosition(Runner runner)
    {
        for(int i = 0; i < standings.Count; ++i)
        {
            if(standings[i].runner == runner)
            {
                return i + 1;
            }
        }
        // Returns -1 for a runner that is not listed, including before Start fills the list.
        return -1;
    }

	public int GetCountRunners()
	{
		return standings.Count;
	}

    void Start()
    {
        for (int i = 0; i < runners.Length; i++)
        {
            standings.Add(new Standing(runners[i],runners[i].GetComponent<LapsRunnerDetails>())); 
        }        
    }

    void Update()
    {
        if (reverse)
        {
            standings.Sort((a, b) =>
            {
                if (a.lap == b.lap)
                {
                    int indexA = 0;
                    int indexB = 0;
                    
                    // A runner on a track other than an ArcTrack keeps lane index 0.
                    if(a.runner.track is ArcTrack)
                    {
                        ArcTrack arcTrack = (ArcTrack)a.runner.track;
                        // The lane index comes from the RacerLaneProperties on the track's last
                        // arc.
                        Arc arc = arcTrack.arcs[a.runner.track.segments - 1];
                        RacerLaneProperties arcProperties = arc.GetComponent<RacerLaneProperties>();                    
                        indexA = arcProperties.index;
                    }

                    if(b.runner.track is ArcTrack)
                    {
                        ArcTrack arcTrack = (ArcTrack)b.runner.track;
                        Arc arc = arcTrack.arcs[b.runner.track.segments - 1];                                               
                        RacerLaneProperties arcProperties = arc.GetComponent<RacerLaneProperties>();                        
                        indexB = arcProperties.index;
                    }                                        

                    int compare = indexA.CompareTo(indexB);

                    if(compare == 0)
                    {
                        // Reverse order: the smaller distance sorts first.
                        return a.distance.CompareTo(b.distance);
                    }

                    return compare;        
                }
                return a.lap.CompareTo(b.lap);
            }); 
        }
        else
        {
            // List.Sort is not stable, so runners tied on all three keys may swap places from one
            // frame to the next.
            standings.Sort((a,b) => 
            {
                if(a.lap == b.lap)
                {
                    int indexA = 0;
                    int indexB = 0;
                    
                    if(a.runner.track is ArcTrack)
                    {
                        ArcTrack arcTrack = (ArcTrack)a.runner.track;
                        Arc arc = arcTrack.arcs[a.runner.track.segments - 1];                        
                        RacerLaneProperties arcProperties = arc.GetComponent<RacerLaneProperties>();                    
                        indexA = arcProperties.index;
                    }

                    if(b.runner.track is ArcTrack)
                    {
                        ArcTrack arcTrack = (ArcTrack)b.runner.track;
                        Arc arc = arcTrack.arcs[b.runner.track.segments - 1];                        
                        RacerLaneProperties arcProperties = arc.GetComponent<RacerLaneProperties>();                        
                        indexB = arcProperties.index;
                    }                    

                    int compare = indexA.CompareTo(indexB);

                    if(compare == 0)
                    {
                        // Negated so the runner further along ranks ahead.
                        return -a.distance.CompareTo(b.distance);
                    }

                    return -compare;                                                            
                }
                // Laps 3 and 2 compare to 1, negated to -1, so the runner on lap 3 comes first.
                return -a.lap.CompareTo(b.lap);
            });
        }  
    }
}
