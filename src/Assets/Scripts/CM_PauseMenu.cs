/*
 * Runs the in-game pause overlay: while enabled it freezes game time, draws a dimmed screen with a
 * row of pause buttons, and can switch to a paged help view. Awake builds every texture and button
 * once and leaves the component disabled. Enabling it runs OnEnable, which sets time scale to
 * zero, and on the first enable also runs Start, which finds the level and creates the message
 * handler. Each OnGUI pass sets button states from the help flag, audio settings and level
 * progress, then acts on pressed buttons and forwards their message. That message goes to the
 * level's handler, or to the scene manager's for skip, replay and main menu. Every path that
 * closes the menu sets enabled to false, so OnDisable restores normal time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CM_PauseMenu : MonoBehaviour
{
	/// <summary>
	/// Ids stored as each component's Name and switched on in OnGUI; the first eight values are the
	/// pause-screen components and the last three the help-screen buttons.
	/// </summary>
	public enum NameComponents
	{
		NAME_RESUME = 0,
		NAME_CURRENTLEVELLABEL,		
		NAME_MAINMENU,
		NAME_ENABLEAUDIO,
		NAME_DISABLEAUDIO,
		NAME_HELP,
		NAME_SKIPLEVEL,
		NAME_REPEATLEVEL,
		
		NAME_HELP_BACK,
		NAME_HELP_PREV,
		NAME_HELP_NEXT,
	};

	/// <summary>
	/// Found in Start; its handler is the default destination for messages forwarded from pressed
	/// pause buttons.
	/// </summary>
	CM_Level              m_rGameLevel;  
	CM_MessageHandler     m_rMessageHandler;
	
	CM_GUITexture         m_rDimBackgroundTexture;
	CM_GUITexture         m_rCatTexture;
	CM_GUITexture         m_rStripTexture;		
	CM_GUITexture         m_rCircleTexture;
	CM_GUITexture         m_rHelpGamepadTexture;
	
	/// <summary>
	/// The rect and positions below are scaled layout values computed once in Awake and reused by
	/// every OnGUI pass.
	/// </summary>
	Rect                  m_rectFullscreen    = new Rect(0, 0, 0, 0);
	Vector2               m_v2CatPos          = Vector2.zero;
	Vector2               m_v2StripPos        = Vector2.zero;
	Vector2               m_v2CirclePos       = Vector2.zero;
	
	/// <summary>
	/// Pause-screen components in the order Awake adds them; OnGUI sets their states, updates them
	/// and acts on presses in this same order each pass.
	/// </summary>
	List<CM_GUIComponent> m_vPauseComponents  = new List<CM_GUIComponent>(7);
	
	/// <summary>
	/// True while the help pages replace the pause buttons; the Help button sets it, and help Back,
	/// Escape and every enable clear it.
	/// </summary>
	bool                  m_bShowHelp;
	CM_GUITexture         m_rHelpBackgroundTexture;	
	
	/// <summary>
	/// Number of help pages; it sizes m_aHelpImages and fixes the last valid page index, here 4.
	/// </summary>
	int                   m_iNumberOfTutorialImages = 5;
	/// <summary>
	/// Set to 0 in Awake and not reset in OnEnable, so reopening help shows the page last viewed.
	/// </summary>
	int                   m_iCurrentTutorialImage   = -1;
	CM_GUITexture[]       m_aHelpImages;
	Vector2               m_v2TutorialBackgroundPos = Vector2.zero;	
	Vector2               m_v2TutorialImagesPos     = Vector2.zero;
	List<CM_GUIButton>    m_vHelpButtons            = new List<CM_GUIButton>(3);		

	#region Method
	/// <summary>
	/// m_rMessageHandler is created in Start, which Unity runs only when the component is first
	/// enabled, so it is still null if the menu was never opened.
	/// </summary>
	public void OnDestroy()
	{
		if(null != m_rMessageHandler)
		{
			m_rMessageHandler.RemoveFromDispatcher(); 
		}
	}
	
	public void Awake()
	{
		m_rDimBackgroundTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_DIMSCREEN]);

		m_rStripTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_UI_STRIP]);
		
		// Non-gamepad platforms get the cat and circle decorations and gamepad platforms get the
		// gamepad help picture instead; OnGUI draws whichever of these is not null.
		if(CM_GameConfig.Instance().PlatformFamily != CM_Utils.PlatformFamily.FAMILY_GAMEPAD)
		{
			m_rCatTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_UI_CAT]);		
			m_rCircleTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_UI_CIRCLE]);
			m_rHelpGamepadTexture = null;
		}
		else
		{
			m_rCatTexture = null;
			m_rCircleTexture = null;			
			m_rHelpGamepadTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_GAMEPAD]);
		}
		
		m_rHelpBackgroundTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_BALLOON_BACKGROUND]);

		// Create help screen
		string strSuffix = String.Empty;
		// Every platform except SPEN loads the touch variant of the help pages.
		if(CM_Utils.PlatformFamily.FAMILY_SPEN != CM_GameConfig.Instance().PlatformFamily)
		{
			strSuffix = CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_SUFFIX_TOUCH];
		}
		
		m_aHelpImages = new CM_GUITexture[m_iNumberOfTutorialImages];
		for(int iCurrHelpImage = 0; iCurrHelpImage < m_iNumberOfTutorialImages; ++iCurrHelpImage)
		{
			// Page names are one-based: index 0 loads the base name followed by 1 and the suffix,
			// and index 4 loads the base name followed by 5 and the suffix.
			string strTextureName = CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_BALLOON_IMAGE] + (iCurrHelpImage + 1) + strSuffix;
			m_aHelpImages[iCurrHelpImage] = new CM_GUITexture(strTextureName);
		}
		
		// Cache static screen positions		
		m_v2CatPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_PAUSE_CAT);
		m_v2StripPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_PAUSE_STRIP);
		m_v2CirclePos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_PAUSE_CIRCLE);
		m_v2TutorialBackgroundPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_PAUSE_HELP_BALLOON_BACKGROUND);
		m_v2TutorialImagesPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_PAUSE_HELP_BALLOON_IMAGE);
		// The origin comes from the screen-centre layout entry and the size from the screen width
		// and landscape height; OnGUI stretches the dim texture over this rect.
		m_rectFullscreen = new Rect
		( 
			CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_SCREENCENTER).x,
			CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_SCREENCENTER).y,
			CM_Utils.ScreenWidth,
			CM_Utils.LandscapeHeight
		);

		// Pause buttons
		m_vPauseComponents.Add(new CM_GUIButton((int)NameComponents.NAME_RESUME,
		                                        CM_GUIButton.Type.TYPE_ONRELEASE,
		                                        (int)MessageID.MSGID_HUD_CLOSEINGAMEMENU,
		                                        CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
		                                        CM_GUILayouts.GUIComponentNames.NAME_PAUSE_BUTTON_RESUME,
		                                        CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_INGAMEMENU,
		                                        CM_Utils.TextureId.TEXTUREID_PAUSE_BUTTON_RESUME,
		                                        CM_InputManager.GPButtonName.GB_BACK));
		                   
		// The level label has no message of its own; it sits in the list so it is updated and
		// shown together with the buttons.
		m_vPauseComponents.Add(new CM_GUICurrentLevelLabel((int)(NameComponents.NAME_CURRENTLEVELLABEL)));
		
		m_vPauseComponents.Add(new CM_GUIButton((int)(NameComponents.NAME_MAINMENU),
		                                        CM_GUIButton.Type.TYPE_ONRELEASE,
		                                        (int)MessageID.MSGID_PAUSE_MAINMENU,
		                                        CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
		                                        CM_GUILayouts.GUIComponentNames.NAME_PAUSE_BUTTON_MAINMENU,
		                                        CM_GUILayouts.GUITriggerNames.TRIGGER_PAUSE_MAINMENU,
		                                        CM_Utils.TextureId.TEXTUREID_PAUSE_BUTTON_MAINMENU,
		                                        CM_InputManager.GPButtonName.GB_NONE));                   
		                   
		// The enable and disable audio buttons share one layout slot, trigger and message and
		// differ only in texture; OnGUI sets their states so that at most one of them is ON at a
		// time.
		CM_GUIButton p_EnableAudioButton
		= new CM_GUIButton((int)(NameComponents.NAME_ENABLEAUDIO),
							CM_GUIButton.Type.TYPE_ONRELEASE,
							(int)MessageID.MSGID_HUD_SWITCHAUDIO,
							CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
							CM_GUILayouts.GUIComponentNames.NAME_PAUSE_BUTTON_AUDIO,
							CM_GUILayouts.GUITriggerNames.TRIGGER_MAINMENU_AUDIO,
							CM_Utils.TextureId.TEXTUREID_MAIN_ENABLEAUDIO,
							CM_InputManager.GPButtonName.GB_NONE); 
		                   
		m_vPauseComponents.Add(p_EnableAudioButton);
		
		CM_GUIButton p_DisableAudioButton
		= new CM_GUIButton((int)(NameComponents.NAME_DISABLEAUDIO),
							CM_GUIButton.Type.TYPE_ONRELEASE,
							(int)MessageID.MSGID_HUD_SWITCHAUDIO,
							CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
							CM_GUILayouts.GUIComponentNames.NAME_PAUSE_BUTTON_AUDIO,
							CM_GUILayouts.GUITriggerNames.TRIGGER_MAINMENU_AUDIO,
							CM_Utils.TextureId.TEXTUREID_MAIN_DISABLEAUDIO,
							CM_InputManager.GPButtonName.GB_NONE);
		                   
		m_vPauseComponents.Add(p_DisableAudioButton);

		m_vPauseComponents.Add(new CM_GUIButton((int)(NameComponents.NAME_HELP),
		                                        CM_GUIButton.Type.TYPE_ONRELEASE,
		                                        (int)MessageID.MSGID_PAUSE_SHOWHELP,
		                                        CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
		                                        CM_GUILayouts.GUIComponentNames.NAME_PAUSE_BUTTON_HELP,
		                                        CM_GUILayouts.GUITriggerNames.TRIGGER_PAUSE_HELP,
		                                        CM_Utils.TextureId.TEXTUREID_PAUSE_BUTTON_HELP,
		                                        CM_InputManager.GPButtonName.GB_NONE));
		                   
		m_vPauseComponents.Add(new CM_GUIButton((int)(NameComponents.NAME_SKIPLEVEL),
		                                        CM_GUIButton.Type.TYPE_ONRELEASE,
		                                        (int)MessageID.MSGID_PAUSE_SKIPLEVEL,
		                                        CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
		                                        CM_GUILayouts.GUIComponentNames.NAME_PAUSE_BUTTON_SKIPLEVEL,
		                                        CM_GUILayouts.GUITriggerNames.TRIGGER_PAUSE_SKIPLEVEL,
		                                        CM_Utils.TextureId.TEXTUREID_PAUSE_BUTTON_SKIPLEVEL,
		                                        CM_InputManager.GPButtonName.GB_NONE));

		m_vPauseComponents.Add(new CM_GUIButton((int)(NameComponents.NAME_REPEATLEVEL),
		                                        CM_GUIButton.Type.TYPE_ONRELEASE,
		                                        (int)MessageID.MSGID_PAUSE_REPLAYLEVEL,
		                                        CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
		                                        CM_GUILayouts.GUIComponentNames.NAME_PAUSE_BUTTON_REPEATLEVEL,
		                                        CM_GUILayouts.GUITriggerNames.TRIGGER_PAUSE_SKIPLEVEL,
		                                        CM_Utils.TextureId.TEXTUREID_RESULTS_RESET,
		                                        CM_InputManager.GPButtonName.GB_NONE));

		// Help buttons
		m_vHelpButtons.Add(new CM_GUIButton((int)NameComponents.NAME_HELP_BACK,
		                                    CM_GUIButton.Type.TYPE_ONRELEASE,
		                                    (int)MessageID.MSGID_PAUSE_HIDEHELP,
		                                    CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
		                                    CM_GUILayouts.GUIComponentNames.NAME_PAUSE_BUTTON_RESUME,
		                                    CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_INGAMEMENU,
		                                    CM_Utils.TextureId.TEXTUREID_PAUSE_BUTTON_RESUME,
		                                    CM_InputManager.GPButtonName.GB_BACK));
			
		// Prev and Next respond to the gamepad left and right buttons, while help Back uses
		// GB_BACK like Resume.
		m_vHelpButtons.Add(new CM_GUIButton((int)NameComponents.NAME_HELP_PREV,
		                                    CM_GUIButton.Type.TYPE_ONRELEASE,
		                                    (int)MessageID.MSGID_PAUSE_SHOW_HELP_PREV,
		                                    CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
		                                    CM_GUILayouts.GUIComponentNames.NAME_PAUSE_HELP_PREVBUTTON,
		                                    CM_GUILayouts.GUITriggerNames.TRIGGER_PAUSE_HELP_PREV,
		                                    CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_PREV,
		                                    CM_InputManager.GPButtonName.GB_LEFT));
			
		m_vHelpButtons.Add(new CM_GUIButton((int)NameComponents.NAME_HELP_NEXT,
		                                    CM_GUIButton.Type.TYPE_ONRELEASE,
		                                    (int)MessageID.MSGID_PAUSE_SHOW_HELP_NEXT,
		                                    CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
		                                    CM_GUILayouts.GUIComponentNames.NAME_PAUSE_HELP_NEXTBUTTON,
		                                    CM_GUILayouts.GUITriggerNames.TRIGGER_PAUSE_HELP_NEXT,
		                                    CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_NEXT,
		                                    CM_InputManager.GPButtonName.GB_RIGHT));
		
		// The menu opens on the pause screen, and help starts on page 0.
		m_bShowHelp = false;
		m_iCurrentTutorialImage = 0;
		
		// The menu starts hidden until other code enables it; while disabled, Unity calls neither
		// Update nor OnGUI.
		enabled = false;
	}
	
	public void OnEnable()
	{
		// A zero time scale stops Time-driven gameplay for as long as the menu stays enabled;
		// OnDisable sets it back to 1.
		Time.timeScale = 0.0f;
		
		// The menu reopens on the pause screen even if it was closed while help was showing.
		m_bShowHelp = false;

		 // Initialize the gamepad pointer, offset from the screen center
		Vector3 p_v3PointerPos = (new Vector3(CM_Utils.ScreenWidth * 0.5f, CM_Utils.ScreenHeight * 0.5f, 0) + new Vector3(200.0f, -200.0f, 0.0f));		
		CM_InputManager.InitializeGamepadPointer(p_v3PointerPos);
	}

	public void OnDisable()
	{	
		Time.timeScale = 1.0f;
	}

	public void Start()
	{
		// This runs once, on the first enable; the level node object must exist by then, because
		// GetComponent is called on the result of Find.
		m_rGameLevel     = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_NODE]).GetComponent<CM_Level>();
		m_rMessageHandler = new CM_MessageHandler();
	}
	
	public void Update()
	{			
		// Escape backs out one step: from help to the pause screen, or from the pause screen out
		// of the menu.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(m_bShowHelp)
			{
				m_bShowHelp = false;
			}
			else
			{
				// Closing this way also runs OnDisable and restores time, but no message is sent.
				enabled = false;
			}
		}
	}
	
	public void OnGUI()
	{
		GUI.depth = (int)CM_Utils.GUIDepth.GUI_PAUSE;

		// At 80% alpha the frozen game shows through the dim texture; the colour goes back to
		// white before anything else is drawn.
		GUI.color = new Color(1.0f, 1.0f, 1.0f, 0.8f);
		m_rDimBackgroundTexture.UpdateAndDrawWithCustomCoords(m_rectFullscreen, new Rect(0, 0, 1, 1), false, true);

		GUI.color = Color.white;
		
		// The strip and decorations belong only to the pause screen; help draws its own strip
		// further down.
		if(!m_bShowHelp)
		{
			m_rStripTexture.UpdateAndDrawWithCustomCoords(new Rect(m_v2StripPos.x, m_v2StripPos.y, CM_Utils.ScreenWidth, m_rStripTexture.ScaledTextureSize.y), new Rect(0, 0, 1, 1), false, true);

			if(null != m_rCatTexture)
			{
				m_rCatTexture.UpdateAndDraw(m_v2CatPos, false, true);
			}
			
			if(null != m_rCircleTexture)
			{
				m_rCircleTexture.UpdateAndDraw(m_v2CirclePos, false, true);
			}
			
			if(null != m_rHelpGamepadTexture)
			{
				m_rHelpGamepadTexture.UpdateAndDraw(m_v2TutorialBackgroundPos, false, true);
			}
		}
				
		foreach(CM_GUIComponent p_GUIComponent in m_vPauseComponents)
		{						
			switch((NameComponents)p_GUIComponent.Name)
			{
			// Standard
			case(NameComponents.NAME_RESUME):
			// These components have no other condition: they are ON on the pause screen and OFF
			// while help is shown.
			case(NameComponents.NAME_CURRENTLEVELLABEL):
			case(NameComponents.NAME_MAINMENU):
			case(NameComponents.NAME_HELP):
			case(NameComponents.NAME_REPEATLEVEL):
			{
				if(!m_bShowHelp)		
				{
					p_GUIComponent.CurrentState = CM_GUIComponent.States.STATE_ON;
				}
				else
					p_GUIComponent.CurrentState = CM_GUIComponent.States.STATE_OFF;
				break;
			}

			case(NameComponents.NAME_ENABLEAUDIO):
			{
				if(!m_bShowHelp)
				{
					// When NoRinger is set, the enable button is OFF and the disable button is
					// DISABLED, whatever AudioEnabled says.
					if(true == CM_AudioManager.Instance.NoRinger)
					{
						p_GUIComponent.CurrentState = CM_GUIComponent.States.STATE_OFF;
					}
					else
						if(true == CM_AudioManager.Instance.AudioEnabled)
					{
						p_GUIComponent.CurrentState = CM_GUIComponent.States.STATE_ON;
					}
					else
						p_GUIComponent.CurrentState = CM_GUIComponent.States.STATE_OFF;
				}
				else
					p_GUIComponent.CurrentState = CM_GUIComponent.States.STATE_OFF;
				break;
			}
			case(NameComponents.NAME_DISABLEAUDIO):
			{
				if(!m_bShowHelp)
				{
					if(CM_AudioManager.Instance.NoRinger == true)
					{
						p_GUIComponent.CurrentState = CM_GUIComponent.States.STATE_DISABLED;
					}else if(CM_AudioManager.Instance.AudioEnabled == false)
					{
						p_GUIComponent.CurrentState = CM_GUIComponent.States.STATE_ON;
					}
					else
						p_GUIComponent.CurrentState = CM_GUIComponent.States.STATE_OFF;
				}
				else
					p_GUIComponent.CurrentState = CM_GUIComponent.States.STATE_OFF;
				break;
			}
			case(NameComponents.NAME_SKIPLEVEL):
			{
				if(!m_bShowHelp)
				{
					// Set SKIPLEVEL button state
					int iNextWorld = CM_AppDataManager.Instance().CurrentWorld, iNextLevel = CM_AppDataManager.Instance().CurrentLevel;
					// GetNextLevel starts from the current world and level and writes the next
					// pair back through ref. The && short-circuit indexes the try-and-buy table
					// only after it returns true. The button is ON only when the next level is
					// unlocked, exists, and is not locked in a free try-and-buy build.
					if(CM_AppDataManager.Instance().IsNextLevelUnlocked() == true && CM_AppDataManager.Instance().GetNextLevel(ref iNextWorld, ref iNextLevel) &&
					   !(CM_GameConfig.Instance().FreeVersionTryAndBuy && CM_SceneData.m_WorldsLevelsData[iNextWorld][iNextLevel].m_bTryAndBuyLock))
					{
						p_GUIComponent.CurrentState = CM_GUIComponent.States.STATE_ON;
					}
					else
						p_GUIComponent.CurrentState = CM_GUIComponent.States.STATE_DISABLED;

				}
				else
					p_GUIComponent.CurrentState = CM_GUIComponent.States.STATE_OFF;
				break;
			}
			}

			// Reads input for the component against the state set just above; VALUE_ACTIVE means
			// it was pressed on this pass.
			p_GUIComponent.UpdateValue();

			// Take action when button is pressed
			if(CM_GUIComponent.Values.VALUE_ACTIVE == p_GUIComponent.CurrentValue)
			{
				// This is the default destination; skip, replay and main menu redirect to the
				// scene manager only when that object is found.
				CM_MessageHandler p_GamehandlerDestHandler = m_rGameLevel.MessageHandler;

				GameObject p_SceneManager = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
				
				// Local effects run first. After the switch, every pressed button's own MessageId
				// is forwarded, so the audio toggle and show-help messages also reach the level
				// handler.
				switch((MessageID)p_GUIComponent.MessageId)
				{
				case(MessageID.MSGID_HUD_SWITCHAUDIO):					
				{						
					CM_AudioManager.Instance.ToggleAudio();
					break;
				}

				// Advances saved progress first, then redirects the message to the scene manager
				// with RestartLevel set to RESTART_NONE; an abandon-session event also goes to the
				// Flurry handler when the plugin exists.
				case(MessageID.MSGID_PAUSE_SKIPLEVEL):							
				{
					CM_AppDataManager.Instance().SkipToNextLevel();
					
					if(null != p_SceneManager)
					{
						// Restart level !
						p_GamehandlerDestHandler = p_SceneManager.GetComponent<CM_SceneManager>().MessageHandler;
						CM_AppDataManager.Instance().RestartLevel = CM_AppDataManager.RestartType.RESTART_NONE;
					}
					
					// Send flurry data
					if(null != CM_FlurryPlugin.Instance())
					{
						m_rMessageHandler.SendMessage(CM_FlurryPlugin.Instance().MessageHandler, new CM_BaseMessage(MessageID.MSGID_FLURRY_ABANDON_LEVEL_SESSION, m_rMessageHandler));						
					}
					
					enabled = false;
					break;
				}
				// Same redirection as skip, but RestartLevel is RESTART_FROM_REPLAY and progress
				// does not change.
				case(MessageID.MSGID_PAUSE_REPLAYLEVEL):						
				{
					if(null != p_SceneManager)
					{
						// Restart level !
						p_GamehandlerDestHandler = p_SceneManager.GetComponent<CM_SceneManager>().MessageHandler;
						CM_AppDataManager.Instance().RestartLevel = CM_AppDataManager.RestartType.RESTART_FROM_REPLAY;
					}
					
					// Do not send data to flurry (just a restart, the current level is not abandoned)
					
					enabled = false;
					break;
				}
				case(MessageID.MSGID_PAUSE_MAINMENU):						
				{
					if(null != p_SceneManager)
					{
						p_GamehandlerDestHandler = p_SceneManager.GetComponent<CM_SceneManager>().MessageHandler;
					}
					
					// Send flurry data
					if(null != CM_FlurryPlugin.Instance())
					{
						m_rMessageHandler.SendMessage(CM_FlurryPlugin.Instance().MessageHandler, new CM_BaseMessage(MessageID.MSGID_FLURRY_ABANDON_LEVEL_SESSION, m_rMessageHandler));						
					}
					
					enabled = false;
					break;
				}
				case(MessageID.MSGID_PAUSE_SHOWHELP):					
				{
					// Components later in the list, skip and repeat, see the flag on this same
					// pass and are set OFF at once.
					m_bShowHelp = true;
					break;
				}
				case(MessageID.MSGID_HUD_CLOSEINGAMEMENU):					
				{
					// Disabling runs OnDisable and restores time; the rest of this pass still
					// runs, and the message below is still sent.
					enabled = false;
					break;
				}
				}
				
				// Send the message
				m_rMessageHandler.SendMessage(p_GamehandlerDestHandler, new CM_BaseMessage((MessageID)p_GUIComponent.MessageId, m_rMessageHandler));
			}
		}
		
		// Help is drawn after the pause components, with its own strip, balloon background and the
		// current page image.
		if(m_bShowHelp == true)
		{
			m_rStripTexture.UpdateAndDrawWithCustomCoords(new Rect(m_v2StripPos.x, m_v2StripPos.y, CM_Utils.ScreenWidth, m_rStripTexture.ScaledTextureSize.y), new Rect(0, 0, 1, 1), false, true);
			
			m_rHelpBackgroundTexture.UpdateAndDraw(m_v2TutorialBackgroundPos, false, true);
			// The page array is indexed directly, so m_iCurrentTutorialImage must stay between 0
			// and 4.
			m_aHelpImages[m_iCurrentTutorialImage].UpdateAndDraw(m_v2TutorialImagesPos, false, true);
			
			// Handle help buttons
			foreach(CM_GUIButton p_GUIButton in m_vHelpButtons)
			{
				switch((NameComponents)p_GUIButton.Name)
				{
				case(NameComponents.NAME_HELP_PREV):
				{
					// Prev is DISABLED on page 0 and Next on the last page (4 + 1 == 5). These
					// states are the only limit on the index, because the handlers below change it
					// without a range check.
					if(m_iCurrentTutorialImage == 0)
						p_GUIButton.CurrentState = CM_GUIComponent.States.STATE_DISABLED;
					else
						p_GUIButton.CurrentState = CM_GUIComponent.States.STATE_ON;
					break;
				}
				case(NameComponents.NAME_HELP_NEXT):
				{
					if(m_iCurrentTutorialImage+1 == m_iNumberOfTutorialImages)
						p_GUIButton.CurrentState = CM_GUIComponent.States.STATE_DISABLED;
					else
						p_GUIButton.CurrentState = CM_GUIComponent.States.STATE_ON;
					break;
				}
				case(NameComponents.NAME_HELP_BACK):
				{
					p_GUIButton.CurrentState = CM_GUIComponent.States.STATE_ON;
					break;
				}
				}
				
				p_GUIButton.UpdateValue();
				
				// Take action when button is pressed
				if(CM_GUIComponent.Values.VALUE_ACTIVE == p_GUIButton.CurrentValue)
				{
					// Help buttons change only local state; unlike pause buttons, their messages
					// are not sent to any handler.
					switch((MessageID)p_GUIButton.MessageId)
					{
					case(MessageID.MSGID_PAUSE_HIDEHELP):					
					{
						m_bShowHelp = false;
						// Help Back and Resume are both bound to GB_BACK; the press is marked
						// processed as soon as help is hidden.
						CM_InputManager.SetGamepadButtonProcessed(CM_InputManager.GPButtonName.GB_BACK);
						break;
					}
					case(MessageID.MSGID_PAUSE_SHOW_HELP_PREV):					
					{
						--m_iCurrentTutorialImage;
						break;
					}
					case(MessageID.MSGID_PAUSE_SHOW_HELP_NEXT):
					{
						++m_iCurrentTutorialImage;
						break;
					}
					}
				}
			}
		}	
	}
	#endregion
}
