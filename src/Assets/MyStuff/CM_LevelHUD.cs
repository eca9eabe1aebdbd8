using UnityEngine;
using System.Collections.Generic;


/**
 * Level's HUD, manages HUD components.
 */
public class CM_LevelHUD : MonoBehaviour 
{
    /**
     * Smell marker position on the screen.
     */
    public Vector3 ActualSmellMarkerPosition 
    {
        get 
        {
            return m_smellBar.ActualSmellMarkerPosition;
        } 
    }
    
    /**
     * Total smell marker position (purple area).
     */
    public Vector3 SelectedSmellMarkerPosition 
    {
        get 
        {
            return m_smellBar.SelectedSmellMarkerPosition;
        } 
    }
    
    /**
     * Total smell marker position (brown area).
     */
    public Vector3 TotalSmellMarkerPosition 
    {
        get 
        {
            return m_smellBar.TotalSmellMarkerPosition;
        } 
    }
    
    /**
     * Verify if SmellBar is in sliding state.
     */
    public bool SmellBarIsSliding
    {
        get
        {
            return m_smellBar.IsSliding;
        }
    }
    
    /**
     * Fast forward button is pressed.
     * @see FastForwardPressed
     */
    public bool FastForwardPressed
    {
        get
        {
            return m_bFastForwardPressed;
        }
    }
    
    /**
     * SmellShift button is pressed, non-keyboard time-tracking trigger.
     * @see SmellShiftPressed
     */
    public bool SmellShiftPressed
    {
        get
        {
            // Test if platform is not keyboard type
            if( CM_GameConfig.Instance().PlatformFamily != CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD )
            {
                // On mouse/keyboard platforms false is returned whatever the flag holds.
                return m_bSmellShiftPressed;
            }
            return false;
        }
    }
    
    /**
     * State of components on the HUD.
     *
     * @enum NameComponents NAME_PLAY Play button.
     * @enum NameComponents NAME_STOP Stop button.
     * @enum NameComponents NAME_TIMER Timer.
     * @enum NameComponents NAME_CAMERA Camera button.
     * @enum NameComponents NAME_FASTFORWARD Fast forward button.
     * @enum NameComponents NAME_INGAMEMENU In game menu button.
     * @enum NameComponents NAME_SMELLBAR Smell bar.
     * @enum NameComponents NAME_CURRENTLEVELLABEL Idle state, current level's number label.
     * @enum NameComponents NAME_SNAPSHOT Screenshot button, PC only.
     * @enum NameComponents NAME_SMELLSHIFT Alternative time-tracking trigger, non-keyboard.
     * @enum NameComponents NAME_COUNT Maximum number of components.
     * 
     */
	public enum NameComponents
	{
		/// <summary>
		/// These values double as component Name ints, and Name is cast back to NameComponents in
		/// OnGUI. They must stay contiguous from 0, with NAME_COUNT last, because NAME_COUNT sizes
		/// the component list.
		/// </summary>
		NAME_PLAY = 0,
        NAME_STOP,
        NAME_TIMER,
        NAME_CAMERA,
        NAME_FASTFORWARD, 
        NAME_INGAMEMENU,
        NAME_SMELLBAR,
        NAME_CURRENTLEVELLABEL,
        NAME_SNAPSHOT,
        NAME_SMELLSHIFT,
		NAME_COUNT // Always leave last !
	};

    /**
     * Time during which the current level label stays visible.
     */
    private readonly float m_currentLevelActiveTime = 3.0f; // 3 s

    /**
     * Fade out duration of the current level label.
     */
    private readonly float m_currentLevelFadeOutTime = 1.0f; // 1 s
    
    /**
     * Looper connection, main level logic.
     */
    private CM_Level m_rGameLevel = null;
    
    /**
     * Level HUD Message handler.
     */
    private CM_MessageHandler m_rMessageHandler = null;
    
    /**
     * Time to display into the timer's clock.
     */
    private string m_strCurrentTime = "00.00";

    /**
     * Best time to display into the timer's clock.
     */
    private string m_strBestTime = "00.00";
    
