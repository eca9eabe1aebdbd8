/*
 * Keeps a local table of which achievements are completed and sends achievement progress and
 * leaderboard scores to the available social back ends. Construction happens once, through
 * Instance, and authenticates the local user when Game Center use is enabled. A successful login
 * loads the achievement list, and every successful achievement submission reloads it, so the table
 * changes only through these asynchronous callbacks. Achievements are named on the platform by
 * their enum identifier text. Until the first load completes, the table is empty and every query
 * reports the achievement as locked.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using System.Collections.Generic;

public class CM_SocialDataManager
{
	/// <summary>
	/// Maps each achievement to its completed flag as last loaded; entries exist only for
	/// achievements the platform returned.
	/// </summary>
	Dictionary<Achievements, bool> m_vAchievementsStatus;
	private static CM_SocialDataManager m_rSingleton = null;
	
	/// Constructor
	private CM_SocialDataManager()
	{
		m_vAchievementsStatus = new Dictionary<Achievements, bool>();

        if(CM_GameConfig.Instance().UseGameCenterPlugin)
        {
            // Turns on the system banner shown when an achievement completes; this is set before
            // authentication starts.
            GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            Social.localUser.Authenticate(NativeAutenticationReport);
        }
	}
	
	/// Metodi privati
	/// /////////////////////////////////////////////
	private string GetSocialAchievementName(Achievements eAchievementId)
	{
		return eAchievementId.ToString();
	}
	
	/// Report dei metodi "callback" che vengono invocati quando l'operazione nativa finisce
	/// Callback interna. Invocata dopo che la chiamata di autenticazione dell'utente nativa è finita.
	private void NativeAutenticationReport(bool bSuccess)
	{
		if(bSuccess)
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("CM_SocialDataManager.NativeAutenticationReport: Authenticated!");
			}
			
			// Achievements load only after a successful login; a failed login leaves the status
			// table empty.
			Social.LoadAchievements(NativeLoadAchievementReport);
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_SocialDataManager.NativeAutenticationReport: Failed to authenticate!");
		}
	}
	
	// Callback interna. Invocata dopo che la chiamata di invio del punteggio nativa finisce.
	private void NativeSubmitScoreReport(bool bSuccess)
	{
        if(Debug.isDebugBuild)
        {
            if(bSuccess)
            {
                Debug.Log("CM_SocialDataManager.NativeSubmitScoreReport: Report succeded!");
            }
            else
            {
                Debug.LogError("CM_SocialDataManager.NativeSubmitScoreReport: Report failed");
            }
        }
	}
	
	/// Callback interna. Invocata dopo che la chiamata di invio dell'achievement nativa finisce.
	private void NativeSubmitAchievementReport(bool bSuccess)
	{
		if(bSuccess)
		{
			// Reloading after a successful report brings the local table up to date; a failed
			// report leaves the table as it was.
			Social.LoadAchievements(NativeLoadAchievementReport);
		}
		
        if(Debug.isDebugBuild)
        {
            if(bSuccess)
            {
                Debug.Log("CM_SocialDataManager.NativeSubmitAchievementReport: Report succeded!");
            }
            else
            {
                Debug.LogError("CM_SocialDataManager.NativeSubmitAchievementReport: Report failed");
            }
        }
	}
	
	/// Callback interna. Invocata dopo che il caricamento degli achievements in locale è finito.
	private void NativeLoadAchievementReport(IAchievement[] vAchievements)
	{
		if(vAchievements != null)
		{
			if(Debug.isDebugBuild && CM_GameConfig.Instance().DebugAchievementData)
			{
				Debug.Log("LOADING SOCIAL ACHIEVEMENT STATUS - START");
			}

			// Each returned achievement is matched by name against enum values 0 to 27; ids that
			// match none are ignored, and a match overwrites any earlier value.
			foreach(IAchievement rAchievement in vAchievements)
			{
				for(int i = 0; i < 28; ++i)
				{
					if(rAchievement.id == GetSocialAchievementName((Achievements)i))
					{
						m_vAchievementsStatus[(Achievements)i] = rAchievement.completed;
						if(Debug.isDebugBuild && CM_GameConfig.Instance().DebugAchievementData)
						{
							Debug.Log("ACHIEVEMENT: " + rAchievement.id + " - value:" + rAchievement.percentCompleted + " - completed: " + rAchievement.completed);
						}
					}
				}
			}
			
			if(Debug.isDebugBuild && CM_GameConfig.Instance().DebugAchievementData)
			{
				Debug.Log("LOADING SOCIAL ACHIEVEMENT STATUS - END");
			}
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_SocialDataManager.NativeLoadAchievementReport: Loading failed");
		}
	}

	/// Metodi pubblici
	/// /////////////////////////////////////////
	public bool IsAchievementUnlocked(Achievements eAchievementId)
	{
		bool bUnlocked = true;
		// TryGetValue fails for achievements the platform has not returned, so those count as
		// locked.
		if(!m_vAchievementsStatus.TryGetValue(eAchievementId, out bUnlocked))
		{
			bUnlocked = false;
		}
		
		return bUnlocked;
	}
	
	/// <summary>
	/// Each back end gets the progress on its own: Facebook and GameCircle when their instances
	/// exist, and Game Center when its flag is set, with the result arriving later in
	/// NativeSubmitAchievementReport.
	/// </summary>
	public void ReportAchievementStatus(Achievements eAchievementId, double dProgress)
	{
		if(CM_FacebookPlugin.Instance() != null)
		{
			CM_FacebookPlugin.Instance().ReportAchievementStatus(eAchievementId, dProgress);
		}
		
		if(CM_GameCirclePlugin.Instance() != null)
		{
			CM_GameCirclePlugin.Instance().UpdateAchievementProgress(GetSocialAchievementName(eAchievementId), (float)dProgress);
		}
		
		if(CM_GameConfig.Instance().UseGameCenterPlugin)
		{	
			// Invio richiesta di aggiornamento
			Social.ReportProgress(GetSocialAchievementName(eAchievementId), dProgress, NativeSubmitAchievementReport);
		}
	}
	
	public void ReportLeaderboardScore(float fOverallScore)
	{
		if(CM_GameCirclePlugin.Instance() != null)
		{
			// Casting the float score to long drops the fraction, so 1234.9 is submitted as 1234.
			CM_GameCirclePlugin.Instance().SubmitScore(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_LEADER_TOTAL_SCORE], (long)fOverallScore);
		}
		
		if(CM_GameConfig.Instance().UseGameCenterPlugin)
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("CM_SocialDataManager.ReportLeaderboardScore: Richiesta di caricamento del punteggio sul GameCenter: " + fOverallScore);
			}
			
			Social.ReportScore((long)fOverallScore, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_LEADER_TOTAL_SCORE], NativeSubmitScoreReport);
		}
    }
	
	/// Singletone (maledetti singleton!!!!!)
	/// ////////////////////////////////////////////////////
	public static CM_SocialDataManager Instance()
	{
		// Created on first use; CM_SceneManager.Start calls this, so authentication begins at
		// startup.
		if(m_rSingleton == null)
		{
			m_rSingleton = new CM_SocialDataManager();
		}
		
		return m_rSingleton;
	}
}
