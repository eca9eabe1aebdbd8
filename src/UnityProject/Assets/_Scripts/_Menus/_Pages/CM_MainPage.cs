/*
 * Drives the main menu page. The constructor builds the menu's buttons, finds the scene objects
 * and loads the rating popup assets once. On every GUI pass the page slides and fades the 3D menu
 * scene with the page, sets each button's state, and turns button activations into messages to the
 * menu manager, audio toggles, achievement overlays or a website link. A rating popup, gated by
 * the menu handler's ShowRatePrompt flag, is drawn after the page's GUI group closes, and while it
 * is up the page buttons ignore activation. The constructor must run before Init or PageOnGUI,
 * because both use the root node it finds.
 */
using UnityEngine;
using System.Collections.Generic;

public class CM_MainPage : CM_Page
{
	/// <summary>
	/// Button identifiers. Each button stores its value cast to int as its Name, and both switches
	/// in PageOnGUI compare against these casts, so values must stay distinct across the page and
	/// rate buttons.
	/// </summary>
	public enum MenuButtonsName
	{
		NAME_NONE				= -1,
		NAME_PLAY				= 0,
		NAME_ENABLEAUDIO		= 1,
		NAME_DISABLEAUDIO		= 2,
		NAME_CREDITS			= 3,
		NAME_GAMECENTER			= 4,
		NAME_ENABLE_FACEBOOK	= 5,
		NAME_DISABLE_FACEBOOK	= 6,
		NAME_WEBSITE			= 7,
		NAME_EXIT				= 8,
		NAME_RATE_RATENOW		= 9,
		NAME_RATE_LATER			= 10,
		NAME_RATE_NOTHANKS		= 11
	}
	
	private Vector2 m_vCatPos;
	private Vector2 m_vStripPos;
	private Vector2 m_vCirclePos;
	private Vector2 m_vCheesyMousePos;
	private Vector2 m_vMousePos;
	
	private Rect 	m_stripRect;
	
	// Objects to update
	private GameObject 			m_rMainMenuRootNode;
	private GameObject 			m_rMainMenuStrip;
	private GameObject 			m_rMainMenuCat;
	private GameObject 			m_rMainMenuCircle;
	private GameObject 			m_rMainMenuTitle;
	private GameObject 			m_rMainMenuMouse;
	
	// Screen dimming
	private CM_GUITexture		m_rDimBackgroundTexture;
	private Rect				m_rectFullscreen = new Rect( 0.0f, 0.0f, 0.0f, 0.0f );
	
	// Rate Texts
	private CM_GUITexture		m_rRatePopupTexture;
	private CM_GUITexture		m_rRateTextTexture;
	/// <summary>
	/// Screen positions of the rate popup and its text, filled by the layout system in the
	/// constructor.
	/// </summary>
	private Vector2				m_vRatePopupPos = Vector2.zero;
	private Vector2				m_vRateTextPos = Vector2.zero;
	
	/// <summary>
	/// The three rating popup buttons are kept apart from m_vPageButtons, so they are updated only
	/// while the popup is shown.
	/// </summary>
	private List<CM_GUIButton>	m_vRateButtons;