    /**
     * Font of Current timeon the timer.
     */
    private GUIStyle m_currentTimeFont = null;
    /// <summary>
    /// This is the same font as the current time but dark blue. It is drawn under the white text as
    /// a shadow.
    /// </summary>
    private GUIStyle m_currentTimeFontShadow = null;

    /**
     * Font of Best time on the timer.
     */
    private GUIStyle m_bestTimeFont = null;
    
    /**
     * Bottom HUD Background texture.
     * 
     */
    private CM_GUITexture m_rBottomHUDbackgroundTexture = null;
    
    /**
     * Idle components background texture.
     */
    private CM_GUITexture m_rIdleComponentsbackgroundTexture = null;

    /**
     * Play components background texture.
     */
    private CM_GUITexture m_rOptionsBackgroundTexture = null;

    /**
     * HUD chronometer texture.
     */
    private CM_GUITexture m_rTimerBackgroundTexture = null;
    
    /**
     * Position of the Idle components background texture
     */
    private Vector2 m_vIdleComponentsBackgroundPos = Vector2.zero;
    
    /**
     * Position of the HUD chronometer texture
     */
    private Vector2 m_vTimerBackgroundPos = Vector2.zero;

    /**
     * Area containing the current' level time.
     */
    private Rect m_timerCurrentTimeRect = new Rect(0, 0, 0, 0);

    /**
     * Area containing the current' level time in shadow.
     */
    private Rect m_timerCurrentTimeShadowRect = new Rect(0, 0, 0, 0);
    
    /**
     * Area containing the best' level time.
     */
    private Rect m_timerBestTimeRect = new Rect(0, 0, 0, 0);
    
    /**
     * Play components background position.
     */
    private Vector2 m_vOptionsPos = Vector2.zero;

    /**
     * Pause button.
     */
    private CM_GUIButton m_pauseButton = null;
    
    /**
     * Smell bar handler.
     */
    private CM_GUISmellBar m_smellBar = null;
    
    /**
     * Snapshot button, PC only.
     */
    private CM_GUIButton m_snapshotButton = null;
    
    /**
     * Feedback banner, need by Snapshot button.
     */
    private CM_GUITexture m_rBannerTexture = null;
    
    /**
     * Snapshot flash texture, need by Snapshot button.
     */
    private CM_GUITexture m_rFlashTexture = null;
    
    /**
     * Bottom HUD Background texture position and size.
     */
    private Rect m_bottomHUDBGOutputRect = new Rect(0, 0, 0, 0);
  
	/**
	 * HUD's components (buttons, timer etc.).
	 */
    private List<CM_GUIComponent> m_vHUDComponents = null;
    
    /**
     * Fast forward pressed.
     * @see FastForwardPressed
     */
    private bool m_bFastForwardPressed = false;
    
    /**
     * SmellShift button pressed, non-keyboard time-tracking trigger.
     * @see SmellShiftPressed
     */
    private bool m_bSmellShiftPressed = false;

    public void OnEnable()
    {
    }
    public void OnDestroy()
    {
        // This detaches the handler created in Awake from the dispatcher.
        m_rMessageHandler.RemoveFromDispatcher();
    }
    
    public void Awake()
    {
        // The level node must already exist when this runs. GameObject.Find returns null when no
        // object matches, and the GetComponent call would then throw.
        m_rGameLevel = GameObject.Find( CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_NODE ]).GetComponent< CM_Level >();
        m_rMessageHandler = new CM_MessageHandler();
        
        //Create fonts for timer
        // Current time font
        m_currentTimeFont = CM_FontManager.Instance().GetFont( CM_FontManager.Fonts.FONT_HUD_CURRENTTIME, CM_FontManager.FontColor.FONTCOLOR_WHITE, TextAnchor.MiddleCenter );
  
        //Shadow Current time font
        m_currentTimeFontShadow = CM_FontManager.Instance().GetFont( CM_FontManager.Fonts.FONT_HUD_CURRENTTIME, CM_FontManager.FontColor.FONTCOLOR_DARKBLUE, TextAnchor.MiddleCenter );        

