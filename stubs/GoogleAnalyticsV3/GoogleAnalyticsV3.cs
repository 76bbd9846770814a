// Stand-in for the Google Analytics V3 Unity plug-in (not available here): keeps the hits it is given and sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	// Stand-in only: the hits logged so far, one line each, for a test to read.
	public readonly List<string> hits = new List<string>();

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		hits.Add("event " + eventCategory + " " + eventAction + " " + eventLabel + " " + value);
	}

	public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
	{
		hits.Add("timing " + timingCategory + " " + timingInterval + " " + timingName + " " + timingLabel);
	}
}
