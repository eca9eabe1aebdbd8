using UnityEngine;
using System.Collections.Generic;

public class CM_FlurryWrapper
{
	//==============================
	// PUBLIC FUNCTIONS
	//==============================
	public static void StartSession()
	{
		FlurryBinding.startSession(CM_GameConfig.FlurryApiKey_iOS);
		FlurryBinding.setSessionReportsOnCloseEnabled(true);
		FlurryBinding.setSessionReportsOnPauseEnabled(true);
	}
	
	//----------------------------------------
	
	public static void EndSession()
	{
	}

	//----------------------------------------
	
	/** Start a single event with indefinite duration to be concluded with a call to EndTimedEvent() method. */
	public static void LogTimedEvent(string strEventName, Dictionary<string, string> dictParameters)
	{
		FlurryBinding.logEventWithParameters(strEventName, dictParameters, true);
	}
	
	//----------------------------------------
	
	/** End a timed event. */
	public static void EndTimedEvent(string strEventName)
	{
		FlurryBinding.endTimedEvent(strEventName);
	}
	
	//----------------------------------------
	
	/** Single event with no timestamp. */
	public static void LogEvent(string strEventName, Dictionary<string, string> dictParameters)
	{
		FlurryBinding.logEventWithParameters(strEventName, dictParameters, false);
	}
}
