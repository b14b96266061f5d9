// Stand-in for the Adjust attribution plug-in: there is no tracking service here; events are logged.
using System.Collections.Generic;
using UnityEngine;

public class Adjust
{
	public static void trackEvent(string eventToken, Dictionary<string, string> parameters)
	{
		Debug.Log("Adjust.trackEvent: " + eventToken);
	}
}
