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

        Application.ExternalEval("_gaq.push(" + ToJsArray(actionArgs) + ");");
        Application.ExternalCall("console.log", actionArgs.ToArray());
    }

    private static string ToJsArray(ArrayList items)
    {
        List<string> parts = new List<string>();
        foreach (object item in items)
        {
            if (item == null)
                parts.Add("null");
            else if (item is string)
                parts.Add("'" + ((string)item).Replace("\\", "\\\\").Replace("'", "\\'").Replace("\n", "\\n").Replace("\r", "\\r") + "'");
            else
                parts.Add(item.ToString());
        }
        return "[" + string.Join(",", parts.ToArray()) + "]";
    }
}
