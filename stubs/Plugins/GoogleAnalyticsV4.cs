// Stand-in for the Google Analytics v4 plug-in: each hit is printed as one "analytics:" line; its object lasts the app run.
using System;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void LogScreen(string title)
    {
        Console.WriteLine("analytics: screen " + title);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Console.WriteLine("analytics: event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }
}
