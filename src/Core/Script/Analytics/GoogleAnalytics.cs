/*
 * Sends events to the hosting web page. TrackEvent packs them as ["_trackEvent", category, action,
 * label, value], and SendToGoogleAnalytics serializes that list with LitJson, pushes it to _gaq
 * and logs it to the browser console.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoogleAnalytics : IndestructibleSingletonBehaviour<GoogleAnalytics>
{
	public void TrackEvent(string category, string action, string label, int val)
    {
        List<string> args = new List<string>(new string[]{ action, label });        
        SendToGoogleAnalytics(category, args, val);
    }

    private void SendToGoogleAnalytics(string category, List<string> args, int val)
    {
        ArrayList actionArgs = new ArrayList(new string[] { "_trackEvent", category });
        foreach (string arg in args)
        {
            actionArgs.Add(arg);
        }
        actionArgs.Add(val);

        // Example: category "Menu", action "Open", label "" and value 1 evaluate
        // _gaq.push(["_trackEvent","Menu","Open","",1]);
        Application.ExternalEval("_gaq.push(" + LitJson.JsonMapper.ToJson(actionArgs) + ");");
        Application.ExternalCall("console.log", actionArgs.ToArray());
    }
}
