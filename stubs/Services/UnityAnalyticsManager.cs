// Stand-in for the Unity Analytics service wrapper: keeps each event and prints it; nothing is sent.
using System;
using System.Collections.Generic;

public class UnityAnalyticsManager
{
    public static UnityAnalyticsManager _instance = new UnityAnalyticsManager();
    public readonly List<string> events = new List<string>();

    public void TrackAnEvent(string eventName, string detail)
    {
        events.Add(eventName + ": " + detail);
        Console.WriteLine("[analytics] " + eventName + ": " + detail);
    }
}