        // Best time font
        m_bestTimeFont = CM_FontManager.Instance().GetFont( CM_FontManager.Fonts.FONT_HUD_BESTTIME, CM_FontManager.FontColor.FONTCOLOR_DARKBLUE, TextAnchor.MiddleCenter);        
        
        //Create HUD's components
        m_vHUDComponents = new List< CM_GUIComponent >( (int) NameComponents.NAME_COUNT );
        
        //Create pause button (always appear independently of HUD visibility)
        m_pauseButton = new CM_GUIButton( 
                                          (int) NameComponents.NAME_INGAMEMENU, 
                                          CM_GUIButton.Type.TYPE_ONRELEASE, 
                                          (int) MessageID.MSGID_HUD_INGAMEMENU, 
                                          CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, 
                                          CM_GUILayouts.GUIComponentNames.NAME_HUD_PAUSE, 
                                          CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_INGAMEMENU, 
                                          CM_Utils.TextureId.TEXTUREID_HUD_MENU, 
                                          CM_InputManager.GPButtonName.GB_PAUSE 
                                        );
        
        // The snapshot button, banner and flash exist only on mouse/keyboard platforms. Every use
        // in OnGUI repeats this platform test, because otherwise the fields stay null.
        if( CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD )
        {
            //Create snapshot button (always appear independently of HUD visibility), PC only
            m_snapshotButton = new CM_GUIButton(
                                                  (int) NameComponents.NAME_SNAPSHOT,
                                                  CM_GUIButton.Type.TYPE_ONRELEASE,
                                                  (int) MessageID.MSGID_HUD_SNAPSHOT,
                                                  CM_Utils.SFXId.SFX_HUD_SCREENSHOT,
                                                  CM_GUILayouts.GUIComponentNames.NAME_HUD_SNAPSHOT,
                                                  CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_INGAMEMENU,
                                                  CM_Utils.TextureId.TEXTUREID_HUD_SNAPSHOT,
                                                  CM_InputManager.GPButtonName.GB_NONE
                                               ); 
            
             // Banner feedback texture for snapshot
            m_rBannerTexture = new CM_GUITexture( CM_Utils.m_sdictTextureNames[ CM_Utils.TextureId.TEXTUREID_HUD_BANNER ] );
            
             // Flash feedback texture for snapshot
            m_rFlashTexture = new CM_GUITexture( CM_Utils.m_sdictTextureNames[ CM_Utils.TextureId.TEXTUREID_HUD_FLASH ] );
        }
        
        // 'Current Level' label
        m_vHUDComponents.Add( new CM_GUICurrentLevelLabel( (int)NameComponents.NAME_CURRENTLEVELLABEL ) );
        
        //
        // Create background for Play, Camera and FastForward button. Image of background is split in two parts:
        // bottom with vertical background (y+) followed by horizontal background (x-).
        //
        // Initialize size of background
        Vector2 vBackgroundPos = CM_GUILayouts.GetScaledComponentPosition( CM_GUILayouts.GUIComponentNames.NAME_HUD_BOTTOMAREA );
        
        //Landscape
        if( CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_LANDSCAPE )
        {
            // In landscape the width scales with the screen's ratio to the reference width, and
            // the height is fixed. For example, a ref size x of 200, a reference width of 1024 and
            // a screen of 2048 give 400 px.
            m_bottomHUDBGOutputRect = new Rect( vBackgroundPos.x, vBackgroundPos.y, CM_GUILayouts.BottomHUDRefSize.x * ( CM_Utils.ScreenWidth / CM_Utils.RefScreenSize.x  ), CM_Utils.LandscapeHeight );
        }
        else // Portrait
        {
            // In portrait the rect spans the full screen width, and only the height scales. For
            // example, a ref size y of 100 with the screen at twice the reference height gives 200
            // px.
            m_bottomHUDBGOutputRect = new Rect( vBackgroundPos.x, vBackgroundPos.y, CM_Utils.ScreenWidth, CM_GUILayouts.BottomHUDRefSize.y * ( CM_Utils.ScreenHeight / CM_Utils.RefScreenSize.y  ) );
        }
         
