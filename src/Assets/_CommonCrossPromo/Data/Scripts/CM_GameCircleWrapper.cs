/*
 * A static layer between CM_GameCirclePlugin and the service, with no state of its own. It offers
 * initialize, achievement progress, score submission and overlay calls, plus Add/Remove pairs for
 * service-ready, score results and achievement results. Success events take Action<string> and
 * failure events take Action<string, string>, which is how the plugin's overloaded report methods
 * each bind to the right event.
 */
using UnityEngine;
using System;

/// <summary>
/// All members are static, so the plugin calls them on the type and never creates an instance.
/// </summary>
public class CM_GameCircleWrapper
{
	//==============================
	// PUBLIC FUNCTIONS
	//==============================
	public static void Initialize()
	{}
	
	//----------------------------------------
	
	public static void UpdateAchievementProgress(string strAchievementName, float fProgress)
	{}
	
	//----------------------------------------
	
	public static void SubmitScore(string strLeaderboardName, long fScore)
	{}
	
	//----------------------------------------
	
	public static void ShowAchievementsOverlay()
	{}
	
	//----------------------------------------
	
	public static void AddServiceReadyEvent(Action evtServiceReadyEvent)
	{}
	
	//----------------------------------------
	
	public static void AddSubmitScoreSucceededEvent(Action<string> evtSubmitScoreSucceededEvent)
	{}
	
	//----------------------------------------
	
	public static void AddSubmitScoreFailedEvent(Action<string, string> evtSubmitScoreFailedEvent)
	{}
	
	//----------------------------------------

	public static void AddUpdateAchievementSucceededEvent(Action<string> evtUpdateAchievementSucceededEvent)
	{}

	//----------------------------------------
	
	public static void AddUpdateAchievementFailedEvent(Action<string, string> evtUpdateAchievementFailedEvent)
	{}
	
	//----------------------------------------
	
	public static void RemoveServiceReadyEvent(Action evtServiceReadyEvent)
	{}
	
	//----------------------------------------
	
	public static void RemoveSubmitScoreSucceededEvent(Action<string> evtSubmitScoreSucceededEvent)
	{}
	
	//----------------------------------------

	public static void RemoveSubmitScoreFailedEvent(Action<string, string> evtSubmitScoreFailedEvent)
	{}

	//----------------------------------------

	public static void RemoveUpdateAchievementSucceededEvent(Action<string> evtUpdateAchievementSucceededEvent)
	{}

	//----------------------------------------
	
	public static void RemoveUpdateAchievementFailedEvent(Action<string, string> evtUpdateAchievementFailedEvent)
	{}
}
