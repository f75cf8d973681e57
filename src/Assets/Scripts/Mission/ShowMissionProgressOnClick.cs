/*
 * Clickable 3D mission button: unless the press was canceled, it broadcasts CreateMissionMenu with
 * the mission id, and it logs an analytics event on every click, canceled or not.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowMissionProgressOnClick : UI3DButton
{
    public string id;

    void OnClick()
    {
        if (!canceled)
        {
            Messenger<string>.Broadcast("CreateMissionMenu", id, MessengerMode.DONT_REQUIRE_LISTENER);
        }

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["category"] = "Neighborhoods";
        parameters["action"] = "MissionClicked";
        parameters["label"] = id;

        SingletonBehaviour<AnalyticsManager>.instance.LogEvent(parameters);
    }
}