        // Load the Bottom HUD Background Texture
        m_rBottomHUDbackgroundTexture = new CM_GUITexture( CM_Utils.m_sdictTextureNames[ CM_Utils.TextureId.TEXTUREID_HUD_BACKGROUND ] );   
        
        // Load the Idle components Background Texture
        m_rIdleComponentsbackgroundTexture = new CM_GUITexture( CM_Utils.m_sdictTextureNames[ CM_Utils.TextureId.TEXTUREID_HUD_IDLECOMPONENTS_BACKGROUND ] );   
         // Get the NAME_HUD_IDLECOMPONENTS_BACKGROUND position
        m_vIdleComponentsBackgroundPos = CM_GUILayouts.GetScaledComponentPosition( CM_GUILayouts.GUIComponentNames.NAME_HUD_IDLECOMPONENTS_BACKGROUND );

        // Play button
        m_vHUDComponents.Add( new CM_GUIButton(
                                                          (int) NameComponents.NAME_PLAY,
                                                          CM_GUIButton.Type.TYPE_ONRELEASE,
                                                          (int) MessageID.MSGID_HUD_PLAY,
                                                          CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
                                                          CM_GUILayouts.GUIComponentNames.NAME_HUD_PLAY,
                                                          CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_PLAY,
                                                          CM_Utils.TextureId.TEXTUREID_HUD_PLAY,
                                                          CM_InputManager.GPButtonName.GB_PLAYSTOP
                                               ) );
       
       
       // Set SmellBar properties
       CM_GUILayouts.GUIComponentNames eSmellBarName = CM_GUILayouts.GUIComponentNames.NAME_NONE;
       
       // PC platform
       if( CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD )
       {
           eSmellBarName = CM_GUILayouts.GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_SPEN;
       }
       else // Tablet and Phone 
       {
           // Touch platforms use their own smell bar layout.
           eSmellBarName = CM_GUILayouts.GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_TOUCH;
       }
        // The bar needs the level's PathManager, which is why m_rGameLevel is resolved at the top
        // of Awake.
        m_smellBar = new CM_GUISmellBar( 
                                            (int) NameComponents.NAME_SMELLBAR, 
                                            eSmellBarName,
                                            m_rGameLevel.PathManager
                                       );
        
       // The add order sets the order of Init, update and drawing in OnGUI. Components added later
       // are drawn over earlier ones.
       m_vHUDComponents.Add( m_smellBar );
        
        // Load the Bottom HUD timer Texture
        m_rTimerBackgroundTexture = new CM_GUITexture( CM_Utils.m_sdictTextureNames[ CM_Utils.TextureId.TEXTUREID_HUD_TIMER_BACKGROUND ] );
        // Get the NAME_HUD_TIMER_BACKGROUND position
        m_vTimerBackgroundPos = CM_GUILayouts.GetScaledComponentPosition( CM_GUILayouts.GUIComponentNames.NAME_HUD_TIMER_BACKGROUND );
        // Timer rect
        m_timerCurrentTimeRect = CM_GUILayouts.GetGUILabelRect( CM_GUILayouts.GUILabelNames.LABEL_HUD_TIMER_CURRENTTIME );
        m_timerCurrentTimeShadowRect = CM_GUILayouts.GetGUILabelRect( CM_GUILayouts.GUILabelNames.LABEL_HUD_TIMER_CURRENTTIME_SHADOW );
        m_timerBestTimeRect = CM_GUILayouts.GetGUILabelRect( CM_GUILayouts.GUILabelNames.LABEL_HUD_TIMER_BESTTIME );
        // Times
        m_strCurrentTime = string.Format("{0:00.00}", m_rGameLevel.PlayTime);
        // The best time is formatted only here and never refreshed in OnGUI, so it shows the value
        // read when the HUD woke.
        m_strBestTime = string.Format("{0:00.00}", CM_AppDataManager.Instance().GetCurrentLevelTimeToBeat() );
        
