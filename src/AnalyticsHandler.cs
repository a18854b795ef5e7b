using UnityEngine;

/// <summary>
/// Stand-in for the analytics service, which can't be had here: each event goes to the log.
/// </summary>
public class AnalyticsHandler : MonoBehaviour {

	public static AnalyticsHandler instance;

	void Awake () {
		instance = this;
	}

	public void LogEvent(string eventName, string value) {
		Debug.Log("Analytics: " + eventName + " (" + value + ")");
	}
}
