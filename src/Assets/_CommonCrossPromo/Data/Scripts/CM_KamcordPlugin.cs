using UnityEngine;

public class CM_KamcordPlugin : CM_BasePlugin
{
	//====================================
	// SINGLETON SETUP
	//====================================
	private static CM_KamcordPlugin		m_rPluginReference			= null;	// singleton reference
	
	//==============================
	// SETUP
	//==============================
	// Use this for initialization
	public void Awake()
	{
		// Create singleton pattern
		m_rPluginReference = this;
		
		// Setup kamcord
		CM_KamcordWrapper.SetFacebookAppID();
		CM_KamcordWrapper.SetYouTubeVideoCategory(CM_GameConfig.KamcordYoutubeCategory);
	}
	
	//----------------------------------------
	
	// Set the default metadata to be used for all future shares.
	public void SetDefaultEmailSubjectAndBody(string strDefaultMailSubject, string strDefaultMailbody) {
		CM_KamcordWrapper.SetDefaultEmailSubjectAndBody(strDefaultMailSubject, strDefaultMailbody);
	}
	
	//----------------------------------------
	
    // Set the default title to use for shares that don't include a score.
    public void SetDefaultTitle(string strDefaultTitle) {
		CM_KamcordWrapper.SetDefaultTitle(strDefaultTitle);
    }
    
	//----------------------------------------
	
	// Begin recording video.
    public void StartRecording() {
		CM_KamcordWrapper.StartRecording();
    }
    
	//----------------------------------------
	
	// Stop recording video.
    public void StopRecording() {
		CM_KamcordWrapper.StopRecording();
    }
    
	//----------------------------------------
	
	// If the user is currently recording video
    public bool IsRecording() {
        return CM_KamcordWrapper.IsRecording();
    }
    
	//----------------------------------------
	
	// Set the level and score to use for new shares.
	public void SetLevelAndScore(string strLevel, int iScore) {
        CM_KamcordWrapper.SetLevelAndScore(strLevel, iScore);
	}
	
	//----------------------------------------
	
	// Set the Twitter description that will be used for future shares.
    public void SetTwitterDescription(string strTwitterDescription) {
		CM_KamcordWrapper.SetTwitterDescription(strTwitterDescription);
    }
    
	//----------------------------------------
	
	// Set the settings that will be used for YouTube shares.
	public void SetYouTubeSettings(string strYoutubeDescription, string strYoutubeTags) {
		CM_KamcordWrapper.SetYouTubeSettings(strYoutubeDescription, strYoutubeTags);
	}
	
	//----------------------------------------
	
	// Set the settings that will be used for Facebook shares.
	public void SetFacebookSettings(string strFacebookTitle, string strFacebookCaption, string strFacebookDescription) {
		CM_KamcordWrapper.SetFacebookSettings(strFacebookTitle, strFacebookCaption, strFacebookDescription);
	}
	
	//----------------------------------------
	
	public void ShowView() {
		CM_KamcordWrapper.ShowView();
	}
	
	//==============================
	// INTERFACE
	//==============================
	public static CM_KamcordPlugin Instance()
	{
		return(m_rPluginReference);
	}
}