        // Stop button
        m_vHUDComponents.Add( new CM_GUIButton(
                                             (int) NameComponents.NAME_STOP,
                                             CM_GUIButton.Type.TYPE_ONRELEASE,
                                             (int) MessageID.MSGID_HUD_STOP,
                                             CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
                                             CM_GUILayouts.GUIComponentNames.NAME_HUD_STOP,
                                             CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_STOP,
                                             CM_Utils.TextureId.TEXTUREID_HUD_STOP,
                                             CM_InputManager.GPButtonName.GB_PLAYSTOP
                                           ) );
        
        // Get the NAME_HUD_OPTIONSBACKGROUND position
        m_vOptionsPos = CM_GUILayouts.GetScaledComponentPosition( CM_GUILayouts.GUIComponentNames.NAME_HUD_OPTIONSBACKGROUND );
        // Load the Play Background Texture
        m_rOptionsBackgroundTexture = new CM_GUITexture( CM_Utils.m_sdictTextureNames[ CM_Utils.TextureId.TEXTUREID_HUD_OPTIONS_BACKGROUND ] ); 
        
        // Camera button
        m_vHUDComponents.Add( new CM_GUIButton(
                                             (int) NameComponents.NAME_CAMERA,
                                             CM_GUIButton.Type.TYPE_ONRELEASE,
                                             (int) MessageID.MSGID_HUD_CAMERA,
                                             CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
                                             CM_GUILayouts.GUIComponentNames.NAME_HUD_CAMERA,
                                             CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_CAMERA,
                                             CM_Utils.TextureId.TEXTUREID_HUD_CAMERA,
                                             CM_InputManager.GPButtonName.GB_CAMERA
                                           ) );
        
        // Fast forward button
        m_vHUDComponents.Add( new CM_GUIButton(
                                             (int) NameComponents.NAME_FASTFORWARD,
                                             CM_GUIButton.Type.TYPE_ONPRESSANDHOLD,
                                             (int) MessageID.MSGID_HUD_FASTFORWARD,
                                             CM_Utils.SFXId.SFX_NONE,
                                             CM_GUILayouts.GUIComponentNames.NAME_HUD_FASTFORWARD,
                                             CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_FASTFORWARD,
                                             CM_Utils.TextureId.TEXTUREID_HUD_FASTFORWARD,
                                             CM_InputManager.GPButtonName.GB_FASTFORWARD
                                           ) );