	/// <summary>
	/// Fills the page button list, picks which root node variant stays live, caches the scene
	/// objects and loads the rate popup assets. The two audio buttons share one component and
	/// trigger and differ only in texture, so they sit in the same spot and PageOnGUI turns on one
	/// of them at a time.
	/// </summary>
	public CM_MainPage ( CM_MessageHandler managerMessageHandler ) : base( MenuPages.MENUPAGE_MAIN, 0, managerMessageHandler )
	{
		m_vPageButtons.Add( new CM_GUIButton( (int)MenuButtonsName.NAME_PLAY, CM_GUIButton.Type.TYPE_ONRELEASE, 37, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_PLAY, CM_GUILayouts.GUITriggerNames.TRIGGER_MAINMENU_PLAY, CM_Utils.TextureId.TEXTUREID_MAIN_PLAY, CM_InputManager.GPButtonName.GB_NONE ) );
		m_vPageButtons.Add( new CM_GUIButton( (int)MenuButtonsName.NAME_ENABLEAUDIO, CM_GUIButton.Type.TYPE_ONRELEASE, 38, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_AUDIO, CM_GUILayouts.GUITriggerNames.TRIGGER_MAINMENU_AUDIO, CM_Utils.TextureId.TEXTUREID_MAIN_ENABLEAUDIO, CM_InputManager.GPButtonName.GB_NONE ) );
		m_vPageButtons.Add( new CM_GUIButton( (int)MenuButtonsName.NAME_DISABLEAUDIO, CM_GUIButton.Type.TYPE_ONRELEASE, 38, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_AUDIO, CM_GUILayouts.GUITriggerNames.TRIGGER_MAINMENU_AUDIO, CM_Utils.TextureId.TEXTUREID_MAIN_DISABLEAUDIO, CM_InputManager.GPButtonName.GB_NONE ) );
		m_vPageButtons.Add( new CM_GUIButton( (int)MenuButtonsName.NAME_CREDITS, CM_GUIButton.Type.TYPE_ONRELEASE, 39, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_CREDITS, CM_GUILayouts.GUITriggerNames.TRIGGER_MAINMENU_CREDITS, CM_Utils.TextureId.TEXTUREID_MAIN_CREDITS, CM_InputManager.GPButtonName.GB_NONE ) );

		m_vPageButtons.Add( new CM_GUIButton( (int)MenuButtonsName.NAME_WEBSITE, CM_GUIButton.Type.TYPE_ONPRESS, -1, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_WEBSITE, CM_GUILayouts.GUITriggerNames.TRIGGER_MAINMENU_GAMECENTER, CM_Utils.TextureId.TEXTUREID_MAIN_WEBSITE, CM_InputManager.GPButtonName.GB_NONE ) );
		// The exit button is added only in portrait orientation.
		if ( CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT )
		{
			m_vPageButtons.Add( new CM_GUIButton( (int)MenuButtonsName.NAME_EXIT, CM_GUIButton.Type.TYPE_ONRELEASE, 40, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_QUIT, CM_GUILayouts.GUITriggerNames.TRIGGER_QUIT, CM_Utils.TextureId.TEXTUREID_QUIT, CM_InputManager.GPButtonName.GB_NONE ) );
		}
		
		// The achievements button is added when the Game Center setting is on or a GameCircle
		// plugin instance exists. The click handler below calls whichever of the two is available.
		if ( CM_GameConfig.Instance().UseGameCenterPlugin || CM_GameCirclePlugin.Instance() != null )
		{
			m_vPageButtons.Add( new CM_GUIButton( (int)MenuButtonsName.NAME_GAMECENTER, CM_GUIButton.Type.TYPE_ONPRESS, -1, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_GAMECENTER, CM_GUILayouts.GUITriggerNames.TRIGGER_MAINMENU_GAMECENTER, CM_Utils.TextureId.TEXTUREID_MAIN_GAMECENTER, CM_InputManager.GPButtonName.GB_NONE ) );
		}
		
		// Large-aspect portrait screens use the tall root node and deactivate the normal one;
		// every other case does the reverse, so one variant stays active. Both objects must be
		// found, or the SetActive call on the null result throws.
		if ( CM_Utils.GetAspectRatioSize() == CM_Utils.AspectRatioSize.SIZE_LARGE && CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT )
		{
			m_rMainMenuRootNode = GameObject.Find( CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_OBJECT_MAINMENU_ROOTTALL ] );
			GameObject rMainMenuRootNodeNormal = GameObject.Find( CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_OBJECT_MAINMENU_ROOTNORMAL ] );
			rMainMenuRootNodeNormal.SetActive( false );
		}
		else
		{
			m_rMainMenuRootNode = GameObject.Find( CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_OBJECT_MAINMENU_ROOTNORMAL ] );
			GameObject rMainMenuRootNodeTall = GameObject.Find( CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_OBJECT_MAINMENU_ROOTTALL ] );
			rMainMenuRootNodeTall.SetActive( false );
		}
		
		m_rMainMenuStrip = GameObject.Find( CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_OBJECT_MAINMENU_STRIP ] );
		m_rMainMenuCat = GameObject.Find( CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_OBJECT_MAINMENU_CAT ] );
		m_rMainMenuCircle = GameObject.Find( CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_OBJECT_MAINMENU_CIRCLE ] );
		m_rMainMenuTitle = GameObject.Find( CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_OBJECT_MAINMENU_TITLE ] );
		m_rMainMenuMouse = GameObject.Find( CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_OBJECT_MAINMENU_MOUSE ] );

		// The root starts at x = 30, one screen width to the right in the scale PageOnGUI uses,
		// until Init or the first GUI pass moves it.
		Vector3 vRootPos = m_rMainMenuRootNode.transform.position;
		vRootPos.x = 30.0f;
		m_rMainMenuRootNode.transform.position = vRootPos;
		
		// Get GUI elements
		m_rDimBackgroundTexture = new CM_GUITexture( CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_DIMSCREEN] );
		m_rectFullscreen = new Rect( 0.0f, 0.0f, CM_Utils.ScreenWidth, CM_Utils.ScreenHeight );
		
		m_rRatePopupTexture = new CM_GUITexture( CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_MAIN_RATE_POPUP] );
		// The text texture name carries a language suffix, so each language needs its own text
		// texture while the popup frame is shared.
		m_rRateTextTexture = new CM_GUITexture( CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_MAIN_RATE_TEXT] + CM_Utils.GetLanguageSuffix() );
		m_vRatePopupPos = CM_GUILayouts.GetScaledComponentPosition( CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_RATEPOPUP );
		m_vRateTextPos = CM_GUILayouts.GetScaledComponentPosition( CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_RATETEXT );

		// The capacity of 3 matches the three rate buttons added below.
		m_vRateButtons = new List<CM_GUIButton>( 3 );
		
		m_vRateButtons.Add( new CM_GUIButton( (int)MenuButtonsName.NAME_RATE_RATENOW, CM_GUIButton.Type.TYPE_ONRELEASE, -1, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_RATENOW, CM_GUILayouts.GUITriggerNames.TRIGGER_SCORE_SHARE, CM_Utils.TextureId.TEXTUREID_MAIN_RATE_BUTTON, CM_InputManager.GPButtonName.GB_NONE ) );
		m_vRateButtons.Add( new CM_GUIButton( (int)MenuButtonsName.NAME_RATE_LATER, CM_GUIButton.Type.TYPE_ONRELEASE, -1, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_RATELATER, CM_GUILayouts.GUITriggerNames.TRIGGER_SCORE_SHARE, CM_Utils.TextureId.TEXTUREID_MAIN_RATE_BUTTON, CM_InputManager.GPButtonName.GB_NONE ) );
		m_vRateButtons.Add( new CM_GUIButton( (int)MenuButtonsName.NAME_RATE_NOTHANKS, CM_GUIButton.Type.TYPE_ONRELEASE, -1, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_NORATE, CM_GUILayouts.GUITriggerNames.TRIGGER_SCORE_SHARE, CM_Utils.TextureId.TEXTUREID_MAIN_RATE_BUTTON, CM_InputManager.GPButtonName.GB_NONE ) );
	}
	
	/// <summary>
	/// Resets the current world and level to 0, 0 and places the root node. An instant entry puts
	/// it at x = 0 so the scene appears in place; otherwise it goes to x = 30 and slides in as
	/// PageOnGUI follows the page offset.
	/// </summary>
	public override void Init( bool bInstantEnter )
	{
		base.Init( bInstantEnter );

		CM_AppDataManager.Instance().SetCurrentWorldAndLevel( 0, 0 );
		Vector3 vRootPos = m_rMainMenuRootNode.transform.position;
		vRootPos.x = bInstantEnter ? 0.0f : 30.0f;
		m_rMainMenuRootNode.transform.position = vRootPos;
	}
	
	// GUI
	public override void PageOnGUI( float iActualXPos, float fAlpha )
	{
		// Maps the page's pixel offset to world units, with one screen width equal to 30 units.
		// When iActualXPos is half the screen width, offset is 0.5 and the root lands at x = 15;
		// at 0 it rests at x = 0.
		float offset = (iActualXPos/CM_Utils.ScreenWidth);
		Vector3 normRootPos = m_rMainMenuRootNode.transform.position;
		normRootPos.x = (offset) * 30.0f;
		
		/* Apply rotations and positions to objects */
		m_rMainMenuRootNode.transform.position = normRootPos;
		
		// The same alpha fades the five scene objects and the GUI, so the 3D menu and its buttons
		// fade together.
		Color modifierColor = Color.white;
		modifierColor.a = fAlpha;
		m_rMainMenuStrip.renderer.material.color	= modifierColor;
		m_rMainMenuCat.renderer.material.color		= modifierColor;
		m_rMainMenuCircle.renderer.material.color	= modifierColor;
		m_rMainMenuTitle.renderer.material.color	= modifierColor;
		m_rMainMenuMouse.renderer.material.color	= modifierColor;
		
		GUI.color = new Color( 1.0f, 1.0f, 1.0f, fAlpha );
		// Grouping at iActualXPos makes every page button slide with the page. The group is closed
		// before the rate popup, so the popup stays fixed on screen.
		GUI.BeginGroup( new Rect( iActualXPos, 0.0f, CM_Utils.ScreenWidth, CM_Utils.ScreenHeight ) );
		
		for ( int i = 0; i < m_vPageButtons.Count; ++i )
		{
			CM_GUIButton button = m_vPageButtons[ i ];
			
			switch( button.Name )
			{
				case (int)MenuButtonsName.NAME_PLAY:
				case (int)MenuButtonsName.NAME_CREDITS:
				case (int)MenuButtonsName.NAME_GAMECENTER:
				case (int)MenuButtonsName.NAME_WEBSITE:
				case (int)MenuButtonsName.NAME_EXIT:
					{
						button.CurrentState = CM_GUIButton.States.STATE_ON;
						break;
					}
				// Audio pair: when NoRinger is set, enable is OFF and disable is DISABLED.
				// Otherwise exactly one of the two is ON, matching whether audio is enabled.
				case (int)MenuButtonsName.NAME_ENABLEAUDIO:
					{
						if ( CM_AudioManager.Instance.NoRinger == true )
						{
							button.CurrentState = CM_GUIButton.States.STATE_OFF;
						}
						else
						if ( CM_AudioManager.Instance.AudioEnabled == true )
						{
							button.CurrentState = CM_GUIButton.States.STATE_ON;
						}
						else
						{
							button.CurrentState = CM_GUIButton.States.STATE_OFF;
						}
						break;
					}
				case (int)MenuButtonsName.NAME_DISABLEAUDIO:
					{
						if ( CM_AudioManager.Instance.NoRinger == true )
						{
							button.CurrentState = CM_GUIButton.States.STATE_DISABLED;
						}
						else
						if ( CM_AudioManager.Instance.AudioEnabled == false )
						{
							button.CurrentState = CM_GUIButton.States.STATE_ON;
						}
						else
						{
							button.CurrentState = CM_GUIButton.States.STATE_OFF;
						}
						break;
					}
				// Facebook pair: with a plugin instance, the button matching the plugin's enabled
				// flag is ON and the other is DISABLED. With no instance, both are OFF.
				case (int)MenuButtonsName.NAME_ENABLE_FACEBOOK:
					{
						if ( CM_FacebookPlugin.Instance() != null )
						{
							button.CurrentState = CM_FacebookPlugin.Instance().enabled == true ? CM_GUIButton.States.STATE_ON : CM_GUIButton.States.STATE_DISABLED;
						}
						else
						{
							button.CurrentState = CM_GUIButton.States.STATE_OFF;
						}
						break;
					}
				case (int)MenuButtonsName.NAME_DISABLE_FACEBOOK:
					{
						if ( CM_FacebookPlugin.Instance() != null )
						{
							button.CurrentState = CM_FacebookPlugin.Instance().enabled == false ? CM_GUIButton.States.STATE_ON : CM_GUIButton.States.STATE_DISABLED;
						}
						else
						{
							button.CurrentState = CM_GUIButton.States.STATE_OFF;
						}
						break;
					}
			}
			
			// UpdateValue runs for every page button on each pass, even while the rate prompt is
			// up; only the reaction below is gated.
			button.UpdateValue();
	
			// Activations are ignored while the rate prompt is showing or the menu handler is
			// transitioning, so clicks behind the dimmed popup do nothing.
			if ( !m_rMainMenuhandler.ShowRatePrompt && button.CurrentValue == CM_GUIButton.Values.VALUE_ACTIVE && m_rMainMenuhandler.IsTransitioning == false )
			{
				switch( button.Name )
				{					
					case (int)MenuButtonsName.NAME_PLAY:
					{
						// Play, credits and quit only send a message to the manager's handler;
						// this page does not switch pages itself.
						m_myMessageHandler.SendMessage( m_managerMessageHandler, new CM_BaseMessage( MessageID.MSGID_MAINMENU_PLAY, m_myMessageHandler ) );												
						break;
					}
					case (int)MenuButtonsName.NAME_ENABLEAUDIO:
					case (int)MenuButtonsName.NAME_DISABLEAUDIO:
					{
						// Both audio buttons call the same toggle, and the next pass flips which
						// of the pair is ON.
						CM_AudioManager.Instance.ToggleAudio();
						break;
					}
					case (int)MenuButtonsName.NAME_CREDITS:
					{
						m_myMessageHandler.SendMessage( m_managerMessageHandler, new CM_BaseMessage( MessageID.MSGID_MAINMENU_CREDITS, m_myMessageHandler ) );					
						break;
					}					
					case (int)MenuButtonsName.NAME_EXIT:
					{
						m_myMessageHandler.SendMessage( m_managerMessageHandler, new CM_BaseMessage( MessageID.MSGID_MAINMENU_QUIT, m_myMessageHandler ) );					
						break;
					}					
					case (int)MenuButtonsName.NAME_GAMECENTER:
					{
						// The two checks are independent, so when both services are available both
						// overlays are requested.
						if ( CM_GameConfig.Instance().UseGameCenterPlugin == true )
						{
							Social.ShowAchievementsUI();
						}

						if ( CM_GameCirclePlugin.Instance() != null )
						{
							CM_GameCirclePlugin.Instance().ShowAchievementsOverlay();
						}
						break;
					}					
					case (int)MenuButtonsName.NAME_WEBSITE:
					{
						Application.OpenURL( CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_WEBSITE ] );
						break;
					}					
					case (int)MenuButtonsName.NAME_ENABLE_FACEBOOK:
					case (int)MenuButtonsName.NAME_DISABLE_FACEBOOK:
					{
						if ( CM_FacebookPlugin.Instance() != null )
						{
							CM_FacebookPlugin.Instance().ToggleFacebookUse();
						}
						break;
					}					
				}
			}
		}

		// Esc key also takes to quitting
		if ( Input.GetKeyDown( KeyCode.Escape ) && m_rMainMenuhandler.IsTransitioning == false )
		{
			// Escape sends quit even while the rate prompt is showing, since only the transition
			// flag is checked here.
			m_myMessageHandler.SendMessage( m_managerMessageHandler, new CM_BaseMessage( MessageID.MSGID_MAINMENU_QUIT, m_myMessageHandler ) );
		}

		GUI.EndGroup();

		// Drawn after EndGroup in unshifted screen coordinates. The order is dim layer, popup
		// frame, buttons, and the text last so it sits over the buttons.
		if ( m_rMainMenuhandler.ShowRatePrompt && m_rMainMenuhandler.IsTransitioning == false )
		{
			// The dim layer uses alpha 0.8 and is stretched across the full screen with the whole
			// texture as its UV rect. The color is reset to white right after, so the popup frame
			// draws opaque.
			GUI.color = new Color( 1.0f, 1.0f, 1.0f, 0.8f );
			m_rDimBackgroundTexture.UpdateAndDrawWithCustomCoords( m_rectFullscreen, new Rect( 0.0f, 0.0f, 1.0f, 1.0f ), false, true );
			GUI.color = Color.white;

			m_rRatePopupTexture.UpdateAndDraw( m_vRatePopupPos, false, true );

			foreach ( CM_GUIButton button in m_vRateButtons )
			{
				switch( button.Name )
				{					
					case (int)MenuButtonsName.NAME_RATE_RATENOW:
					case (int)MenuButtonsName.NAME_RATE_LATER:
					case (int)MenuButtonsName.NAME_RATE_NOTHANKS:
						{
							// All three rate buttons are set ON; the default branch matters only
							// if another button is added to the list.
							button.CurrentState = CM_GUIButton.States.STATE_ON;
							break;
						}
					default:
						{
							button.CurrentState = CM_GUIButton.States.STATE_OFF;
							break;
						}
				}

				button.UpdateValue();

				if ( button.CurrentValue == CM_GUIButton.Values.VALUE_ACTIVE )
				{
					switch( button.Name )
					{					
						case (int)MenuButtonsName.NAME_RATE_RATENOW:
							{
								// Each choice sends a named message to the UniRate instance and
								// clears ShowRatePrompt, so the popup stops drawing from the next
								// pass on.
								UniRate.Instance.SendMessage( "UniRateUserWantToRate" );
								m_rMainMenuhandler.ShowRatePrompt = false;
								break;
							}
						case (int)MenuButtonsName.NAME_RATE_LATER:
							{
								UniRate.Instance.SendMessage( "UniRateUserWantRemind" );
								m_rMainMenuhandler.ShowRatePrompt = false;
								break;
							}
						case (int)MenuButtonsName.NAME_RATE_NOTHANKS:
							{
								UniRate.Instance.SendMessage( "UniRateUserDeclinedPrompt" );
								m_rMainMenuhandler.ShowRatePrompt = false;
								break;
							}
						default:
							{
								break;
							}
					}

					if ( CM_FlurryPlugin.Instance() != null )
					{
						// The prompt count on file is pre-incremented inside this call, so it
						// rises only when a Flurry plugin instance exists. The button's Name is
						// cast back to the enum for the message.
						m_myMessageHandler.SendMessage( CM_FlurryPlugin.Instance().MessageHandler, new CM_RatingPromptFlurryMessage( m_myMessageHandler, (MenuButtonsName)button.Name, ++CM_AppDataManager.Instance().RatePromptCount_OnFile ) );
					}
				}
			}
			
			m_rRateTextTexture.UpdateAndDraw( m_vRateTextPos, false, true );
		}

		// Restores white, so later GUI drawing is not left at the page's fade alpha.
		GUI.color = Color.white;
	}
}
