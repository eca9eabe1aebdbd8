/*
 * Turns game messages into analytics events. Awake records the instance and builds a
 * CM_MessageHandler. Start opens the analytics session through OnResume, and OnPause closes it
 * (OnDestroy calls OnPause); m_bSessionStarted keeps start and end calls paired. On each
 * FixedUpdate tick, the handler is polled for a fixed set of message IDs. For each message
 * present, a string dictionary is built and sent through CM_FlurryWrapper as either a timed event
 * or a plain event. The start-level message fixes the event-name prefix and the world/level
 * snapshot and resets the play-click count. Later stats and abandon messages report against these
 * values, with CM_AppDataManager supplying counts and results and saving level data.
 */
using UnityEngine;
using System.Collections.Generic;

public class CM_FlurryPlugin : CM_BasePlugin
{
	//====================================
	// SINGLETON SETUP
	//====================================
	private static CM_FlurryPlugin			m_rPluginReference			=		null;	// singleton reference
	/// <summary>
	/// In this class the handler is only polled with ReceivedMessageWithID and unhooked in
	/// OnDestroy. No messages are sent through it.
	/// </summary>
	private CM_MessageHandler				m_rMessageHandler           =       null;
	
	//====================================
	// MEMBERS
	//====================================
	// strings
	private const string						m_strLevelSessionSuffix		=		"_session";
	private const string						m_strStatsSuffix			=		"_stats";
	
	// -- Flurry Params --
	// level session
	private const string						m_strPlayClicks				=		"play_clicks";
	/// <summary>
	/// These are the parameter keys for the level dictionaries. Each key is added once per
	/// dictionary, since Dictionary.Add throws on a duplicate key.
	/// </summary>
	private const string						m_strStarsCount				=		"stars_count";
	private const string						m_strLevelTime				=		"level_time";
	private const string						m_strTimeImproved			=		"time_improved";
	private const string						m_strStarsImproved			=		"stars_improved";
	private const string						m_strAbandon				=		"abandon";
	private const string						m_strPlayCount				=		"play_count";
	private const string						m_strAbandonCount			=		"abandon_count";
	private const string						m_strLevelName				=		"level_name";
	
	// facebook session
	private const string						m_strFacebookButtonEventName	=		"facebook_button";
	/// <summary>
	/// These event names are sent exactly as written, unlike level events, whose names are built
	/// from the world and level numbers.
	/// </summary>
	private const string						m_strFacebookLoginEventName		=		"facebook_login";
	private const string						m_strFacebookSharingEventName	=		"facebook_sharing";
	private const string						m_strKamcordSharingEventName	=		"kamcord_sharing";
	private const string						m_strRatePromptEventName		=		"rating_prompt";
	
	/// <summary>
	/// These are the keys of the button dictionary. Both keys are always sent, each carrying "True"
	/// or "False" from bool.ToString, so a single-button tick sends one of each.
	/// </summary>
	private const string						m_strFacebookButtonLogin		=		"login";
	private const string						m_strFacebookButtonLogout		=		"logout";
	
	private const string						m_strFacebookLoginSucced		=		"succeded";
	private const string						m_strFacebookLoginFailed		=		"failed";
	
	// kamcord session
	private const string						m_strKamcordTitle				=		"message_title";
	private const string						m_strKamcordDescription			=		"message_description";
	
	// rate prompt session
	private const string						m_strRatePromptCount			=		"prompt_count";
	private const string						m_strRatePromptButton			=		"prompt_button";
	
	// other members
	private	bool								m_bSessionStarted;
	/// <summary>
	/// This is set only when a start-level message arrives. End, stats and abandon events reuse it,
	/// so they are named after the level that was last started.
	/// </summary>
	private string								m_strEventBaseName = string.Empty;
	/// <summary>
	/// This is a snapshot of the world and level taken at session start. The abandon branch uses
	/// the snapshot, while the stats branch reads the current values from CM_AppDataManager
	/// instead.
	/// </summary>
	private int									m_iSessionWorld;
	private int									m_iSessionLevel;
	/// <summary>
	/// Counts play-button presses since the last level start. It is reset only there and is
	/// reported by both the stats and abandon events.
	/// </summary>
	private int									m_iPlayTimesPerLevel;
	
	//====================================
	// PROPERTIES
	//====================================
	public CM_MessageHandler MessageHandler { get { return m_rMessageHandler; } }   // const reference
	
	//==============================
	// SETUP
	//==============================
	// Use this for initialization
	public void Awake()
	{
		// Create singleton pattern
		m_rPluginReference = this;
		// Awake runs before Start and before the first FixedUpdate, so by the time FixedUpdate
		// polls the handler it already exists.
		m_rMessageHandler = new CM_MessageHandler();
	}
	
