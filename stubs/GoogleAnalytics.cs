// Stand-in for the Google Analytics plug-in: there is no analytics server here, so each event is
// written to the log.
using UnityEngine;

/// <summary>
/// Tracks events by writing them to the log.
/// </summary>
public class GoogleAnalytics
{
    private static readonly GoogleAnalytics instance = new GoogleAnalytics();

    public static GoogleAnalytics Instance
    {
        get { return instance; }
    }

    public void TrackEvent(string EventCategory, string Label, string Action, int Value)
    {
        Debug.Log(string.Format("Analytics event: {0}, {1}, {2}, {3}", EventCategory, Label, Action, Value));
    }
}
