// Stand-in for the game's analytics service: each event is logged to the console.
using UnityEngine;

public class GVAnalyticsManager : MonoBehaviour
{
    public static GVAnalyticsManager instance;

    public enum GVAnalyticsEvent { LevelFailed, LevelComplete, RateUsInGame, RateUsNo, RateUsYes }

    void Awake()
    {
        instance = this;
    }

    public void LogEvent(GVAnalyticsEvent analyticsEvent)
    {
        LogEvent(analyticsEvent.ToString());
    }

    public void LogEvent(GVAnalyticsEvent analyticsEvent, int value)
    {
        LogEvent(analyticsEvent + " " + value);
    }

    public void LogEvent(string analyticsEvent)
    {
        Debug.Log("Analytics: " + analyticsEvent);
    }
}