	//----------------------------------------
	
	// begin a session.
    public void Start()
    {
        // Start goes through the same guarded path as a resume, so a resume arriving afterwards
        // does not open a second session.
        OnResume();
    }
	
	//----------------------------------------
	
	public void OnDestroy()
	{
		// An open session is closed before the handler is unhooked. If the session is already
		// closed, the guard in OnPause skips the call.
		OnPause();
		
		// Remove from dispatcher
		m_rMessageHandler.RemoveFromDispatcher();
	}
    
	//----------------------------------------
	
	/**
	* Called when the application resumes.
	*/
	public override void OnResume()
	{
		// This guard stops StartSession from running twice without an EndSession in between, for
		// example when Start is followed by a resume.
		if(!m_bSessionStarted)
		{
			// DEBUG PRINT
			if(Debug.isDebugBuild)
			{
				Debug.Log("CM_FlurryPlugin.OnResume() -> Starting session");
			}
			
			// Start Flurry session
			m_bSessionStarted = true;
			CM_FlurryWrapper.StartSession();
		}
	}
	
	//----------------------------------------
	
	/**
	* Called when the application pauses. 
	*/
	public override void OnPause()
	{
		// Only an open session is closed. Repeated pauses, or a pause followed by OnDestroy, send
		// EndSession once until a resume reopens the session.
		if(m_bSessionStarted)
		{
			// DEBUG PRINT
			if(Debug.isDebugBuild)
			{
				Debug.Log("CM_FlurryPlugin.OnPause() -> Closing session");
			}
			
			// Kill Flurry session
			m_bSessionStarted = false;
			CM_FlurryWrapper.EndSession();
		}
	}
	
