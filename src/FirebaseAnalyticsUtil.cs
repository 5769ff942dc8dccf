/*
 * Forwards an event name and its JSON payload to the platform's Firebase reporting.
 */
using UnityEngine;

public static class FirebaseAnalyticsUtil
{
    public static void SendEvent(string eventName, string json)
    {
		Reg.PlatformAPI.ReportEventByFireBase(eventName,json);
    }    
}