        // SmellShift button, non-keyboard platforms
        if( CM_GameConfig.Instance().PlatformFamily != CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD )
        { 
            // This is added only for non-keyboard platforms. m_bSmellShiftPressed is written only
            // while this component is in the list.
            m_vHUDComponents.Add( new CM_GUISmellShift( 
                                                        (int) NameComponents.NAME_SMELLSHIFT, 
                                                        (int) MessageID.MSGID_HUD_SMELLSHIFT,
                                                        CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, 
                                                        m_rGameLevel.PathManager 
                                                      ) );
        }
    }

	/**
 	* Initialize the components (buttons, timer etc.).
 	*/
    public void Init()
    {
        // The pause button sits outside the list, so it needs its own Init.
        m_pauseButton.Init();

        foreach( CM_GUIComponent component in m_vHUDComponents )
        {
            component.Init();
        }
    }
    
    /*! \brief Update and draw the HUD components.
     * 
     * Each frame, it updates the state of the HUD's components and draws them
     * unless the level is won.
     */
    public void OnGUI()
    {
        // This is set on every OnGUI call so the HUD layers against other GUI scripts by GUI_HUD.
        GUI.depth = (int)CM_Utils.GUIDepth.GUI_HUD;

        // The pause button is kept out of m_vHUDComponents, so it is updated before the end-level
        // check. Unlike the listed components, it sends with no Pause test; GetComponentState
        // alone decides whether it can become active.
        m_pauseButton.CurrentState = GetComponentState( NameComponents.NAME_INGAMEMENU );
        m_pauseButton.UpdateValue();
        
        if( m_pauseButton.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE )
        {
            m_rMessageHandler.SendMessage( m_rGameLevel.MessageHandler, 
                                           new CM_BaseMessage( ( MessageID ) m_pauseButton.MessageId, 
                                                               m_rMessageHandler
                                                             ) 
                                         );
        }
        
        // The same platform test as in Awake is needed here, because m_snapshotButton is null
        // elsewhere.
        if( CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD )
        {
            m_snapshotButton.CurrentState = GetComponentState( NameComponents.NAME_SNAPSHOT );
            m_snapshotButton.UpdateValue();
            
            if( m_snapshotButton.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE )
            {
                m_rMessageHandler.SendMessage( m_rGameLevel.MessageHandler, 
                                               new CM_BaseMessage( ( MessageID ) m_snapshotButton.MessageId, 
                                                                   m_rMessageHandler
                                                                 ) 
                                             );
            }
        }
        
        // If it's not the end of the game, draw the HUD
        bool bDrawHUD = true;
        
        // Only the HUD drawing and the listed components are skipped during the end-level cut. The
        // pause and snapshot buttons above and the tutorial's OnGUI below still run.
        if( m_rGameLevel.CurrentState == (int) CM_Level.States.STATE_ENDLEVELCUT )
        {
            bDrawHUD = false;
        }
        
        if( bDrawHUD )
        {
            // The full 0..1 UV rect draws the whole texture, stretched to the scaled bottom rect.
            m_rBottomHUDbackgroundTexture.UpdateAndDrawWithCustomCoords( m_bottomHUDBGOutputRect, new Rect( 0.0f, 0.0f, 1.0f, 1.0f ), false );
           
            if( m_rGameLevel.CurrentState == (int) CM_Level.States.STATE_IDLE )
            {
                m_rIdleComponentsbackgroundTexture.UpdateAndDraw( m_vIdleComponentsBackgroundPos, false );
            }
       
            if( m_rGameLevel.CurrentState == (int) CM_Level.States.STATE_PLAY )
            {    
                m_rTimerBackgroundTexture.UpdateAndDraw( m_vTimerBackgroundPos, false, false );
                
                // Get playing  time
                if( m_rGameLevel.PlayTime <= 99.99f )
                {
                    m_strCurrentTime = string.Format( "{0:00.00}", m_rGameLevel.PlayTime );
                }
                else
                {
                    // Beyond 99.99 s the "00.00" format would print three integer digits (123.4
                    // gives "123.40"), which is why a fixed placeholder is shown instead. The cap
                    // is checked every frame.
                    m_strCurrentTime = "- - . - -";
                }
                
                // The shadow is drawn first, so the white time draws over it.
                GUI.Label( m_timerCurrentTimeShadowRect, m_strCurrentTime, m_currentTimeFontShadow );
                GUI.Label( m_timerCurrentTimeRect, m_strCurrentTime, m_currentTimeFont );
                GUI.Label( m_timerBestTimeRect, m_strBestTime, m_bestTimeFont );
                
                m_rOptionsBackgroundTexture.UpdateAndDraw( m_vOptionsPos, false );
            }
            
            // Components
            foreach( CM_GUIComponent guiComponent in m_vHUDComponents )
            {
                // Retrieve state of component
                CM_GUIComponent.States eCurrentState = GetComponentState( (NameComponents) guiComponent.Name );
                
                // The state is assigned before the label interpolator is armed and before
                // UpdateValue, so both see this frame's state. The label interpolator is armed
                // only once, after the level leaves STATE_NONE while unpaused. With Time.time at
                // 10 it runs from 0.8 to 0.0 between 13 and 14, giving 3 s shown and then a 1 s
                // fade.
                guiComponent.CurrentState = eCurrentState;
                
                // Process current level label
                if( guiComponent.Name == (int) NameComponents.NAME_CURRENTLEVELLABEL && 
                    m_rGameLevel.CurrentState != (int) CM_Level.States.STATE_NONE && 
                    !m_rGameLevel.Pause && 
                    !((CM_GUICurrentLevelLabel) guiComponent).IsInterpolatorAlreadySet )
                {
                    ((CM_GUICurrentLevelLabel) guiComponent).SetInterpolatorValues( 0.8f, 0.0f, 
                                                                                    Time.time + m_currentLevelActiveTime,
                                                                                    Time.time + m_currentLevelActiveTime + m_currentLevelFadeOutTime );
                }
                
                guiComponent.UpdateValue();
                
                // FastForward component, update member and don't transmit message
                if( guiComponent.Name == (int) NameComponents.NAME_FASTFORWARD )
                {
                    // The flag mirrors the button's active value every frame. For this
                    // press-and-hold button it therefore drops to false as soon as the button is
                    // released or switched off.
                    m_bFastForwardPressed = ( guiComponent.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE );
                }
                
                // SmellShift, update member and don't transmit message
                if( guiComponent.Name == (int) NameComponents.NAME_SMELLSHIFT )
                {
                    // This is only reached on non-keyboard platforms, the only ones where this
                    // component is added. On keyboard platforms the flag stays false.
                    m_bSmellShiftPressed = ( guiComponent.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE );
                }
                
                // Send message
                if( !m_rGameLevel.Pause && guiComponent.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE && guiComponent.MessageId != -1 )
                {
                    // Messages go out only when the level is unpaused, the value is active and
                    // MessageId is not -1. The level handler always gets one, and the tutorial
                    // director gets a copy as well.
                    m_rMessageHandler.SendMessage( m_rGameLevel.MessageHandler, 
                                                   new CM_BaseMessage( ( MessageID ) guiComponent.MessageId, 
                                                                       m_rMessageHandler
                                                                     ) 
                                                 );
                    
                    // The tutorial director may have no handler, and then it receives nothing.
                    if( m_rGameLevel.TutorialDirector.MessageHandler != null )
                    {
                        m_rMessageHandler.SendMessage( m_rGameLevel.TutorialDirector.MessageHandler, 
                                                       new CM_BaseMessage( ( MessageID ) guiComponent.MessageId, 
                                                                           m_rMessageHandler
                                                                          ) 
                                                     );
                    }
                }
            }
           
            // Draw feedback banner
            if( m_rGameLevel.ShouldWaitScreenshot && CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD )
            {
                // The banner reuses the bottom HUD rect, so it covers exactly that area.
                m_rBannerTexture.UpdateAndDrawWithCustomCoords( m_bottomHUDBGOutputRect, new Rect( 0.0f, 0.0f, 1.0f, 1.0f ), false );
            }
            
            // Flash feedback
            Rect rFlashOutput = new Rect( -0.25f * CM_Utils.ScreenWidth, // x
                                          -0.25f * CM_Utils.ScreenHeight, // y
                                          1.75f * CM_Utils.ScreenWidth, // w
                                          1.75f * CM_Utils.ScreenHeight // h
                                        );
            
            // Draw flash texture
            if( m_rGameLevel.ShouldShowFlashFeedback && CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD )
            {
                // FlashFeedbackColor is used as a grey level with alpha 1. The flash rect spans
                // 1.75 times the screen from a -25% origin; at 1000 px wide it runs from -250 to
                // 1500.
                GUI.color = new Color( m_rGameLevel.FlashFeedbackColor, m_rGameLevel.FlashFeedbackColor, m_rGameLevel.FlashFeedbackColor );
                m_rFlashTexture.UpdateAndDrawWithCustomCoords( rFlashOutput, new Rect( 0.0f, 0.0f, 1.0f, 1.0f ), false );
                // The colour is reset so the tutorial's OnGUI and later calls are not tinted.
                GUI.color = Color.white;
            }
            
        }
            
        // Tutorial system
        m_rGameLevel.TutorialDirector.OnGUI();
    }


    /*! \brief Get state of component.
     *
     * This method interprets the global HUD state depending on the level
     * state in FSM.
     */
    private CM_GUIComponent.States GetComponentState( NameComponents eComponentName )
    {
        // Components without a case, such as NAME_TIMER, get STATE_NONE.
        CM_GUIComponent.States eState = CM_GUIComponent.States.STATE_NONE;
        
        // Get the state dictated by Tuto
        CM_GUIComponent.States eTutoState = m_rGameLevel.TutorialDirector.GetGUIComponentState( eComponentName );
        
        // Precedence is strict. While the level waits for a screenshot, every component is OFF,
        // even against the tutorial. Otherwise any tutorial state other than STATE_NONE overrides
        // the game state.
        if( m_rGameLevel.ShouldWaitScreenshot )
        {
            eState = CM_GUIComponent.States.STATE_OFF;
        }
        else if( eTutoState != CM_GUIComponent.States.STATE_NONE )
        {
            eState = eTutoState;
        }
        else
        {   
            // Game state determines state of components
            switch( eComponentName )
            {
                // Pause and Snapshot button
                case NameComponents.NAME_INGAMEMENU:
                case NameComponents.NAME_SNAPSHOT:
                    // The pause and snapshot buttons are shown whenever the level has a state and
                    // is not paused.
                    if( m_rGameLevel.CurrentState != (int) CM_Level.States.STATE_NONE && !m_rGameLevel.Pause )
                    {
                        eState = CM_GUIComponent.States.STATE_ON;
                    }
                    else
                    {
                        eState = CM_GUIComponent.States.STATE_OFF;
                    }
                    break;
                    
                // Current level label
                case NameComponents.NAME_CURRENTLEVELLABEL:
                    if( m_rGameLevel.CurrentState != (int) CM_Level.States.STATE_NONE && !m_rGameLevel.Pause )
                    {
                        eState = CM_GUIComponent.States.STATE_ON;
                    }
                    else
                    {
                        eState = CM_GUIComponent.States.STATE_OFF;
                    }
                    break;

                // Play button
                case NameComponents.NAME_PLAY:
                    if( m_rGameLevel.CurrentState == (int) CM_Level.States.STATE_IDLE  )
                    {
                        eState = CM_GUIComponent.States.STATE_ON;
                    }
                    else
                    {
                        eState = CM_GUIComponent.States.STATE_OFF;
                    }
                    break;

                // SmellShift button
                case NameComponents.NAME_SMELLSHIFT:
                    // SmellShift appears only in idle. It stays DISABLED there until CanTrace is
                    // true.
                    if( m_rGameLevel.CurrentState == (int) CM_Level.States.STATE_IDLE )
                    {
                        // Available during idle if first touch has been detected
                        if( m_rGameLevel.CanTrace )
                        {
                            eState = CM_GUIComponent.States.STATE_ON;
                        }
                        else // Else, cancel
                        {
                            eState = CM_GUIComponent.States.STATE_DISABLED;
                        }
                    }
                    else
                    {
                        eState = CM_GUIComponent.States.STATE_OFF;
                    }
                    break;

                // SmellBar
                case NameComponents.NAME_SMELLBAR:
                    if( m_rGameLevel.CurrentState == (int) CM_Level.States.STATE_IDLE  )
                    {
                        eState = CM_GUIComponent.States.STATE_ON;
                    }
                    else
                    {
                        eState = CM_GUIComponent.States.STATE_OFF;
                    }
                    break;

                // Stop button
                case NameComponents.NAME_STOP:
                    // Stop is available only while playing.
                    if( m_rGameLevel.CurrentState == (int) CM_Level.States.STATE_PLAY )
                    {
                        eState = CM_GUIComponent.States.STATE_ON;
                    }
                    else
                    {
                        eState = CM_GUIComponent.States.STATE_OFF;
                    }
                    break;
                    
                // Camera and FastForward buttons        
                case NameComponents.NAME_CAMERA:
                case NameComponents.NAME_FASTFORWARD:
                    if( m_rGameLevel.CurrentState == (int) CM_Level.States.STATE_PLAY )
                    {
                        eState = CM_GUIComponent.States.STATE_ON;
                    }
                    else
                    {
                        eState = CM_GUIComponent.States.STATE_OFF;
                    }
                    break;

                default:
                    break;
            }
        }
        
        return eState;
    }
}