	//==============================
	// UPDATE
	//==============================
	public void FixedUpdate()
	{
		//==============
		// LEVEL SESSION
		//==============
		// Check if start level session
		if(MessageHandler.ReceivedMessageWithID(MessageID.MSGID_FLURRY_START_LEVEL_SESSION) != null)
		{
			// Configure event name
			m_strEventBaseName = "world_" + CM_AppDataManager.Instance().CurrentWorld.ToString("D2") + "_level_" + CM_AppDataManager.Instance().CurrentLevel.ToString("D2");
			// World and level are stored apart from the name, so the abandon branch can index the
			// level that was started even if CurrentWorld or CurrentLevel change before the
			// abandon message arrives.
			m_iSessionWorld = CM_AppDataManager.Instance().CurrentWorld;
			m_iSessionLevel = CM_AppDataManager.Instance().CurrentLevel;
			// With world 3 and level 7, the base name is world_03_level_07, because D2 pads to two
			// digits (12 stays 12). This gives world_03_level_07_session here and
			// world_03_level_07_stats in the stats branches.
			string strLevelSessionEventName = m_strEventBaseName + m_strLevelSessionSuffix;
			
			// Update play counters
			CM_AppDataManager.Instance().IncrementPlayCount(CM_AppDataManager.Instance().CurrentWorld, CM_AppDataManager.Instance().CurrentLevel);
			// The play count is incremented and saved before the dictionary is built, so the
			// play_count sent includes this play. A level started twice before logs 3.
			CM_AppDataManager.Instance().SaveLevelsData();
			
			// Create parameters dictionary for level session
			Dictionary<string, string> dictionaryLevelSessionParams = new Dictionary<string, string>();
			// The CM_SceneData lookup uses the current world and level. If that pair is out of
			// range, it throws after the play count has already been saved and before any event is
			// sent.
			dictionaryLevelSessionParams.Add(m_strLevelName, CM_SceneData.m_WorldsLevelsData[CM_AppDataManager.Instance().CurrentWorld][CM_AppDataManager.Instance().CurrentLevel].m_eLevelName.ToString());
			dictionaryLevelSessionParams.Add(m_strPlayCount, CM_AppDataManager.Instance().GetPlayCount(CM_AppDataManager.Instance().CurrentWorld, CM_AppDataManager.Instance().CurrentLevel).ToString());
			dictionaryLevelSessionParams.Add(m_strAbandonCount, CM_AppDataManager.Instance().GetAbandonCount(CM_AppDataManager.Instance().CurrentWorld, CM_AppDataManager.Instance().CurrentLevel).ToString());
			
			// Log flurry timed session
			CM_FlurryWrapper.LogTimedEvent(strLevelSessionEventName, dictionaryLevelSessionParams);
			
			// DEBUG PRINT
			if(Debug.isDebugBuild)
			{
				Debug.Log("CM_FlurryPlugin -> start " + strLevelSessionEventName + " timed event - played " + dictionaryLevelSessionParams[m_strPlayCount] + " times - abandoned " + dictionaryLevelSessionParams[m_strAbandonCount] + " times");
			}
			
			// Reset level play times
			m_iPlayTimesPerLevel = 0;
		}
		
		// Check if ending level session
		if(MessageHandler.ReceivedMessageWithID(MessageID.MSGID_FLURRY_END_LEVEL_SESSION) != null ||
			MessageHandler.ReceivedMessageWithID(MessageID.MSGID_FLURRY_ABANDON_LEVEL_SESSION) != null)
		{
			// Cache event name
			string strLevelSessionEventName = m_strEventBaseName + m_strLevelSessionSuffix;
			
			// DEBUG PRINT
			if(Debug.isDebugBuild)
			{
				// An abandon message also lands in this branch. An abandoned level therefore
				// closes its _session timed event here and then, in the same tick, logs an abandon
				// stats event further down.
				Debug.Log("CM_FlurryPlugin -> end " + strLevelSessionEventName + " timed event");
			}
			
			// Log flurry timed session
			CM_FlurryWrapper.EndTimedEvent(strLevelSessionEventName);
		}
		
		// Check if counting play button clicked
		if(MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null)
		{
			// Track play clicks count
			m_iPlayTimesPerLevel++;
			
			// DEBUG PRINT
			if(Debug.isDebugBuild)
			{
				// The count keeps growing until the next start message. Stats and abandon events
				// do not reset it, so two stats events in one session report a cumulative total.
				Debug.Log("CM_FlurryPlugin -> Play button clicked " + m_iPlayTimesPerLevel + " times");
			}
		}
		
		// Check logging stats
		if(MessageHandler.ReceivedMessageWithID(MessageID.MSGID_FLURRY_STATS_LEVEL_SESSION) != null)
		{
			// Configure event name
			string strStatsEventName = m_strEventBaseName + m_strStatsSuffix;
			
			// Create parameters dictionary for concluded level event
			Dictionary<string, string> dictionaryStatsParams = new Dictionary<string, string>();
			// This branch reads the current world and level rather than the session snapshot,
			// unlike the abandon branch.
			dictionaryStatsParams.Add(m_strLevelName, CM_SceneData.m_WorldsLevelsData[CM_AppDataManager.Instance().CurrentWorld][CM_AppDataManager.Instance().CurrentLevel].m_eLevelName.ToString());
			dictionaryStatsParams.Add(m_strPlayClicks, m_iPlayTimesPerLevel.ToString());
			dictionaryStatsParams.Add(m_strStarsCount, CM_AppDataManager.Instance().GetLevelEarnedStars(CM_AppDataManager.Instance().CurrentWorld, CM_AppDataManager.Instance().CurrentLevel, false).ToString());
			dictionaryStatsParams.Add(m_strLevelTime, CM_AppDataManager.Instance().GetCurrentLevelTime().ToString());
			// time_improved carries the HasCup result as "True" or "False".
			dictionaryStatsParams.Add(m_strTimeImproved, CM_AppDataManager.Instance().HasCup(CM_AppDataManager.Instance().CurrentWorld, CM_AppDataManager.Instance().CurrentLevel, false).ToString());
			dictionaryStatsParams.Add(m_strStarsImproved, CM_AppDataManager.Instance().StarScoreImproved.ToString());
			// abandon is the lower-case literal "false" here, while the bool values from ToString
			// in the same dictionary print as "True" or "False".
			dictionaryStatsParams.Add(m_strAbandon, "false");
			
			// DEBUG PRINT
			if(Debug.isDebugBuild)
			{
				Debug.Log("CM_FlurryPlugin -> " + strStatsEventName + ": " + dictionaryStatsParams[m_strLevelName] + " - " + dictionaryStatsParams[m_strPlayClicks] + " - " + dictionaryStatsParams[m_strStarsCount] + " - " + dictionaryStatsParams[m_strLevelTime] + " - " + dictionaryStatsParams[m_strTimeImproved] + " - " + dictionaryStatsParams[m_strStarsImproved] + " - " + dictionaryStatsParams[m_strAbandon]);
			}
			
			// Log flurry normal event
			CM_FlurryWrapper.LogEvent(strStatsEventName, dictionaryStatsParams);
		}
		
		// Check logging abandon stats
		if(MessageHandler.ReceivedMessageWithID(MessageID.MSGID_FLURRY_ABANDON_LEVEL_SESSION) != null)
		{
			// Configure event name
			string strStatsEventName = m_strEventBaseName + m_strStatsSuffix;
			
			// Update abandon counters
			CM_AppDataManager.Instance().IncrementAbandonCount(m_iSessionWorld, m_iSessionLevel);
			// The abandon count is keyed by the session snapshot and saved before the event is
			// built.
			CM_AppDataManager.Instance().SaveLevelsData();
			
			// Create parameters dictionary for concluded level event
			Dictionary<string, string> dictionaryStatsParams = new Dictionary<string, string>();
			dictionaryStatsParams.Add(m_strLevelName, CM_SceneData.m_WorldsLevelsData[m_iSessionWorld][m_iSessionLevel].m_eLevelName.ToString());
			dictionaryStatsParams.Add(m_strPlayClicks, m_iPlayTimesPerLevel.ToString());
			// -1 fills the star count and level time, which an abandoned run does not have. With
			// "false" for both improvement flags, the abandon event keeps the same seven keys as
			// the stats event.
			dictionaryStatsParams.Add(m_strStarsCount, "-1");
			dictionaryStatsParams.Add(m_strLevelTime, "-1");
			dictionaryStatsParams.Add(m_strTimeImproved, "false");
			dictionaryStatsParams.Add(m_strStarsImproved, "false");
			dictionaryStatsParams.Add(m_strAbandon, "true");
			
			// DEBUG PRINT
			if(Debug.isDebugBuild)
			{
				Debug.Log("CM_FlurryPlugin -> " + strStatsEventName + ": " + dictionaryStatsParams[m_strLevelName] + " - " + dictionaryStatsParams[m_strPlayClicks] + " - " + dictionaryStatsParams[m_strStarsCount] + " - " + dictionaryStatsParams[m_strLevelTime] + " - " + dictionaryStatsParams[m_strTimeImproved] + " - " + dictionaryStatsParams[m_strStarsImproved] + " - " + dictionaryStatsParams[m_strAbandon]);
			}
			
			// Log flurry normal event
			CM_FlurryWrapper.LogEvent(strStatsEventName, dictionaryStatsParams);
		}
		
		//=================
		// FACEBOOK SESSION
		//=================
		// Check facebook login results
		bool isLoginSucced = MessageHandler.ReceivedMessageWithID(MessageID.MSGID_FLURRY_FACEBOOK_LOGIN_SUCCEDED) != null ? true : false;
		// Both flags are read before anything is logged. If success and failure both arrive in one
		// tick, a single event carries both as "True".
		bool isLoginFailed = MessageHandler.ReceivedMessageWithID(MessageID.MSGID_FLURRY_FACEBOOK_LOGIN_FAILED) != null ? true : false;
		if(isLoginSucced || isLoginFailed)
		{
			// Create parameters dictionary
			Dictionary<string, string> dictionaryFacebookLoginParams = new Dictionary<string, string>();
			dictionaryFacebookLoginParams.Add(m_strFacebookLoginSucced, isLoginSucced.ToString());
			dictionaryFacebookLoginParams.Add(m_strFacebookLoginFailed, isLoginFailed.ToString());
			
			// Log flurry normal event
			CM_FlurryWrapper.LogEvent(m_strFacebookLoginEventName, dictionaryFacebookLoginParams);
			
			// DEBUG PRINT
			if(Debug.isDebugBuild)
			{
				Debug.Log("CM_FlurryPlugin -> " + m_strFacebookLoginEventName + ": " + dictionaryFacebookLoginParams[m_strFacebookLoginSucced] + " - " + dictionaryFacebookLoginParams[m_strFacebookLoginFailed]);
			}
		}
		
		// Check login/logout button
		bool isFacebookLoginButton = MessageHandler.ReceivedMessageWithID(MessageID.MSGID_FLURRY_FACEBOOK_BUTTON_LOGIN) != null ? true : false;
		bool isFacebookLogoutButton = MessageHandler.ReceivedMessageWithID(MessageID.MSGID_FLURRY_FACEBOOK_BUTTON_LOGOUT) != null ? true : false;
		if(isFacebookLoginButton || isFacebookLogoutButton)
		{
			// Create parameters dictionary
			Dictionary<string, string> dictionaryFacebookButtonParams = new Dictionary<string, string>();
			// The login and logout buttons share one event. Which button was pressed is told apart
			// only by the two True/False values.
			dictionaryFacebookButtonParams.Add(m_strFacebookButtonLogin, isFacebookLoginButton.ToString());
			dictionaryFacebookButtonParams.Add(m_strFacebookButtonLogout, isFacebookLogoutButton.ToString());
			
			// Log flurry normal event
			CM_FlurryWrapper.LogEvent(m_strFacebookButtonEventName, dictionaryFacebookButtonParams);
			
			// DEBUG PRINT
			if(Debug.isDebugBuild)
			{
				Debug.Log("CM_FlurryPlugin -> " + m_strFacebookButtonEventName + ": " + dictionaryFacebookButtonParams[m_strFacebookButtonLogin] + " - " + dictionaryFacebookButtonParams[m_strFacebookButtonLogout]);
			}
		}
		
		// Check facebook sharing
		if(MessageHandler.ReceivedMessageWithID(MessageID.MSGID_FLURRY_FACEBOOK_SHARING) != null)
		{
			// Create parameters dictionary
			Dictionary<string, string> dictionaryFacebookSharingParams = new Dictionary<string, string>();
			
			// Log flurry normal event
			CM_FlurryWrapper.LogEvent(m_strFacebookSharingEventName, dictionaryFacebookSharingParams);
			
			// DEBUG PRINT
			if(Debug.isDebugBuild)
			{
				Debug.Log("CM_FlurryPlugin -> " + m_strFacebookSharingEventName);
			}
		}
		
		//=================
		// KAMCORD SESSION
		//=================
		// Check kamcord sharing
		if(MessageHandler.ReceivedMessageWithID(MessageID.MSGID_FLURRY_KAMCORD_SHARING) != null)
		{
			// The ID is looked up a second time to get the message object, which is then cast to
			// CM_KamcordFlurryMessage. A message of any other type under this ID throws
			// InvalidCastException.
			CM_KamcordFlurryMessage rKamcordFlurryMessage = (CM_KamcordFlurryMessage) MessageHandler.ReceivedMessageWithID(MessageID.MSGID_FLURRY_KAMCORD_SHARING);
			
			// Create parameters dictionary
			Dictionary<string, string> dictionaryKamcordSharingParams = new Dictionary<string, string>();
			// The title and description go in unchanged. Dictionary.Add accepts null values,
			// though not null keys.
			dictionaryKamcordSharingParams.Add(m_strKamcordTitle, rKamcordFlurryMessage.m_strTitle);
			dictionaryKamcordSharingParams.Add(m_strKamcordDescription, rKamcordFlurryMessage.m_strDescription);
			
			// Log flurry normal event
			CM_FlurryWrapper.LogEvent(m_strKamcordSharingEventName, dictionaryKamcordSharingParams);
			
			// DEBUG PRINT
			if(Debug.isDebugBuild)
			{
				Debug.Log("CM_FlurryPlugin -> " + m_strKamcordSharingEventName + ": " + dictionaryKamcordSharingParams[m_strKamcordTitle] + " - " + dictionaryKamcordSharingParams[m_strKamcordDescription]);
			}
		}
		
		//=================
		// RATE PROMPT SESSION
		//=================
		// Check rating prompt
		if(MessageHandler.ReceivedMessageWithID(MessageID.MSGID_FLURRY_RATING_PROMPT) != null)
		{
			// This follows the same pattern as the sharing branch, with the message cast to
			// CM_RatingPromptFlurryMessage.
			CM_RatingPromptFlurryMessage rRatingPromptFlurryMessage = (CM_RatingPromptFlurryMessage) MessageHandler.ReceivedMessageWithID(MessageID.MSGID_FLURRY_RATING_PROMPT);
			
			// Create parameters dictionary
			Dictionary<string, string> dictionaryRatePromptParams = new Dictionary<string, string>();
			// prompt_count is sent as decimal text, and prompt_button as the enum member name
			// given by ToString.
			dictionaryRatePromptParams.Add(m_strRatePromptCount, rRatingPromptFlurryMessage.m_iPromptCount.ToString());
			dictionaryRatePromptParams.Add(m_strRatePromptButton, rRatingPromptFlurryMessage.m_eButtonName.ToString());
			
			// Log flurry normal event
			CM_FlurryWrapper.LogEvent(m_strRatePromptEventName, dictionaryRatePromptParams);
			
			// DEBUG PRINT
			if(Debug.isDebugBuild)
			{
				Debug.Log("CM_FlurryPlugin -> " + m_strRatePromptEventName + ": " + dictionaryRatePromptParams[m_strRatePromptCount] + " - " + dictionaryRatePromptParams[m_strRatePromptButton]);
			}
		}
	}
	
	//==============================
	// INTERFACE
	//==============================
	public static CM_FlurryPlugin Instance()
	{
		// Returns the last instance to run Awake, or null before any has.
		return(m_rPluginReference);
	}
}
