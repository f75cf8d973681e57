/*
 * Forwards analytics events, given as a string dictionary, to GoogleAnalytics.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnalyticsManager : IndestructibleSingletonBehaviour<AnalyticsManager>
{
	string[] games = new string[]{"Fire", "Raid", "Racer", "Police", "Emergency", "Airport", "coastguard"};

    protected override void Awake()
    {
        Debug.Log("AnalyticsManager Awake");
        base.Awake();
    }
    
    /// <summary>
    /// "category" and "action" must be present or the dictionary lookup throws. "value" must parse
    /// as an integer and defaults to 0; "label" defaults to an empty string.
    /// </summary>
    public void LogEvent(Dictionary<string, string> args)
    {
        // Handle comman args
        int val = args.ContainsKey("value") ? System.Convert.ToInt32(args["value"]) : 0;
        string actionLabel = args.ContainsKey("label") ? args["label"] : string.Empty;

        // Google Analytics
		GoogleAnalytics.instance.TrackEvent(args["category"], args["action"], actionLabel, val);        
    }
}
