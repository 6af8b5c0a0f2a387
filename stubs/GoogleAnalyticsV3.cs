// Plain stand-in for the Google Analytics plug-in: it prints the screen's name; nothing is sent.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {
	public void LogScreen (string title) { Debug.Log("Analytics screen: " + title); }
}
