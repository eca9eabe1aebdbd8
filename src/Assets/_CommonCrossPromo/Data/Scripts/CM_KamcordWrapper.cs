/*
 * Forwards each call unchanged to the static Kamcord class and keeps no state of its own.
 * CM_KamcordPlugin calls SetFacebookAppID and SetYouTubeVideoCategory from its Awake, and passes
 * its other public methods through here one for one. Two calls differ from a direct Kamcord call:
 * SetFacebookAppID reads its ID from CM_GameConfig, and SetLevelAndScore turns the score into a
 * double.
 */
using UnityEngine;

public class CM_KamcordWrapper
{
	//==============================
	// PUBLIC FUNCTIONS
	//==============================
	public static void SetFacebookAppID()
	{
		// No parameter is taken: the ID is always CM_GameConfig.FacebookAppID, so changing it
		// means changing the config.
		Kamcord.SetFacebookAppID(CM_GameConfig.FacebookAppID);
	}
	
	//----------------------------------------
	
	public static void SetYouTubeVideoCategory(Kamcord.YouTubeVideoCategory eCategory)
	{
		Kamcord.SetYouTubeVideoCategory(eCategory);
	}
	
	//----------------------------------------
	
	public static void StartRecording()
	{
		Kamcord.StartRecording();
	}
	
	//----------------------------------------
	
	public static void StopRecording()
	{
		Kamcord.StopRecording();
	}
	
	//----------------------------------------
	
	public static bool IsRecording()
	{
		return(Kamcord.IsRecording());
	}
	
	//----------------------------------------
	
	public static void SetLevelAndScore(string strLevel, int iScore)
	{
		// An int converts to double exactly, so a score of 1500 reaches Kamcord as 1500.0 with no
		// rounding.
		Kamcord.SetLevelAndScore(strLevel, (double)iScore);
	}
	
	//----------------------------------------
	
	public static void SetDefaultTitle(string strDefaultTitle)
	{
		Kamcord.SetDefaultTitle(strDefaultTitle);
	}
	
	//----------------------------------------
	
	public static void SetDefaultEmailSubjectAndBody(string strDefaultMailSubject, string strDefaultMailbody)
	{
		Kamcord.SetDefaultEmailSubjectAndBody(strDefaultMailSubject, strDefaultMailbody);
	}
	
	//----------------------------------------
	
	public static void SetTwitterDescription(string strTwitterDescription)
	{
		Kamcord.SetTwitterDescription(strTwitterDescription);
	}
	
	//----------------------------------------
	
	public static void SetYouTubeSettings(string strYoutubeDescription, string strYoutubeTags)
	{
		Kamcord.SetYouTubeSettings(strYoutubeDescription, strYoutubeTags);
	}
	
	//----------------------------------------
	
	public static void SetFacebookSettings(string strFacebookTitle, string strFacebookCaption, string strFacebookDescription)
	{
		Kamcord.SetFacebookSettings(strFacebookTitle, strFacebookCaption, strFacebookDescription);
	}
	
	//----------------------------------------
	
	public static void ShowView()
	{
		Kamcord.ShowView();
	}
}
