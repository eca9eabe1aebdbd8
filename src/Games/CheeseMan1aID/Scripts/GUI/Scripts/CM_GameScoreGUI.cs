/*
 * Runs the end-of-level results screen as a Unity MonoBehaviour state machine. Awake chooses and
 * starts an ending cutscene based on how the level ended. Update then steps through the cut, the
 * background, three star reveals, the time, the improved result and finally idle. OnGUI draws the
 * timer, the score and the buttons, and acts on button presses. Each transition is requested
 * through m_eNextState, and ChangeState applies it at the start of the next Update. Losing endings
 * never reach the results states: after the cut they ask the scene manager to repeat the level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class CM_GameScoreGUI : MonoBehaviour
{
	/// <summary>
	/// Steps of the results sequence, in the order the Update methods chain them. STATE_NONE is -1
	/// and is never a real step; in m_eNextState it means no transition is pending.
	/// </summary>
	private enum States
	{
		STATE_NONE = -1,
		STATE_SHOW_CUT,
		STATE_SHOW_BACKGROUND,
		STATE_SHOW_FIRST_STAR,
		STATE_SHOW_SECOND_STAR,
		STATE_SHOW_THIRD_STAR,
		STATE_SHOW_TIME,
		STATE_SHOW_IMPROVED,
		STATE_IDLE
	}
	/// <summary>
	/// Ids given to the result buttons as their Name. OnGUI compares against these ids to decide
	/// which buttons are enabled and what a press does.
	/// </summary>
	private enum NameComponents
	{
		NAME_REPLAY,
		NAME_NEXTLEVEL,
		NAME_SELECTLEVEL,
		NAME_SHAREVIDEO
	}
	
	private States CurrentState { get { return m_eCurrentState; } }
	/// <summary>
	/// Update methods set this to request a transition. It is applied by ChangeState at the start
	/// of the next Update call.
	/// </summary>
	private States NextState { get { return m_eNextState; } set { m_eNextState = value; } }
	
	// Prefabs
	public GameObject m_rFinalCutOverlayPrefab;
	/// <summary>
	/// Outro prefabs for world index 0 and world index 1. Awake instantiates one of them only when
	/// the current level is the last non-invisible level of its world.
	/// </summary>
	public GameObject m_rOutroPrefab_W1;
	public GameObject m_rOutroPrefab_W2;
	
	/// <summary>
	/// Overlay instantiated in Awake on win endings, then parented to the final-cut main camera.
	/// </summary>
	private GameObject m_rFinalCutOverlay;
	/// <summary>
	/// Stars earned on this level. The star states compare it against 1, 2 and 3 to choose the
	/// enter or none animation and the sound.
	/// </summary>
	private int m_iStarsCount;
	/// <summary>
	/// True when the star score improved (read from CM_AppDataManager.StarScoreImproved), or forced
	/// true when no level node exists.
	/// </summary>
	private bool m_bStarScoreImproved;
	/// <summary>
	/// Time-bonus flag for this level. It enables the gold timer icon fade and its sound, and adds
	/// "and time bonus" to the social text.
	/// </summary>
	private bool m_bHasCup;
	/// <summary>
	/// Ensures the time-bonus sound plays once, even though UpdateShowTimeState runs every frame.
	/// </summary>
	private bool m_bHasCupSoundPlayed;
	/// <summary>
	/// Set when stars improved or a cup was earned. When false, the time state goes straight to
	/// idle without the improved-result animation.
	/// </summary>
	private bool m_bScoreImproved;
	/// <summary>
	/// Set by a touch or by Escape before idle. While true, every state jumps its animation to the
	/// clip end and every interpolator is given a zero-length span. Only InitializeIdleState clears
	/// it.
	/// </summary>
	private bool m_bSkip;

	public Color m_rMouseWinAmbientColor;
	public Color m_rMouseLoseAmbientColor;
	public Color m_rRatWinAmbientColor;
	public Color m_rOutroAmbientColor;

	private CM_SceneManager m_rSceneManager;
	private CM_MessageHandler m_rMessageHandler;
	private CM_Level m_rGameLevel;
	/// <summary>
	/// Result buttons, created in Awake only on win endings. The share button is added only when
	/// the Kamcord plugin is configured on.
	/// </summary>
	private List<CM_GUIButton> m_vGameScoreButtons;
	private GameObject m_rStarOne;
	private GameObject m_rStarTwo;
	private GameObject m_rStarTree;
	private GameObject m_rImprovedResult_right;
	private GameObject m_rImprovedResult_left;
	private GameObject m_rBackground;
	private GameObject m_rStrip;
	private GameObject m_rOverlay;
	private GameObject m_rOutro;
	/// <summary>
	/// Keeps UpdateShowCutState from sending the repeat-level message again on every frame after
	/// the first request on a lose.
	/// </summary>
	private	bool m_bRestarted;
	/// <summary>
	/// Set once the background state starts. Until then OnGUI draws nothing.
	/// </summary>
	private	bool m_bShowGUIComponents;
	
	/// <summary>
	/// How long the show-cut state waits, picked in Awake from the lengths below according to the
	/// ending.
	/// </summary>
	private float m_fCutTimeLength;
	/// <summary>
	/// Cut lengths in seconds for each ending. The outro length is shortened by 1.8 s in
	/// InitializeShowCutState.
	/// </summary>
	private readonly float m_fMouseWinAnimLength = 2.0f;
	private readonly float m_fMouseLoseAnimLength = 3.25f;
	private readonly float m_fRatWinAnimLength = 3.0f;
	private readonly float m_fOutroAnimLength = 8.0f;
	/// <summary>
	/// Timing constants in seconds used by InitializeShowTimeState and UpdateShowTimeState to
	/// schedule counting, the icon fade and the improved state.
	/// </summary>
	private readonly float m_fTimerIconFadeLength = 0.2f;
	private readonly float m_fTimeBeforeImprovedState = 0.5f;
	private readonly float m_fCountingTime = 0.3f;
	private readonly float m_fTimeBeforeGoldTimer = 0.5f;
	/// <summary>
	/// Time.time at which the show-cut state stops waiting.
	/// </summary>
	private float m_fEndWaitTimestamp;
	
	private CM_GUITexture m_rTimerBackgroundTexture;
	private CM_GUITexture m_rTimerOnTexture;
	private CM_GUITexture m_rTimerOffTexture;
	private Vector2 m_timerBackgroundPos;
	private Vector2 m_timerIconPos;
	private Rect m_timerCurrentTimeRect;
	private Rect m_timerCurrentTimeShadowRect;
	private Rect m_timerBestTimeRect;
	private string m_strCurrentTime;
	private string m_strBestTime;
	private GUIStyle m_currentTimeFont;
	private GUIStyle m_currentTimeFontShadow;
	private GUIStyle m_bestTimeFont;
	/// <summary>
	/// Fades the time-bonus icon alpha from 0 to 1. Its StartX and EndX also schedule the cup sound
	/// and the improved state.
	/// </summary>
	private CM_FloatInterpolator m_iconTimeImprovedAlphaInterpolator;
	/// <summary>
	/// Counts the displayed time up from 0 to the level time, easing out.
	/// </summary>
	private CM_FloatInterpolator m_timerValueInterpolator;
	
	private CM_GUITexture m_rScoreBackgroundTexture;
	private Vector2 m_vScoreBackgroundPos;
	private int m_iScoreValue;
	private Rect m_rectCurrentScore;
	private Rect m_rectCurrentScoreShadow;
	private string m_strCurrentScore;
	private GUIStyle m_currentScoreFont;
	private GUIStyle m_currentScoreFontShadow;
	/// <summary>
	/// Counts the displayed score, restarted by each earned star and again by the time state, each
	/// time from m_iScoreValue.
	/// </summary>
	private CM_FloatInterpolator m_rScoreValueInterpolator;

	// Audio
	private AudioSource m_rMusicWin;
	/// <summary>
	/// Music sources found by clip name among this object's AudioSources in Awake.
	/// </summary>
	private AudioSource m_rMusicLose;
	private AudioSource m_rMusicResults;
	
	/// <summary>
	/// Enables the share button. Set once UpdateIdleState has stopped an active recording.
	/// </summary>
	private bool m_bShowShareVideo;
	/// <summary>
	/// Time.time after which UpdateIdleState may stop the recording. It is float.MaxValue when the
	/// plugin is absent.
	/// </summary>
	private float m_fKamcordStopTimestamp;
	private float m_fKamcordStopDelay = 0.3f;

	// Social
	private float m_fSocialPoints = -1;
	/// <summary>
	/// Social texts built in InitializeIdleState. OnGUI later passes them to the share view, so
	/// they are empty until idle.
	/// </summary>
	private String m_strSocialWorldLevel = String.Empty;
	private String m_strSocialDefaultTitle = String.Empty;
	private String m_strSocialDefaultDescription = String.Empty;

	// IAP views
	private CM_FullVersionPopup m_rIAPFullVersion; 

	/// <summary>
	/// Both start as STATE_NONE. Start then queues STATE_SHOW_CUT, so the first Update enters the
	/// cut state.
	/// </summary>
	private States m_eCurrentState = States.STATE_NONE;
	private States m_eNextState = States.STATE_NONE;

	/// <summary>
	/// Loads the textures, finds the scene manager and level nodes, picks the ending cutscene with
	/// its music and ambient light, and on win endings prepares the stars, buttons, fonts, layouts
	/// and interpolators. A missing level node is treated as a mouse win with 3 stars, a cup and an
	/// improved score.
	/// </summary>
	public void Awake()
	{
		m_rMessageHandler = new CM_MessageHandler();
		// The SPEN HUD megatexture is loaded only on the gamepad platform family. The other
		// megatextures are loaded on every platform.
		if (CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_GAMEPAD)
		{
			CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGB_SPEN);
		}
		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA);
		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_UI_1);
		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGB);
		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA_1);
		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA_2);
		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_RATE_1);	
		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_RATE_2);				
		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_IAP);			
		// Searching for CM_SceneManager.
		GameObject rNodeSceneManager = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
		if (rNodeSceneManager != null)
		{
			m_rSceneManager = rNodeSceneManager.GetComponent<CM_SceneManager>();
		}
		else
		{
			if (Debug.isDebugBuild) { Debug.LogWarning("CM_GameScoreGUI.Start: attenzione CM_SceneManager non trovato!"); }	
		}

		// Searching for CM_Level
		GameObject rNodeLevel = GameObject.Find (CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_NODE]);
		if(rNodeLevel != null)
		{
			m_rGameLevel = rNodeLevel.GetComponent<CM_Level>();
		}
		else
		{
			if (Debug.isDebugBuild) { Debug.LogWarning("CM_GameScoreGUI.Awake: attenzione CM_Level non trovato!"); }	
		}

		// Disable physics for a while.
		if (m_rGameLevel != null)
		{
			m_rGameLevel.SetActiveToWorld(false);
		}

		// Searching for music sources
		AudioSource[] rAudioSources = GetComponents<AudioSource>();
		// Each source is matched by its clip name against the music name table. A source whose
		// clip matches none of the three is ignored.
		foreach (var audioSource in rAudioSources)
		{
			if (audioSource.clip.name == CM_Utils.m_sdictMusicNames[CM_Utils.MusicId.MUSICID_JINGLE_WIN])
				m_rMusicWin = audioSource;
			else if (audioSource.clip.name == CM_Utils.m_sdictMusicNames[CM_Utils.MusicId.MUSICID_JINGLE_LOSE])
				m_rMusicLose = audioSource;
			else if (audioSource.clip.name == CM_Utils.m_sdictMusicNames[CM_Utils.MusicId.MUSICID_RESULTS])
				m_rMusicResults = audioSource;
		}

		// Loading FinalCuts
		GameObject rActiveFinalCut_MouseWin = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINAL_CUT_MOUSEWIN]);
		GameObject rActiveFinalCut_MouseLose = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINAL_CUT_MOUSELOSE]);
		GameObject rActiveFinalCut_RatWin = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINAL_CUT_RATWIN]);
		// Stays null unless the current level is the last visible one. The win branches test this
		// to choose between the outro and the normal win cut.
		m_rOutro = null;
		int i;
		
		// Scans the current world's level list backwards for the last level that is not
		// TYPE_INVISIBLE. For example, with types [normal, normal, invisible], i stops at 1. If
		// every level is invisible, i ends at -1.
		for (i = (CM_SceneData.m_WorldsLevelsData[CM_AppDataManager.Instance().CurrentWorld].Length - 1); i >= 0; --i)
		{
			if (CM_SceneData.m_WorldsLevelsData[CM_AppDataManager.Instance().CurrentWorld][i].m_LevelType != LevelType.TYPE_INVISIBLE)
				break;
		}
		if (CM_AppDataManager.Instance().CurrentLevel == i)
		{
			if (CM_AppDataManager.Instance().CurrentWorld == 0)
			{
				m_rOutro = Instantiate(m_rOutroPrefab_W1) as GameObject;
			}
			else if (CM_AppDataManager.Instance().CurrentWorld == 1)
			{
				m_rOutro = Instantiate(m_rOutroPrefab_W2) as GameObject;
			}
			// The outro takes the same parent as the mouse-win cut and sits at that parent's
			// origin.
			m_rOutro.transform.parent = rActiveFinalCut_MouseWin.transform.parent;
			m_rOutro.transform.localPosition = Vector3.zero;
		}
		// All three scene cuts are hidden first, and only the one matching the end reason is
		// re-enabled below.
		rActiveFinalCut_MouseWin.SetActive(false);
		rActiveFinalCut_MouseLose.SetActive(false);
		rActiveFinalCut_RatWin.SetActive(false);
		if (m_rOutro != null)
		{
			m_rOutro.SetActive(false);
		}

		// Setting FX elements
		if (m_rGameLevel != null)
		{
			// On a mouse win the outro takes the place of the mouse-win cut. The outro branch
			// plays no SFX or win jingle here and uses the 8 s outro length.
			if (m_rGameLevel.EndReason == CM_Level.EndType.END_MOUSE_WON)
			{
				m_rFinalCutOverlay = Instantiate(m_rFinalCutOverlayPrefab) as GameObject;

				if (m_rOutro != null)
				{
					m_rOutro.SetActive(true);
					m_rFinalCutOverlay.transform.parent = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_MAINCAMERA]).transform;
					RenderSettings.ambientLight = m_rOutroAmbientColor;
					m_fCutTimeLength = m_fOutroAnimLength;
				}
				else
				{
					rActiveFinalCut_MouseWin.SetActive(true);
					m_rFinalCutOverlay.transform.parent = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_MAINCAMERA]).transform;
					CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_LEVEL_END_WIN, transform.position);
					m_rMusicWin.Play();
					RenderSettings.ambientLight = m_rMouseWinAmbientColor;
					m_fCutTimeLength = m_fMouseWinAnimLength;
				}
			}
			else if (m_rGameLevel.EndReason == CM_Level.EndType.END_RAT_WON)
			{
				// Rat win and any other end reason both play the game-over sound and lose music.
				// They differ only in the cut, the ambient colour and the length, which is 3.0 s
				// or 3.25 s.
				rActiveFinalCut_RatWin.SetActive(true);
				CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_LEVEL_END_GAME_OVER, transform.position);
				m_rMusicLose.Play();
				RenderSettings.ambientLight = m_rRatWinAmbientColor;
				m_fCutTimeLength = m_fRatWinAnimLength;
			}
			else
			{
				rActiveFinalCut_MouseLose.SetActive(true);
				CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_LEVEL_END_GAME_OVER, transform.position);
				m_rMusicLose.Play();
				RenderSettings.ambientLight = m_rMouseLoseAmbientColor;
				m_fCutTimeLength = m_fMouseLoseAnimLength;
			}
		}
		else
		{
			// With no level node, the ending is set up like a normal mouse win.
			rActiveFinalCut_MouseWin.SetActive(true);
			CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_LEVEL_END_WIN, transform.position);
						
			m_rFinalCutOverlay = Instantiate(m_rFinalCutOverlayPrefab) as GameObject;
			
			m_rFinalCutOverlay.transform.parent = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_MAINCAMERA]).transform;
			m_rMusicWin.Play();
			RenderSettings.ambientLight = m_rMouseWinAmbientColor;
			m_fCutTimeLength = m_fMouseWinAnimLength;
		}

		// Searching for graphic elements
		if (m_rGameLevel == null || m_rGameLevel.EndReason == CM_Level.EndType.END_MOUSE_WON)
		{
			// Star objects are found by label plus "_1", "_2" and "_3", then hidden until the
			// background state shows them. Only win endings look them up, because lose endings
			// never reach those states.
			m_rStarOne = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_STAR]  + "_" + 1);
			m_rStarOne.SetActive(false);

			m_rStarTwo = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_STAR]  + "_" + 2);
			m_rStarTwo.SetActive(false);

			m_rStarTree = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_STAR]  + "_" + 3);
			m_rStarTree.SetActive(false);

			m_rImprovedResult_right = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_IMPROVEDRESULT_RIGHT]);
			m_rImprovedResult_right.SetActive(false);

			m_rImprovedResult_left = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_IMPROVEDRESULT_LEFT]);
			m_rImprovedResult_left.SetActive(false);

			m_rBackground = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_BKG]);

			m_rStrip = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_STRIP]);

			m_rBackground.SetActive(false);

			m_rOverlay = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_OVERLAY]);

			// Buttons
			m_vGameScoreButtons = new List<CM_GUIButton>(3);
			// Buttons are added in this order: select level, replay, next level, then optional
			// share. Each one carries the message id that OnGUI sends to the scene manager when it
			// is pressed.
			m_vGameScoreButtons.Add(new CM_GUIButton((int)NameComponents.NAME_SELECTLEVEL,
			                                        CM_GUIButton.Type.TYPE_ONRELEASE,
			                                        (int)MessageID.MSGID_SCENE_SELECTLEVEL,
			                                        CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
			                                        CM_GUILayouts.GUIComponentNames.NAME_SCORE_MAINMENU,
			                                        CM_GUILayouts.GUITriggerNames.TRIGGER_PAUSE_MAINMENU,
			                                        CM_Utils.TextureId.TEXTUREID_PAUSE_BUTTON_MAINMENU,
			                                        CM_InputManager.GPButtonName.GB_NONE));
			m_vGameScoreButtons.Add(new CM_GUIButton((int)NameComponents.NAME_REPLAY,
			                                        CM_GUIButton.Type.TYPE_ONRELEASE,
			                                        (int)MessageID.MSGID_SCENE_REPEATLEVEL,
			                                        CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
			                                        CM_GUILayouts.GUIComponentNames.NAME_SCORE_RESET,
			                                        CM_GUILayouts.GUITriggerNames.TRIGGER_PAUSE_MAINMENU,
			                                        CM_Utils.TextureId.TEXTUREID_RESULTS_RESET,
			                                        CM_InputManager.GPButtonName.GB_NONE));
			m_vGameScoreButtons.Add(new CM_GUIButton((int)NameComponents.NAME_NEXTLEVEL, 
			                                        CM_GUIButton.Type.TYPE_ONRELEASE,
			                                        (int)MessageID.MSGID_SCENE_GOTOAFTERLEVEL,
			                                        CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
			                                        CM_GUILayouts.GUIComponentNames.NAME_SCORE_NEXT,
			                                        CM_GUILayouts.GUITriggerNames.TRIGGER_PAUSE_MAINMENU,
			                                        CM_Utils.TextureId.TEXTUREID_PAUSE_BUTTON_SKIPLEVEL,
			                                        CM_InputManager.GPButtonName.GB_NONE));
			if (CM_GameConfig.Instance().UseKamcordPlugin)
			{
				m_vGameScoreButtons.Add(new CM_GUIButton((int)NameComponents.NAME_SHAREVIDEO,
			                                         CM_GUIButton.Type.TYPE_ONRELEASE,
			                                         (int)MessageID.MSGID_SCENE_SHAREVIDEO,
			                                         CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
			                                         CM_GUILayouts.GUIComponentNames.NAME_SCORE_SHAREVIDEO,
			                                         CM_GUILayouts.GUITriggerNames.TRIGGER_SCORE_SHARE,
			                                         CM_Utils.TextureId.TEXTUREID_GAMESCORE_SHARE,
			                                         CM_InputManager.GPButtonName.GB_NONE));
			}

			// Fonts
			m_currentTimeFont = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_LEVELSCORE_CURRENTTIME, CM_FontManager.FontColor.FONTCOLOR_WHITE, TextAnchor.MiddleCenter); 
			m_currentTimeFontShadow = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_LEVELSCORE_CURRENTTIME, CM_FontManager.FontColor.FONTCOLOR_DARKBLUE, TextAnchor.MiddleCenter);
			m_bestTimeFont = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_LEVELSCORE_BESTTIME, CM_FontManager.FontColor.FONTCOLOR_DARKBLUE, TextAnchor.MiddleCenter);
			
			// Timer
			m_rTimerBackgroundTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_RESULTS_TIME_BACKGROUND]);
			m_rTimerOnTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_RESULTS_TIME_ON]);
			m_rTimerOffTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_RESULTS_TIME_OFF]);
			
			m_timerBackgroundPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_SCORE_TIMER_BACKGROUND);
			m_timerIconPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_SCORE_TIMER_ICON);
			m_timerCurrentTimeRect = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_SCORE_TIMER_CURRENTTIME);
			m_timerCurrentTimeShadowRect = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_SCORE_TIMER_CURRENTTIME_SHADOW);
			m_timerBestTimeRect = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_SCORE_TIMER_BESTTIME);
			
			// The current time starts as "00.00". The best time uses the same two-digit format, so
			// 7.5 becomes "07.50".
			m_strCurrentTime = "00.00";
			m_strBestTime = String.Format("{0:00.00}", CM_AppDataManager.Instance().GetCurrentLevelBeatenTime());
			
			// The icon alpha fades linearly, while the timer value eases out quadratically.
			m_iconTimeImprovedAlphaInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_LINEAR);
			m_timerValueInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT);
			
			// Score
			m_rScoreBackgroundTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_RESULTS_SCORE_BACKGROUND]);
			
			m_vScoreBackgroundPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_SCORE_SCORE_BACKGROUND);
			m_rectCurrentScore = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_SCORE_CURRENTSCORE);
			m_rectCurrentScoreShadow = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_SCORE_CURRENTSCORE_SHADOW);
			m_currentScoreFont = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_MAINMENU_STARCOUNT, CM_FontManager.FontColor.FONTCOLOR_WHITE, TextAnchor.MiddleRight);
			m_currentScoreFontShadow = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_MAINMENU_STARCOUNT, CM_FontManager.FontColor.FONTCOLOR_DARKBLUE, TextAnchor.MiddleRight);
			m_strCurrentScore = "0";
			
			m_rScoreValueInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT);


			// Setting local variables
			if (m_rGameLevel == null)
			{
				// With no level node, fixed results are used: three stars, an improved star score
				// and a cup.
				m_iStarsCount = 3;
				m_bStarScoreImproved = true;
				m_bHasCup = true;
				m_bScoreImproved = true;
			}
			else
			{
				m_iStarsCount = CM_AppDataManager.Instance().GetLevelEarnedStars(CM_AppDataManager.Instance().CurrentWorld, CM_AppDataManager.Instance().CurrentLevel, false);
				m_bStarScoreImproved = CM_AppDataManager.Instance().StarScoreImproved;
				m_bHasCup = CM_AppDataManager.Instance().HasCup(CM_AppDataManager.Instance().CurrentWorld, CM_AppDataManager.Instance().CurrentLevel, false);
				// A cup alone counts as an improved score even when the stars did not improve.
				m_bScoreImproved = m_bStarScoreImproved || m_bHasCup;
			
				// Sending Flurry stats
				if (CM_FlurryPlugin.Instance() != null)
				{
					m_rMessageHandler.SendMessage(CM_FlurryPlugin.Instance().MessageHandler, new CM_BaseMessage(MessageID.MSGID_FLURRY_STATS_LEVEL_SESSION, m_rMessageHandler));
				}
			}
		}

		// IAP stuff.
		m_rIAPFullVersion = new CM_FullVersionPopup();
	}

	/// <summary>
	/// Unregisters this component's message handler when the object is destroyed.
	/// </summary>
	public void OnDestroy()
	{
		if (m_rMessageHandler != null)
		{
			m_rMessageHandler.RemoveFromDispatcher();
		}
	}
	
	/// <summary>
	/// Resets the state machine and queues the cut state, then places the gamepad pointer at the
	/// screen centre shifted by (200, -200). On a 1280x720 screen that puts it at (840, 160).
	/// </summary>
	public void Start ()
	{
		m_eCurrentState = States.STATE_NONE;
		m_eNextState = States.STATE_SHOW_CUT;
		Vector3 vPos = new Vector3(CM_Utils.ScreenWidth * 0.5f, CM_Utils.ScreenHeight * 0.5f, 0.0f) + new Vector3(200, -200, 0);
		CM_InputManager.InitializeGamepadPointer(vPos);
	}
	
	/// <summary>
	/// Sets when the cut ends. For example, a normal mouse win waits 2.0 s, and an outro waits 8.0
	/// - 1.8 = 6.2 s.
	/// </summary>
	private void InitializeShowCutState()
	{
		if (m_rOutro == null)
			m_fEndWaitTimestamp = Time.time + m_fCutTimeLength; 
		else
			m_fEndWaitTimestamp = Time.time + m_fCutTimeLength - 1.8f;
	}
	
	/// <summary>
	/// Waits for the cut to end or for a skip. A win then moves to the background. A lose instead
	/// asks the scene manager to repeat the level once and stays in this state.
	/// </summary>
	private void UpdateShowCutState()
	{
		if (Time.time >= m_fEndWaitTimestamp || m_bSkip)
		{
			// A missing level node counts as a win here too, matching Awake.
			if ((m_rGameLevel == null) || (m_rGameLevel.EndReason == CM_Level.EndType.END_MOUSE_WON))
				NextState = States.STATE_SHOW_BACKGROUND;
			else if (!m_bRestarted && m_rSceneManager != null)
			{
				// RESTART_FROM_LOSE is written before the message is sent, so the scene manager
				// can read the restart type when it handles the repeat request.
				m_bRestarted = true;
				CM_AppDataManager.Instance().RestartLevel = CM_AppDataManager.RestartType.RESTART_FROM_LOSE;
				m_rMessageHandler.SendMessage(m_rSceneManager.MessageHandler, new CM_BaseMessage(MessageID.MSGID_SCENE_REPEATLEVEL, m_rMessageHandler));
			}
		}
	}
	
	/// <summary>
	/// Makes the result objects visible and initialises the buttons so OnGUI starts drawing. It
	/// then jumps the cut animation to its end and starts the overlay animation, which this state
	/// waits on.
	/// </summary>
	private void InitializeShowBackgroundState()
	{
		m_rStarOne.SetActive(true);
		m_rStarTwo.SetActive(true);
		m_rStarTree.SetActive(true);
		m_rImprovedResult_right.SetActive(true);
		m_rImprovedResult_left.SetActive(true);
		m_rBackground.SetActive(true);
		// In portrait orientation the strip stays hidden, if it was found.
		if (m_rStrip != null && CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT)
		{
			m_rStrip.SetActive(false);
		}
		m_bShowGUIComponents = true;
		
		foreach (CM_GUIComponent rGameScoreButton in m_vGameScoreButtons)
		{
			rGameScoreButton.Init();
		}
		
		if (m_rOutro == null)
		{
			// Without an outro, the mouse win animation's time is set to its clip length with
			// WrapMode.Once. With an outro, the outro node's animation time is set to its clip
			// length instead.
			GameObject rNodeAnim = GameObject.Find("mouse@anim_mouse_win");
			rNodeAnim.animation[rNodeAnim.animation.clip.name].time = rNodeAnim.animation[rNodeAnim.animation.clip.name].length;
			rNodeAnim.animation[rNodeAnim.animation.clip.name].wrapMode = WrapMode.Once;
		}
		else
		{
			GameObject rNodeAnim = GameObject.Find("Outro");
			rNodeAnim.animation[rNodeAnim.animation.clip.name].time = rNodeAnim.animation.clip.length; 
		}
		m_rOverlay.animation.Play();
	}
	
	/// <summary>
	/// Moves to the first star once the overlay animation has stopped. A skip jumps the overlay to
	/// its end, so it stops at once.
	/// </summary>
	private void UpdateShowBackgroundState()
	{
		if (m_bSkip)
			m_rOverlay.animation[m_rOverlay.animation.clip.name].time = m_rOverlay.animation.clip.length; 
		
		if (!m_rOverlay.animation.isPlaying)
			NextState = States.STATE_SHOW_FIRST_STAR;
	}
	
	/// <summary>
	/// Starts the results music and plays star one's animation, using enter when at least one star
	/// was earned and none otherwise. An earned star also starts counting the score toward
	/// m_fOneStarPoints.
	/// </summary>
	private void InitializeShowFirstStarState()
	{
		m_rMusicResults.Play();
		
		string rAnimName = null;
		if (m_iStarsCount >= 1)
		{
			rAnimName = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_ANIM_STAR_ENTER];
		}
		else
		{
			rAnimName = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_ANIM_STAR_NONE];
		}
		m_rStarOne.animation.clip = (AnimationClip)Resources.Load(rAnimName);
		m_rStarOne.animation.Play(); 
		// Without a skip, an earned star plays its award sound and a missing star plays the go-off
		// sound. With a skip, only the star equal to the final count plays its sound. For example,
		// with 2 stars, only SFX_STAR_2_AWARD is heard.
		if ((!m_bSkip && m_iStarsCount >= 1) || (m_bSkip && m_iStarsCount == 1))
			CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_STAR_1_AWARD, Vector3.zero);
		else if (!m_bSkip && m_iStarsCount < 1)
			CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_HUD_SMELLBAR_STAR_GO_OFF, Vector3.zero);
				
		if (m_iStarsCount >= 1)
		{
			float fStartCounting = Time.time;
			// A skip makes the start and end times equal, so the score jumps straight to its end
			// value.
			float fEndCounting = m_bSkip ? fStartCounting : fStartCounting + m_fCountingTime;
			float fEndScoreValue = CM_AppDataManager.m_fOneStarPoints;
			m_rScoreValueInterpolator.SetInterpolationValues(m_iScoreValue, fEndScoreValue, fStartCounting, fEndCounting, CM_IntMethod.Options.OPT_NONE);
		}
				
	}
	
	/// <summary>
	/// Moves to the second star when star one's animation stops. A skip jumps it to its end.
	/// </summary>
	private void UpdateShowFirstStarState()
	{
		if (m_bSkip)
			m_rStarOne.animation[m_rStarOne.animation.clip.name].time = m_rStarOne.animation.clip.length;
		
		if (!m_rStarOne.animation.isPlaying)
			NextState = States.STATE_SHOW_SECOND_STAR;
	}
	
	/// <summary>
	/// Works like the first star, with the threshold at 2 stars and the score target at
	/// m_fTwoStarPoints.
	/// </summary>
	private void InitializeShowSecondStarState()
	{
		string rAnimName = null;
		if (m_iStarsCount >= 2)
		{
			rAnimName = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_ANIM_STAR_ENTER];
		}
		else
		{
			rAnimName = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_ANIM_STAR_NONE];
		}
		m_rStarTwo.animation.clip = (AnimationClip)Resources.Load(rAnimName);
		m_rStarTwo.animation.Play();
		if ((!m_bSkip && m_iStarsCount >= 2) || (m_bSkip && m_iStarsCount == 2))
			CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_STAR_2_AWARD, Vector3.zero);
		else if (!m_bSkip && m_iStarsCount < 2)
			CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_HUD_SMELLBAR_STAR_GO_OFF, Vector3.zero);
				
		if (m_iStarsCount >= 2)
		{
			float fStartCounting = Time.time;
			float fEndCounting = m_bSkip ? fStartCounting : fStartCounting + m_fCountingTime;
			float fEndScoreValue = CM_AppDataManager.m_fTwoStarPoints;
			m_rScoreValueInterpolator.SetInterpolationValues(m_iScoreValue, fEndScoreValue, fStartCounting, fEndCounting, CM_IntMethod.Options.OPT_NONE);
		}
	}
	
	private void UpdateShowSecondStarState()
	{
		if (m_bSkip)
			m_rStarTwo.animation[m_rStarTwo.animation.clip.name].time = m_rStarTwo.animation.clip.length;
		
		if (!m_rStarTwo.animation.isPlaying)
			NextState = States.STATE_SHOW_THIRD_STAR;
	}
	
	/// <summary>
	/// Works like the first star, with the threshold at 3 stars and the score target at
	/// m_fThreeStarPoints.
	/// </summary>
	private void InitializeShowThirdStarState()
	{ 
		string rAnimName = null;
		if (m_iStarsCount >= 3)
		{
			rAnimName = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_ANIM_STAR_ENTER];
		}
		else
		{
			rAnimName = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_ANIM_STAR_NONE];
		}
		m_rStarTree.animation.clip = (AnimationClip)Resources.Load(rAnimName);
		m_rStarTree.animation.Play();
		if ((!m_bSkip && m_iStarsCount >= 3) || (m_bSkip && m_iStarsCount == 3))
			CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_STAR_3_AWARD, Vector3.zero);
		else if (!m_bSkip && m_iStarsCount < 3)
			CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_HUD_SMELLBAR_STAR_GO_OFF, Vector3.zero);
				
		if (m_iStarsCount >= 3)
		{
			float fStartCounting = Time.time;
			float fEndCounting = m_bSkip ? fStartCounting : fStartCounting + m_fCountingTime;
			float fEndScoreValue = CM_AppDataManager.m_fThreeStarPoints;
			m_rScoreValueInterpolator.SetInterpolationValues(m_iScoreValue, fEndScoreValue, fStartCounting, fEndCounting, CM_IntMethod.Options.OPT_NONE);
		}
	}
	
	private void UpdateShowThirdStarState()
	{
		if (m_bSkip)
			m_rStarTree.animation[m_rStarTree.animation.clip.name].time = m_rStarTree.animation.clip.length;
		
		if (!m_rStarTree.animation.isPlaying)
			NextState = States.STATE_SHOW_TIME;
	}
	
	/// <summary>
	/// Schedules three interpolations from the current time t. The timer counts from 0 to the level
	/// time over 0.3 s. If there is a cup, the icon fades in from t+0.8 to t+1.0. The score counts
	/// to the level's points over 0.3 s. With a skip, every span has zero length.
	/// </summary>
	private void InitializeShowTimeState()
	{
		float fStartCounting = Time.time;
		float fEndCounting = m_bSkip ? fStartCounting : fStartCounting + m_fCountingTime;
		// Without a level node, fixed values stand in for the time and the score, which are 55.55
		// and 9999.
		float fCurrentTimerValue = m_rGameLevel != null ? CM_AppDataManager.Instance().GetCurrentLevelTime() : 55.55f;
		m_timerValueInterpolator.SetInterpolationValues(0, fCurrentTimerValue, fStartCounting, fEndCounting, CM_IntMethod.Options.OPT_NONE);
		if (m_bHasCup)
		{
			// The icon fade starts only after the timer count has ended plus
			// m_fTimeBeforeGoldTimer.
			fStartCounting = m_bSkip ? Time.time : fEndCounting + m_fTimeBeforeGoldTimer;
			fEndCounting = m_bSkip ? fStartCounting : fStartCounting + m_fTimerIconFadeLength;
			m_iconTimeImprovedAlphaInterpolator.SetInterpolationValues(0, 1, fStartCounting, fEndCounting, CM_IntMethod.Options.OPT_NONE);
		}
		fStartCounting = Time.time;
		fEndCounting = m_bSkip ? fStartCounting : fStartCounting + m_fCountingTime;
		float fEndScoreValue = m_rGameLevel != null ? CM_AppDataManager.Instance().GetLevelPoints(CM_AppDataManager.Instance().CurrentWorld, CM_AppDataManager.Instance().CurrentLevel) : 9999f;
		m_rScoreValueInterpolator.SetInterpolationValues(m_iScoreValue, fEndScoreValue, fStartCounting, fEndCounting, CM_IntMethod.Options.OPT_NONE);
	}
	
	/// <summary>
	/// Plays the time-bonus sound once the icon fade starts. It then goes to idle at once on a skip
	/// or when nothing improved. Otherwise it goes to the improved state 0.5 s after the icon fade
	/// ends, or, without a cup, 0.5 s after the timer count ends.
	/// </summary>
	private void UpdateShowTimeState()
	{
		if (m_bHasCup && !m_bHasCupSoundPlayed && Time.time > m_iconTimeImprovedAlphaInterpolator.StartX)
		{
			CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_TIME_BETTER, Vector3.zero);
			m_bHasCupSoundPlayed = true;
		}
		
		if (m_bSkip || !m_bScoreImproved)
			NextState = States.STATE_IDLE;
		else if ((m_bHasCup && Time.time > (m_iconTimeImprovedAlphaInterpolator.EndX + m_fTimeBeforeImprovedState)) || (!m_bHasCup && Time.time > (m_timerValueInterpolator.EndX + m_fTimeBeforeImprovedState)))
			NextState = States.STATE_SHOW_IMPROVED;
	}
	
	/// <summary>
	/// Plays the left and right improved-result animations with the exclusive-score sound. The
	/// update step waits until both have stopped.
	/// </summary>
	private void InitializeShowImprovedState()
	{
		m_rImprovedResult_right.animation.Play();
		m_rImprovedResult_left.animation.Play();
		CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_EXCLUSIVE_SCORE, Vector3.zero);
	}
	
	private void UpdateShowImprovedState()
	{
		if (m_bSkip)
		{
			// A skip jumps both animations to their ends, so the next check moves on to idle.
			m_rImprovedResult_right.animation[m_rImprovedResult_right.animation.clip.name].time = m_rImprovedResult_right.animation.clip.length;
			m_rImprovedResult_left.animation[m_rImprovedResult_left.animation.clip.name].time = m_rImprovedResult_left.animation.clip.length;
		}
		
		if (!m_rImprovedResult_right.animation.isPlaying && !m_rImprovedResult_left.animation.isPlaying) 
			NextState = States.STATE_IDLE;
	}
	
	/// <summary>
	/// Clears the skip flag, schedules the recording stop 0.3 s ahead, and builds the social title
	/// and description. Every fifth visible level with an improved score also posts to Facebook.
	/// </summary>
	private void InitializeIdleState()
	{
		// Cleared here so that input during idle no longer fast-forwards the counters drawn in
		// OnGUI.
		m_bSkip = false;
		if (CM_KamcordPlugin.Instance() != null)
		{
			m_fKamcordStopTimestamp = Time.time + m_fKamcordStopDelay;
		}
		else
		{
			// float.MaxValue is never reached, so without the plugin UpdateIdleState never stops a
			// recording.
			m_fKamcordStopTimestamp = float.MaxValue;
		}
		
		// Social.
		m_fSocialPoints = m_rGameLevel != null ? CM_AppDataManager.Instance().GetLevelPoints(CM_AppDataManager.Instance().CurrentWorld, CM_AppDataManager.Instance().CurrentLevel) : 9999f;
		int iCurrentWorld = CM_AppDataManager.Instance().CurrentWorld;
		int iCurrentLevel = CM_AppDataManager.Instance().CurrentLevel;
		// Computes a 1-based level number that counts only non-invisible levels before the current
		// one. For example, with types [normal, invisible, normal] and current level 2, the result
		// is 2.
		int iRelativeLevel = 1;
		for (int i = 0; i < iCurrentLevel; ++i)
		{
			if (CM_SceneData.m_WorldsLevelsData[iCurrentWorld][i].m_LevelType != LevelType.TYPE_INVISIBLE)
				iRelativeLevel += 1;
		}
		String sResultSummary = String.Empty;
		String sStarDescription = "star";
		// The word is "stars" only when more than one star was earned.
		if (m_iStarsCount > 1)
			sStarDescription = "stars";
		// Punctuation is "." for up to one star, "!" for two and "!!" for three. A cup then adds
		// one more "!".
		String sEndPunctuation = ".";
		if (m_iStarsCount > 2)
			sEndPunctuation = "!!";
		else if (m_iStarsCount > 1)
			sEndPunctuation = "!";
		m_strSocialWorldLevel = "world " + (iCurrentWorld + 1) + " level " + iRelativeLevel;
		// Example: world index 0, relative level 3, 2 stars and a cup give "world 1 level 3 with 2
		// stars and time bonus!!".
		sResultSummary = m_strSocialWorldLevel + " with " + m_iStarsCount + " " + sStarDescription;
		if (m_bHasCup)
		{
			sResultSummary += " and time bonus";
			sEndPunctuation += "!";
		}
		sResultSummary += sEndPunctuation;
		// The time uses the same two-digit format as the timer label, so 12.3 becomes "12.30".
		m_strSocialDefaultDescription = "Score: " + m_fSocialPoints + " - Time: " + String.Format("{0:00.00}", CM_AppDataManager.Instance().GetCurrentLevelTime());
		m_strSocialDefaultTitle = "FROM CHEESE playthorugh of " + sResultSummary;
				
		// Posts only for levels 5, 10, 15 and so on in the relative numbering, and only when the
		// score improved.
		if (CM_FacebookPlugin.Instance() != null && m_bScoreImproved && (iRelativeLevel % 5) == 0)
		{
			String sPostTitle = "I just finished " + sResultSummary;
			CM_FacebookPlugin.Instance().PublishLevelScoreAndTime(sPostTitle, m_strSocialDefaultDescription);
		}
	}
	
	/// <summary>
	/// After the stop timestamp, stops any recording still in progress and shows the share button.
	/// Once the recording has stopped, IsRecording is false, so this runs only once.
	/// </summary>
	private void UpdateIdleState()
	{
		if (CM_KamcordPlugin.Instance() != null)
		{
			if (Time.time >= m_fKamcordStopTimestamp)
			{
				if (CM_KamcordPlugin.Instance().IsRecording())
				{
					m_bShowShareVideo = true;
					CM_KamcordPlugin.Instance().StopRecording();
				}
			}
		}
	}
	
	/// <summary>
	/// Applies the pending transition. NextState is reset to STATE_NONE before the Initialize
	/// method runs, so each Initialize runs once per entry, and a transition requested in the same
	/// frame waits for the next Update.
	/// </summary>
	private void ChangeState()
	{
		m_eCurrentState = m_eNextState;
		m_eNextState = States.STATE_NONE;
		
		switch (m_eCurrentState)
		{
			case States.STATE_SHOW_CUT: 
			{
				InitializeShowCutState();
				break;
			}
			case States.STATE_SHOW_BACKGROUND: 
			{
				InitializeShowBackgroundState();
				break;
			}
			case States.STATE_SHOW_FIRST_STAR: 
			{
				InitializeShowFirstStarState();
				break;
			}
			case States.STATE_SHOW_SECOND_STAR: 
			{
				InitializeShowSecondStarState();
				break;
			}
			case States.STATE_SHOW_THIRD_STAR: 
			{
				InitializeShowThirdStarState();
				break;
			}
			case States.STATE_SHOW_TIME: 
			{
				InitializeShowTimeState();
				break;
			}
			case States.STATE_SHOW_IMPROVED: 
			{
				InitializeShowImprovedState();
				break;
			}
			case States.STATE_IDLE: 
			{
				InitializeIdleState();
				break;
			}
			default: break;
		}
	}
	
	/// <summary>
	/// Reads input, applies any pending transition, runs the current state's update, then advances
	/// the score and timer interpolators. Because of this order, a state entered this frame gets
	/// its Initialize and its first update in the same frame.
	/// </summary>
	private void Update ()
	{
		// Time scale is forced to 1 on every frame while this screen runs, so Time.time advances
		// at normal speed for all the timestamps above.
		Time.timeScale = 1.0f;
		
		if (CM_InputManager.IsTouching)
		{
			m_bSkip = true;
		}
		// Before idle, Escape only fast-forwards the sequence. In idle it sets RESTART_NONE and
		// asks the scene manager to go back.
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			if (m_eCurrentState != States.STATE_IDLE)
			{
				m_bSkip = true;
			}
			else
			{
				CM_AppDataManager.Instance().RestartLevel = CM_AppDataManager.RestartType.RESTART_NONE; 
				m_rMessageHandler.SendMessage(m_rSceneManager.MessageHandler, new CM_BaseMessage(MessageID.MSGID_SCENE_BACK, m_rMessageHandler));
			}
		}
			
		if (m_eNextState != States.STATE_NONE) 
		{
			ChangeState();
		}
		
		switch (m_eCurrentState)
		{
			case States.STATE_SHOW_CUT: 
			{
				UpdateShowCutState();
				break;
			}
			case States.STATE_SHOW_BACKGROUND: 
			{
				UpdateShowBackgroundState();
				break;
			}
			case States.STATE_SHOW_FIRST_STAR: 
			{
				UpdateShowFirstStarState();
				break;
			}
			case States.STATE_SHOW_SECOND_STAR: 
			{
				UpdateShowSecondStarState();
				break;
			}
			case States.STATE_SHOW_THIRD_STAR: 
			{
				UpdateShowThirdStarState();
				break;
			}
			case States.STATE_SHOW_TIME: 
			{
				UpdateShowTimeState();
				break;
			}
			case States.STATE_SHOW_IMPROVED: 
			{
				UpdateShowImprovedState();
				break;
			}
			case States.STATE_IDLE: 
			{
				UpdateIdleState();
				break;
			}
			default: break;
		}
		
		// The interpolators are created only on win endings, so they stay null, and are skipped
		// here, on lose endings.
		if (m_rScoreValueInterpolator != null)
		{
			m_rScoreValueInterpolator.Update(Time.time);
		}
		if (m_timerValueInterpolator != null)
		{
			m_timerValueInterpolator.Update(Time.time);
		}
	}
	
	/// <summary>
	/// Draws the results UI only after the background state has started. Button presses are handled
	/// inside this same pass.
	/// </summary>
	public void OnGUI() 
	{
		GUI.depth = (int)CM_Utils.GUIDepth.GUI_SCORE;
		if (m_bShowGUIComponents)
		{
			// Check for Buttons
			foreach (CM_GUIComponent rGameScoreButton in m_vGameScoreButtons)
			{
				// Next level is enabled only when the next level is unlocked, and share only after
				// a recording was stopped in idle. Every other button is always enabled.
				if (((rGameScoreButton.Name == (int)NameComponents.NAME_NEXTLEVEL) && CM_AppDataManager.Instance().IsNextLevelUnlocked()) || ((rGameScoreButton.Name == (int)NameComponents.NAME_SHAREVIDEO) && m_bShowShareVideo) || ((rGameScoreButton.Name != (int)NameComponents.NAME_NEXTLEVEL) && (rGameScoreButton.Name != (int)NameComponents.NAME_SHAREVIDEO)))
				{
					rGameScoreButton.CurrentState = CM_GUIComponent.States.STATE_ON;
				}
				else
				{
					rGameScoreButton.CurrentState = CM_GUIComponent.States.STATE_DISABLED;
				}
				rGameScoreButton.UpdateValue();
				// Presses are ignored when there is no scene manager or while the full-version
				// popup is enabled.
				if (m_rSceneManager != null && !m_rIAPFullVersion.Enable)
				{
					if (rGameScoreButton.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE)
					{
						// Share stops any active recording, passes the social texts to the share
						// view and opens it, and reports the share texts through the Flurry
						// handler when that plugin exists.
						if (rGameScoreButton.Name == (int)NameComponents.NAME_SHAREVIDEO)
						{
							if (CM_KamcordPlugin.Instance() != null)
							{
								if (CM_KamcordPlugin.Instance().IsRecording())
								{
									CM_KamcordPlugin.Instance().StopRecording();
								}
								CM_KamcordPlugin.Instance().SetLevelAndScore(m_strSocialWorldLevel, (int)m_fSocialPoints);
								CM_KamcordPlugin.Instance().SetDefaultTitle(m_strSocialDefaultTitle);
								CM_KamcordPlugin.Instance().SetDefaultEmailSubjectAndBody(m_strSocialDefaultTitle, m_strSocialDefaultDescription);
								CM_KamcordPlugin.Instance().SetTwitterDescription(m_strSocialDefaultDescription);
								CM_KamcordPlugin.Instance().SetYouTubeSettings(m_strSocialDefaultDescription, CM_GameConfig.KamcordYoutubeTags);
								CM_KamcordPlugin.Instance().SetFacebookSettings(m_strSocialDefaultTitle, CM_GameConfig.FacebookGameLinkURL, m_strSocialDefaultDescription);
								CM_KamcordPlugin.Instance().ShowView();
								
								if (CM_FlurryPlugin.Instance() != null)
								{
									m_rMessageHandler.SendMessage(CM_FlurryPlugin.Instance().MessageHandler, new CM_KamcordFlurryMessage(m_rMessageHandler, m_strSocialDefaultTitle, m_strSocialDefaultDescription));
								}
							}
						}
						else if (rGameScoreButton.Name == (int)NameComponents.NAME_NEXTLEVEL)
						{
							int iWorld = CM_AppDataManager.Instance().CurrentWorld;
							int iLevel = CM_AppDataManager.Instance().CurrentLevel;
							// GetNextLevel updates iWorld and iLevel by reference. If it returns
							// false, the press does nothing.
							if (CM_AppDataManager.Instance().GetNextLevel(ref iWorld, ref iLevel))
							{
								// In the free try-and-buy build, a locked next level opens the
								// full-version popup instead of loading the level.
								if (CM_GameConfig.Instance().FreeVersionTryAndBuy && CM_SceneData.m_WorldsLevelsData[iWorld][iLevel].m_bTryAndBuyLock)
								{
									m_rIAPFullVersion.Enable = true;
								}
								else
								{
									CM_AppDataManager.Instance().SkipToNextLevel();
									// Disabling this component stops further Update and OnGUI
									// calls, so the next-level request is sent only once.
									enabled = false;
									if (CM_ChartBoostPlugin.Instance() != null)
									{
										CM_ChartBoostPlugin.Instance().ShowAds();
									}
									m_rMessageHandler.SendMessage(m_rSceneManager.MessageHandler, new CM_BaseMessage((MessageID)rGameScoreButton.MessageId, m_rMessageHandler));
								}
							}
						}
						else if (rGameScoreButton.Name == (int)NameComponents.NAME_REPLAY)
						{
							// Replay marks the restart as RESTART_FROM_REPLAY before the
							// repeat-level message is sent.
							CM_AppDataManager.Instance().RestartLevel = CM_AppDataManager.RestartType.RESTART_FROM_REPLAY;
							m_bRestarted = true;
							m_rMessageHandler.SendMessage(m_rSceneManager.MessageHandler, new CM_BaseMessage((MessageID)rGameScoreButton.MessageId, m_rMessageHandler));
						
						}
						else
						{
							// The remaining button, select level, clears the restart type before
							// sending its message.
							CM_AppDataManager.Instance().RestartLevel = CM_AppDataManager.RestartType.RESTART_NONE; 
							m_rMessageHandler.SendMessage(m_rSceneManager.MessageHandler, new CM_BaseMessage((MessageID)rGameScoreButton.MessageId, m_rMessageHandler));
						}
					}
				}		
			}
			// Draw Timer
			m_rTimerBackgroundTexture.UpdateAndDraw(m_timerBackgroundPos, false, false);
			
			// The off icon is always drawn. With a cup, the on icon is drawn over it at the faded
			// alpha.
			m_rTimerOffTexture.UpdateAndDraw(m_timerIconPos, false, false);
			
			// A skip shows the end value directly, even if the interpolator is still counting.
			float fTime = (m_bSkip ? m_timerValueInterpolator.EndValue : m_timerValueInterpolator.CurrentValue);
			// Times above 99.99 show "- - . - -" instead of a number. The check uses the end
			// value, so the choice does not change while counting.
			m_strCurrentTime = m_timerValueInterpolator.EndValue <= 99.99f ? String.Format("{0:00.00}", fTime) : "- - . - -";
			GUI.Label(m_timerCurrentTimeShadowRect, m_strCurrentTime, m_currentTimeFontShadow);
			GUI.Label(m_timerCurrentTimeRect, m_strCurrentTime, m_currentTimeFont);
			GUI.Label(m_timerBestTimeRect, m_strBestTime, m_bestTimeFont);
			
			if (m_bHasCup)
			{
				// The icon interpolator is advanced here in OnGUI rather than in Update.
				m_iconTimeImprovedAlphaInterpolator.Update(Time.time);
				float fAlpha = m_bSkip ? 1.0f : m_iconTimeImprovedAlphaInterpolator.CurrentValue;
				GUI.color = new Color(1, 1, 1, fAlpha);
				m_rTimerOnTexture.UpdateAndDraw(m_timerIconPos, false, false);
				// GUI.color is reset so the score drawing below is not drawn with the icon's
				// alpha.
				GUI.color = Color.white;
			}
			
			// Draw Score
			m_rScoreBackgroundTexture.UpdateAndDraw(m_vScoreBackgroundPos, false, false);
			
			float fValue = m_bSkip ? m_rScoreValueInterpolator.EndValue : m_rScoreValueInterpolator.CurrentValue;
			// The value is formatted with the invariant currency format, then the leading currency
			// symbol is removed and the commas are turned into dots. For example, 2500 becomes
			// "¤2,500", then "2,500", then "2.500".
			m_strCurrentScore = fValue.ToString( "C0", System.Globalization.CultureInfo.InvariantCulture );
			m_strCurrentScore = m_strCurrentScore.Substring (1);
			m_strCurrentScore = m_strCurrentScore.Replace(",", ".");
			GUI.Label(m_rectCurrentScoreShadow, m_strCurrentScore, m_currentScoreFontShadow);
			GUI.Label(m_rectCurrentScore, m_strCurrentScore, m_currentScoreFont);
			
			// The full-version popup is drawn last, over the score UI. Its Enable flag blocks
			// button handling above.
			m_rIAPFullVersion.OnGUI();
		}
	}
}
