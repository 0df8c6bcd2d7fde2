/*
 * Sends one analytics event, built from its inspector fields, when the component starts.
 */
using UnityEngine;

public class GoogleAnalyticsReporter : MonoBehaviour {

    public Enums.GoogleAnalyticsEventCategory EventCategory;
    public string Label;
    public string Action;
    public int Value;

    protected void Start()
    {
        GoogleAnalytics.Instance.TrackEvent(
            EventCategory: EventCategory.ToString(),
            Label: Label,
            Action: Action,
            Value: Value
            );
    }

}
