/*
 * A scene component that stores itself in a static reference in Awake and builds its own
 * CM_MessageHandler there. OnDestroy unhooks that handler from its dispatcher. Other code reaches
 * the component through the static Instance() and reads the handler through MessageHandler. The
 * public methods are entry points for login, logout, achievement reporting and score publishing.
 * The event methods take no argument or a P31Error, string, object or bool, which fits the Action
 * delegates that CM_FacebookWrapper's Add and Remove methods accept.
 */
using UnityEngine;
using Prime31;

public class CM_FacebookPlugin : CM_BasePlugin
{
	/// <summary>
	/// This stays null until Awake builds it, and the MessageHandler property hands out this same
	/// object.
	/// </summary>
	private CM_MessageHandler	m_rMessageHandler                   =   null;
	
	//====================================
	// SINGLETON SETUP
	//====================================
	private static CM_FacebookPlugin		m_rPluginReference			=		null;	// singleton reference
	/// <summary>
	/// The property is getter-only, so callers share the one handler but cannot replace it.
	/// </summary>
	public CM_MessageHandler MessageHandler { get { return m_rMessageHandler; } }   // const reference
	
	//==============================
	// SETUP
	//==============================
	// Use this for initialization
	public void Awake()
	{
		// Create singleton pattern
		m_rPluginReference = this;
		// Each Awake builds a fresh handler. If a second instance wakes, the static reference
		// moves to it while the first instance keeps its own handler.
		m_rMessageHandler = new CM_MessageHandler();
    }
	
	//----------------------------------------
	
	public void OnDestroy()
    {
		// Remove from dispatcher
		m_rMessageHandler.RemoveFromDispatcher();
	}
	
	//==============================
	// LISTENING FOR / HANDLING MESSAGES
	//==============================
	private void EnableListener()
	{
	}
	
	//----------------------------------------
	
	private void DisableListener()
	{
	}
	
	//==============================
	// PUBLIC FUNCTIONS
	//==============================
	public void ToggleFacebookUse()
	{
	}
	
	//----------------------------------------
	
	public void LoginToFacebook()
	{
	}
	
	//----------------------------------------
	
	public void LogoutFromFacebook()
	{
	}
	
	//----------------------------------------
	
	private bool HasPublishingPermissions()
	{
		// The answer is fixed, so every check on publishing permissions passes without consulting
		// the session.
		return true;
	}
	
	
	//----------------------------------------
	public void ReportAchievementStatus(Achievements eAchievementId, double dProgress)
	{
	}
	
	//------------------------------------
	
	public void CompletionHandler(string strError, object rResult)
    {
	}
	
	//------------------------------------
	
	public void PublishLevelScoreAndTime(string strMessage, string strCaption)
	{
	}
	
	//==============================
	// EVENTS
	//==============================
	public void SessionOpenedEvent()
	{
	}
	
	//----------------------------------------
	// when the user cancels login or there is some type of api error...
	public void LoginFailedEvent(P31Error rError)
	{
	}
	
	//------------------------------------
	
	public void DialogCompletedEvent(string strUrl)
	{}
	
	//------------------------------------
	
	public void DialogFailedEvent(P31Error rError)
	{
	}
	
	//------------------------------------
	
	public void GraphRequestCompletedEvent(object rObj)
	{
	}
	
	//----------------------------------------
	
	public void FacebookCustomRequestFailed(P31Error rError)
	{
	}
	
	//----------------------------------------
	
	public void RestRequestCompletedEvent(object rObj)
	{}
	
	//----------------------------------------
	
	public void RestRequestFailedEvent(string strError)
	{}
	
	//----------------------------------------
	
	public void FacebookComposerCompletedEvent(bool bSucceed)
	{}
	
	//----------------------------------------
	
	public void ReauthorizationSucceededEvent()
	{
	}
	
	//----------------------------------------
	
	private void CheckNewVersion()
	{
	}
	
	//----------------------------------------
	
	public void ReauthorizationFailedEvent(P31Error rError)
	{
	}
	
	//==============================
	// INTERFACE
	//==============================
	public static CM_FacebookPlugin Instance()
	{
		// Returns the instance whose Awake ran most recently, or null before any has run.
		// OnDestroy does not reset this reference.
		return(m_rPluginReference);
	}
}
