// Stand-in for the TalkingData game analytics SDK: events are written to the log instead of being sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TalkingDataGA
{
    public static void OnEvent(string eventId, Dictionary<string, object> eventData)
    {
        string data = eventData == null ? "" : string.Join(", ", eventData.Select(pair => pair.Key + "=" + pair.Value));
        Debug.Log("TalkingDataGA.OnEvent " + eventId + " {" + data + "}");
    }
}
