// Plain stand-in for the Google Analytics V4 component: each hit prints a line.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    // made once a run (GoogleAnalytics.Init), it stays across scenes
    void Awake() => DontDestroyOnLoad(gameObject);

    public void LogScreen(string title) => Debug.Log("Analytics: screen " + title);
    public void LogEvent(string category, string action, string label, long value) =>
        Debug.Log("Analytics: event " + category + " / " + action + " / " + label + " / " + value);
    public void DispatchHits() => Debug.Log("Analytics: dispatch");
}
