// Stand-in for the Google Analytics v4 plug-in: each hit is printed as one "analytics:" line.
using System;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void LogScreen(string title)
    {
        Console.WriteLine("analytics: screen " + title);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Console.WriteLine("analytics: event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }
}
