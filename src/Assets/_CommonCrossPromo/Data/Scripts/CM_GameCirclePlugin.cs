/*
 * A component that forwards achievement progress, score submission and the achievements overlay to
 * CM_GameCircleWrapper, and keeps the most recently woken instance for Instance(). Awake
 * initializes the wrapper and registers only the service-ready callback. The score and achievement
 * result callbacks are added later, in AutenticationReport, and OnDestroy removes all five
 * registrations. Success and failure results share one method name through overloads: one string
 * argument for success, and two for failure, the second being a message.
 */
using UnityEngine;

public class CM_GameCirclePlugin : CM_BasePlugin
{
	//====================================
	// SINGLETON SETUP
	//====================================
	private static CM_GameCirclePlugin		m_rPluginReference			= null;	// singleton reference
	
	//==============================
	// SETUP
	//==============================
	public void Awake()
	{
		// Create singleton pattern
		m_rPluginReference = this;
		
		// Setup GameCircle
		CM_GameCircleWrapper.Initialize();
		// The score and achievement callbacks wait for this one, so they are hooked only after the
		// service reports ready.
		CM_GameCircleWrapper.AddServiceReadyEvent(AutenticationReport);
	}
	
	//----------------------------------------
	
	public void OnDestroy()
	{
		// Every registration is removed, including ones AutenticationReport may never have added;
		// the wrapper's Remove methods are called either way.
		CM_GameCircleWrapper.RemoveServiceReadyEvent(AutenticationReport);
		CM_GameCircleWrapper.RemoveSubmitScoreSucceededEvent(SubmitScoreReport);
		CM_GameCircleWrapper.RemoveSubmitScoreFailedEvent(SubmitScoreReport);
		CM_GameCircleWrapper.RemoveUpdateAchievementSucceededEvent(SubmitAchievementReport);
		CM_GameCircleWrapper.RemoveUpdateAchievementFailedEvent(SubmitAchievementReport);
	}
	
	//==============================
	// PUBLIC FUNCTIONS
	//==============================
	public void UpdateAchievementProgress(string strAchievementName, float fProgress)
	{
		CM_GameCircleWrapper.UpdateAchievementProgress(strAchievementName, fProgress);
	}
	
	//----------------------------------------
	
	public void SubmitScore(string strLeaderboardName, long fScore)
	{
		CM_GameCircleWrapper.SubmitScore(strLeaderboardName, fScore);
	}
	
	//----------------------------------------
	
	public void ShowAchievementsOverlay()
	{
		CM_GameCircleWrapper.ShowAchievementsOverlay();
	}
	
	//==============================
	// CALLBACKS
	//==============================
	private void AutenticationReport()
	{
		// DEBUG PRINT
		if(Debug.isDebugBuild)
		{
			Debug.Log("CM_GameCirclePlugin.AutenticationReport() -> Authenticated!");
		}
		// The delegate type picks the overload. Action<string> binds SubmitScoreReport(string) for
		// success, and Action<string, string> binds the two-string version for failure.
		CM_GameCircleWrapper.AddSubmitScoreSucceededEvent(SubmitScoreReport);
		CM_GameCircleWrapper.AddSubmitScoreFailedEvent(SubmitScoreReport);
		CM_GameCircleWrapper.AddUpdateAchievementSucceededEvent(SubmitAchievementReport);
		CM_GameCircleWrapper.AddUpdateAchievementFailedEvent(SubmitAchievementReport);
	}
	
	//----------------------------------------
	
	private void SubmitScoreReport(string strScoreId)
	{
		// DEBUG PRINT
		if(Debug.isDebugBuild)
		{
			Debug.Log("CM_GameCirclePlugin.SubmitScoreReport() -> Score submission succeded!");
		}
	}
	
	//----------------------------------------
	
	private void SubmitScoreReport(string strScoreId, string strMessage)
	{
		// DEBUG PRINT
		if(Debug.isDebugBuild)
		{
			// On failure, only the message text passed in is logged; the score id is not used.
			Debug.Log("CM_GameCirclePlugin.SubmitScoreReport() -> " + strMessage);
		}
	}
	
	//----------------------------------------
	
	private void SubmitAchievementReport(string strAchievementId)
	{
		// DEBUG PRINT
		if(Debug.isDebugBuild)
		{
			Debug.Log("CM_GameCirclePlugin.SubmitAchievementReport() -> Achievement submission succeded!");
		}
	}
	
	//----------------------------------------
	
	private void SubmitAchievementReport(string strAchievementId, string strMessage)
	{
		// DEBUG PRINT
		if(Debug.isDebugBuild)
		{
			Debug.Log("CM_GameCirclePlugin.SubmitAchievementReport() -> " + strMessage);
		}
	}
	
	//==============================
	// INTERFACE
	//==============================
	public static CM_GameCirclePlugin Instance()
	{
		// Returns the instance whose Awake ran most recently, or null before any has.
		return(m_rPluginReference);
	}
}
