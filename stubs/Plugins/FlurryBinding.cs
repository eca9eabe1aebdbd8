// Stand-in for the Flurry analytics iOS binding (FlurryBinding): nothing is sent, each call is logged on one line.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each call only logs one Debug.Log line; the real Flurry binding reports to Flurry's analytics
/// servers.
/// </summary>
public static class FlurryBinding
{
	public static void startSession(string apiKey)
	{
		Debug.Log("Flurry: startSession " + apiKey);
	}

	public static void setSessionReportsOnCloseEnabled(bool enabled)
	{
		Debug.Log("Flurry: setSessionReportsOnCloseEnabled " + enabled);
	}

	public static void setSessionReportsOnPauseEnabled(bool enabled)
	{
		Debug.Log("Flurry: setSessionReportsOnPauseEnabled " + enabled);
	}

	public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		List<string> pairs = new List<string>();
		if (parameters != null)
		{
			foreach (KeyValuePair<string, string> pair in parameters)
			{
				pairs.Add(pair.Key + "=" + pair.Value);
			}
		}
		Debug.Log("Flurry: logEvent " + eventName + " {" + string.Join(", ", pairs) + "} timed=" + isTimed);
	}

	public static void endTimedEvent(string eventName)
	{
		Debug.Log("Flurry: endTimedEvent " + eventName);
	}
}
