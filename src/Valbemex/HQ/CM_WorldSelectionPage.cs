/*
 * Builds the world selection menu page: one button per world, of which only the world at the
 * current index is drawn and polled, plus back, previous and next page buttons. The page
 * constructor creates every CM_WorldButton, texture, font style and label rect once. Init then
 * sets the starting index from the saved current world, and PageOnGUI runs each GUI pass to draw,
 * read presses and step that index. Each world button decides at construction whether it is
 * unlocked, and shows either its 1-based number or the stars it needs. Choosing a world or leaving
 * the page sends a message through the page's handler to the manager handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Classe del singolo bottone che rappresenta il mondo sulla pagina di selezione
public class CM_WorldButton
{
	/// <summary>
	/// Wrapped GUI button whose CurrentValue reports presses; the constructor sets its state once
	/// to on or off from the lock status.
	/// </summary>
	private CM_GUIButton m_button		= null;
	/// <summary>
	/// Fixed at construction: true when the debug unlock flag is set or the saved data reports the
	/// world unlocked for the stars earned at that moment. Nothing in this class recomputes it, so
	/// stars earned later only count once a new button is built.
	/// </summary>
	private bool 		 m_isUnlocked	= false;
	/// <summary>
	/// Stars needed to unlock this world, read once from the saved data and shown only while the
	/// world is locked.
	/// </summary>
	private int 		 m_iStarsToUnlock;
	
    /// <summary>
    /// Each label has a white text style and a black style for its drop shadow, both taken from the
    /// font manager.
    /// </summary>
    private GUIStyle     m_worldButtonFont                              = null;    
    private GUIStyle     m_worldButtonFontShadow                        = null;    
    /// <summary>
    /// Locked styles use an orientation-dependent font and anchor to the right, unlike the centred
    /// unlocked ones.
    /// </summary>
    private GUIStyle     m_worldLockedButtonFont                        = null;
    private GUIStyle     m_worldLockedButtonFontShadow                  = null;

	/// <summary>
	/// Zero-based world index; Int32.MinValue is only the value before the constructor assigns it.
	/// </summary>
	private int     m_iWorldNumber                          = Int32.MinValue;
    private Vector2 m_vButtonPos                            = Vector2.zero;
    /// <summary>
    /// Text and shadow labels each get their own rect from the layout tables, for both the locked
    /// and the unlocked look.
    /// </summary>
    private Rect    m_rectFontLabel                         = new Rect(0, 0, 0, 0);
    private Rect    m_rectFontShadowLabel                   = new Rect(0, 0, 0, 0);
    private Rect    m_rectLockedFontLabel                   = new Rect(0, 0, 0, 0);
    private Rect    m_rectLockedFontShadowLabel             = new Rect(0, 0, 0, 0);

	
	#region Property
    /// <summary>
    /// Passes through the wrapped button's value, which LevelButtonOnGUI refreshes; the page reads
    /// it right after that call to detect a press.
    /// </summary>
    public CM_GUIComponent.Values CurrentValue
    {
        get
        {
			return m_button.CurrentValue;
        }
    }
	
	public int WorldNumber
	{
		get
		{
			return m_iWorldNumber;	
		}	
	}
	
    #endregion
	
    #region Constructors/Destructor

    // costruttore della classe
    public CM_WorldButton( int iWorldNumber, Vector2 vPosition )
	{
		// preparo gli attributi relativi ai font dei bottoni (attenzione che lo script 
		// e' agganciato ad un prefab, e quindi i font li devo ottenere da file)
		
		m_iWorldNumber 	= iWorldNumber;
		m_vButtonPos	= vPosition;
		
        // FONT_DEFAULT is only a starting value: the branch below always replaces it with the
        // landscape or the portrait locked-button font.
        CM_FontManager.Fonts eLockedButtonFont = CM_FontManager.Fonts.FONT_DEFAULT;
        if ( CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_LANDSCAPE )
        {
            eLockedButtonFont = CM_FontManager.Fonts.FONT_WORLDSPAGE_LOCKEDBUTTON_LANDSCAPE;
        }
        else
        {
            eLockedButtonFont = CM_FontManager.Fonts.FONT_WORLDSPAGE_LOCKEDBUTTON_PORTRAIT;
        }
		
        m_worldButtonFont                   = CM_FontManager.Instance().GetFont( CM_FontManager.Fonts.FONT_WORLDSPAGE_UNLOCKEDBUTTON, CM_FontManager.FontColor.FONTCOLOR_WHITE,
                                                                                 TextAnchor.MiddleCenter);
        m_worldButtonFontShadow             = CM_FontManager.Instance().GetFont( CM_FontManager.Fonts.FONT_WORLDSPAGE_UNLOCKEDBUTTON, CM_FontManager.FontColor.FONTCOLOR_BLACK,
                                                                                 TextAnchor.MiddleCenter);
        m_worldLockedButtonFont             = CM_FontManager.Instance().GetFont( eLockedButtonFont,
                                                                                 CM_FontManager.FontColor.FONTCOLOR_WHITE, TextAnchor.MiddleRight);
        m_worldLockedButtonFontShadow       = CM_FontManager.Instance().GetFont( eLockedButtonFont,
                                                                                 CM_FontManager.FontColor.FONTCOLOR_BLACK, TextAnchor.MiddleRight);
		
		// attenzione: se il debug Flag per sbloccare i livelli e' attivo lo faccio, altrimenti lo ricavo come al solito
		m_isUnlocked		= CM_GameConfig.Instance().DEBUG_ForceLevelsUnlock
								  || CM_AppDataManager.Instance().IsWorldUnlocked(m_iWorldNumber, 
                                                                                  CM_AppDataManager.Instance().GetTotalEarnedStars());
		// Read even for unlocked worlds, although only locked ones draw it.
		m_iStarsToUnlock	= CM_AppDataManager.Instance().GetStarsCountToUnlockWorld( iWorldNumber );
		
		// bisogna ricavare la textureId del mondo, per inizializzare il bottone
		CM_Utils.TextureId eTextureId	= CM_Utils.TextureId.TEXTUREID_NONE;
		// Only indices 0 and 1 have their own mapping; any other index, including negative ones,
		// falls into the default branch and gets the first world's texture.
		switch ( m_iWorldNumber )
		{
		case 0: eTextureId 	= CM_Utils.TextureId.TEXTUREID_WORLDS_WORLD_1; break;
		case 1: eTextureId 	= CM_Utils.TextureId.TEXTUREID_WORLDS_WORLD_2; break;
		default: eTextureId	= CM_Utils.TextureId.TEXTUREID_WORLDS_WORLD_1; break;
		}
		
        // The world index is passed as the button's name and as its third argument, with the
        // shared world-button trigger and no gamepad button.
        m_button    = new CM_GUIButton( iWorldNumber, CM_GUIButton.Type.TYPE_ONRELEASE, m_iWorldNumber,
										CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, m_vButtonPos, CM_GUILayouts.GUITriggerNames.TRIGGER_WORLDBUTTON,
										eTextureId, CM_InputManager.GPButtonName.GB_NONE );
		
		// setto le rect dei font
        m_rectFontLabel             = CM_GUILayouts.GetGUILabelRect( CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_UNLOCKEDBUTTON );
        m_rectFontShadowLabel       = CM_GUILayouts.GetGUILabelRect( CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_UNLOCKEDBUTTON_SHADOW );
        m_rectLockedFontLabel       = CM_GUILayouts.GetGUILabelRect( CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_LOCKEDBUTTON );
        m_rectLockedFontShadowLabel = CM_GUILayouts.GetGUILabelRect( CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_LOCKEDBUTTON_SHADOW );
		
		// imposto lo stato di default del bottone (bloccato o sbloccato)
		m_button.CurrentState	= ( m_isUnlocked ) ? CM_GUIButton.States.STATE_ON : CM_GUIButton.States.STATE_OFF;
    }// !CM_WorldButton()

    #endregion

	
    #region Methods

    // funzione che disegna il bottone del livello
    public void LevelButtonOnGUI()
    {
        // Refreshes the button's value for this GUI pass, so it has to run before the caller reads
        // CurrentValue.
        m_button.UpdateValue();

        // In both branches the shadow is drawn first so the white text lands on top. An unlocked
        // world shows its index plus one, so index 0 shows "1"; a locked world needing 12 stars
        // shows "12".
        if ( m_isUnlocked )
        {
            // World Name
            GUI.Label( m_rectFontShadowLabel, (m_iWorldNumber + 1).ToString(), m_worldButtonFontShadow );
            GUI.Label( m_rectFontLabel, (m_iWorldNumber + 1).ToString(), m_worldButtonFont );
        }
        else
        {
            // stars to unlock
            GUI.Label( m_rectLockedFontShadowLabel, m_iStarsToUnlock.ToString(), m_worldLockedButtonFontShadow );
            GUI.Label( m_rectLockedFontLabel, m_iStarsToUnlock.ToString(), m_worldLockedButtonFont );
        }// !else
    }// !LevelButtonOnGUI()

    #endregion
}// !CM_WorldButton

// Classe specifica per la pagina di selezione dei mondi
public class CM_WorldSelectionPage : CM_Page
{
    // enum dei bottoni presenti nella pagina
    public enum MenuButtonsName
    {
        /// <summary>
        /// NAME_NONE is given to no button here; the other values are the page-button names that
        /// the switch in PageOnGUI casts back from CM_GUIButton.Name.
        /// </summary>
        NAME_NONE = -1,
        NAME_MENU = 0,
        NAME_PREVPAGE,
        NAME_NEXTPAGE
    }// !enum

    /// <summary>
    /// Index into m_vWorldButtons of the one world on screen. The previous and next handling keeps
    /// it within 0 to m_iNumOfWorlds - 1, and each Init overwrites it with the saved current world.
    /// </summary>
    private int                 m_iWorldToShow = 0;
	/// <summary>
	/// Read once in the constructor; the world button list gets exactly this many entries, so
	/// PageOnGUI indexes it directly.
	/// </summary>
	private readonly int		m_iNumOfWorlds;
	/// <summary>
	/// Entry i holds the button for world i, since the constructor adds them in index order.
	/// </summary>
	private List<CM_WorldButton> m_vWorldButtons = new List<CM_WorldButton>();
	
	/// <summary>
	/// GUI textures built once in the constructor; the counters background is drawn twice per pass,
	/// behind the star counter and behind the cup counter.
	/// </summary>
	private CM_GUITexture m_rStripTexture 				= null;
	private CM_GUITexture m_rTotalStarCountTexture 		= null;
	private CM_GUITexture m_rCountersBackgroundTexture	= null;
	private CM_GUITexture m_rStarIconTexture			= null;
	private CM_GUITexture m_rTimeIconTexture			= null;
	
	/// <summary>
	/// Positions are already scaled by the layout helper and read only once, in the constructor.
	/// </summary>
	private Vector2	m_vStripPos				= Vector2.zero;
	private Vector2 m_vTotalStarsPos		= Vector2.zero;
	private Vector2 m_vWorldStarsBackgroundPos	= Vector2.zero;
	private Vector2 m_vWorldTimeBackgroundPos	= Vector2.zero;
	private Vector2 m_vWorldStarsIconPos		= Vector2.zero;
	private Vector2 m_vWorldTimeIconPos			= Vector2.zero;
	/// <summary>
	/// The strip spans the full screen width at the strip texture's scaled height.
	/// </summary>
	private Rect	m_stripRect					= new Rect(0,0,0,0);
	
	/// <summary>
	/// The total star count uses an orientation-dependent font and the world counters a fixed one,
	/// both with dark blue shadow styles.
	/// </summary>
	private GUIStyle 	m_starCountFont			= null;
	private GUIStyle 	m_starCountFontShadow	= null;
	private GUIStyle 	m_worldInfosFont		= null;
	private GUIStyle 	m_worldInfosFontShadow	= null;
	
    private Rect m_totalStarCountFontRect = new Rect( 0, 0, 0, 0 );
    private Rect m_totalStarCountFontShadowRect = new Rect( 0, 0, 0, 0 );
    private Rect m_worldStarCountFontRect = new Rect( 0, 0, 0, 0 );
    private Rect m_worldStarCountFontShadowRect = new Rect( 0, 0, 0, 0 );
    private Rect m_worldTimerCountFontRect = new Rect( 0, 0, 0, 0 );
    private Rect m_worldTimerCountFontShadowRect = new Rect( 0, 0, 0, 0 );
		
    #region Constructors/Destructor

    // costruttore della pagina
    public CM_WorldSelectionPage( CM_MessageHandler managerMessageHandler ) : base( CM_Page.MenuPages.MENUPAGE_WORLDSELECTION, 1, managerMessageHandler )
    {
		// Has to be set before the loop below, which builds one button per world from it.
		m_iNumOfWorlds	= CM_AppDataManager.Instance().WorldsCount;
		
		#region Creazione bottoni mondi
		// Every world gets a button up front, so paging only changes m_iWorldToShow and builds
		// nothing new.
		for ( int i = 0; i < m_iNumOfWorlds; i++ )
		{
			// Every world button gets the same scaled position, since only one of them is drawn at
			// a time.
			m_vWorldButtons.Add( new CM_WorldButton( i,
                                                     CM_GUILayouts.GetScaledComponentPosition( CM_GUILayouts.GUIComponentNames.NAME_WORLDSELECTION_WORLDBUTTON ) ) );
		}// !for
		#endregion
		
        // inizializzo la lista dei bottoni
        m_vPageButtons.Add( new CM_GUIButton(    (int)MenuButtonsName.NAME_MENU,
                                                 CM_GUIButton.Type.TYPE_ONRELEASE, 41,
                                                 CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
                                                 CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_BACK,
                                                 CM_GUILayouts.GUITriggerNames.TRIGGER_LEVELSELECTION_BACK,
                                                    CM_Utils.TextureId.TEXTUREID_LEVELS_MENU,
                                                    CM_InputManager.GPButtonName.GB_BACK ) );
        // The back button added just above maps to the gamepad back button; previous and next map
        // to left and right, and PageOnGUI resets their enabled state on each pass.
        m_vPageButtons.Add( new CM_GUIButton(    (int)MenuButtonsName.NAME_PREVPAGE,
                                                 CM_GUIButton.Type.TYPE_ONRELEASE, -1,
                                                 CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
                                                 CM_GUILayouts.GUIComponentNames.NAME_WORLDSELECTION_PREVPAGE,
                                                 CM_GUILayouts.GUITriggerNames.TRIGGER_LEVELSELECTION_PREVPAGE,
                                                 CM_Utils.TextureId.TEXTUREID_LEVELS_PREVPAGE,
                                                 CM_InputManager.GPButtonName.GB_LEFT ) );
        m_vPageButtons.Add( new CM_GUIButton(    (int)MenuButtonsName.NAME_NEXTPAGE,
                                                 CM_GUIButton.Type.TYPE_ONRELEASE, -1,
                                                 CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
                                                 CM_GUILayouts.GUIComponentNames.NAME_WORLDSELECTION_NEXTPAGE,
                                                 CM_GUILayouts.GUITriggerNames.TRIGGER_LEVELSELECTION_NEXTPAGE,
                                                 CM_Utils.TextureId.TEXTUREID_LEVELS_NEXTPAGE,
                                                 CM_InputManager.GPButtonName.GB_RIGHT ) );
		
		#region textures
		
		// Each texture name is looked up by id in CM_Utils.m_sdictTextureNames.
		m_rStripTexture					= new CM_GUITexture( CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_UI_STRIP] );
		m_rTotalStarCountTexture		= new CM_GUITexture( CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_UI_TOTALSTARCOUNT] );
		m_rCountersBackgroundTexture	= new CM_GUITexture( CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_WORLDS_COUNTERSBACKGROUND] );
		m_rStarIconTexture				= new CM_GUITexture( CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_WORLDS_STARCOUNTERICON] );
		m_rTimeIconTexture				= new CM_GUITexture( CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_WORLDS_TIMECOUNTERICON] );
		
        m_vStripPos						= CM_GUILayouts.GetScaledComponentPosition( CM_GUILayouts.GUIComponentNames.NAME_WORLDSELECTION_STRIP );
        m_vTotalStarsPos				= CM_GUILayouts.GetScaledComponentPosition( CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_TOTALSTARCOUNT );
        m_vWorldStarsBackgroundPos		= CM_GUILayouts.GetScaledComponentPosition( CM_GUILayouts.GUIComponentNames.NAME_WORLDSELECTION_WORLDSTARBACKGROUND );
        m_vWorldTimeBackgroundPos		= CM_GUILayouts.GetScaledComponentPosition( CM_GUILayouts.GUIComponentNames.NAME_WORLDSELECTION_WORLDTIMEBACKGROUND );
        m_vWorldStarsIconPos			= CM_GUILayouts.GetScaledComponentPosition( CM_GUILayouts.GUIComponentNames.NAME_WORLDSELECTION_STARICON );
        m_vWorldTimeIconPos				= CM_GUILayouts.GetScaledComponentPosition( CM_GUILayouts.GUIComponentNames.NAME_WORLDSELECTION_TIMEICON );
		
		// Depends on m_rStripTexture and m_vStripPos having been set above.
		m_stripRect 					= new Rect( m_vStripPos.x, m_vStripPos.y, CM_Utils.ScreenWidth, m_rStripTexture.ScaledTextureSize.y );
		#endregion
		
        // attenzione: lo script e' agganciato ad un prefab, e quindi i font li devo ottenere da file
        CM_FontManager.Fonts eStarCountFontFamily = CM_FontManager.Fonts.FONT_DEFAULT;
        // Landscape uses the level page's unlocked-button font for the total star count, portrait
        // uses the main menu's star count font; FONT_DEFAULT is always replaced.
        if ( CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_LANDSCAPE )
        {
            eStarCountFontFamily = CM_FontManager.Fonts.FONT_LEVELSPAGE_UNLOCKEDBUTTON_LANDSCAPE;
        }
        else
        {
            eStarCountFontFamily = CM_FontManager.Fonts.FONT_MAINMENU_STARCOUNT;
        }
		
        m_starCountFont         = CM_FontManager.Instance().GetFont( eStarCountFontFamily,
                                                                     CM_FontManager.FontColor.FONTCOLOR_WHITE, TextAnchor.MiddleCenter);
        m_starCountFontShadow   = CM_FontManager.Instance().GetFont( eStarCountFontFamily,
                                                                     CM_FontManager.FontColor.FONTCOLOR_DARKBLUE, TextAnchor.MiddleCenter);
        m_worldInfosFont        = CM_FontManager.Instance().GetFont( CM_FontManager.Fonts.FONT_WORLDSPAGE_WORLDINFOS,
                                                                     CM_FontManager.FontColor.FONTCOLOR_WHITE, TextAnchor.MiddleCenter);
        m_worldInfosFontShadow  = CM_FontManager.Instance().GetFont( CM_FontManager.Fonts.FONT_WORLDSPAGE_WORLDINFOS,
                                                                     CM_FontManager.FontColor.FONTCOLOR_DARKBLUE, TextAnchor.MiddleCenter);
		
        // Text and shadow rects for the total star count, the world star counter and the
        // timer-named counter.
        m_totalStarCountFontRect        = CM_GUILayouts.GetGUILabelRect( CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_TOTALSTARCOUNT );
        m_totalStarCountFontShadowRect  = CM_GUILayouts.GetGUILabelRect( CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_TOTALSTARCOUNT_SHADOW );
        m_worldStarCountFontRect        = CM_GUILayouts.GetGUILabelRect( CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_WORLDSTARCOUNT );
        m_worldStarCountFontShadowRect  = CM_GUILayouts.GetGUILabelRect( CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_WORLDSTARCOUNT_SHADOW );
        m_worldTimerCountFontRect       = CM_GUILayouts.GetGUILabelRect( CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_WORLDTIMERCOUNT );
        m_worldTimerCountFontShadowRect = CM_GUILayouts.GetGUILabelRect( CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_WORLDTIMERCOUNT_SHADOW );
    }// !CM_WorldSelectionPage
    
    #endregion


    #region Methods
    public override void Init( bool bInstantEnter )
    {
        // Base initialisation runs first, then the page jumps to the saved current world. That
        // value has to be a valid world index, because PageOnGUI indexes the button list with it
        // directly.
        base.Init( bInstantEnter );
        m_iWorldToShow              = CM_AppDataManager.Instance().CurrentWorld;
    }// !Init()

    // metodo principale di aggiornamento della pagina
    public override void PageOnGUI( float iActualXPos, float fAlpha )
    {
        // fAlpha fades every control drawn in this pass; the colour goes back to opaque white at
        // the end.
        GUI.color = new Color( 1.0f, 1.0f, 1.0f, fAlpha );
        // The group origin moves by iActualXPos so the whole page can slide sideways; positions
        // below are relative to it until EndGroup.
        GUI.BeginGroup( new Rect( iActualXPos, 0, CM_Utils.ScreenWidth, CM_Utils.ScreenHeight ) );

        // strip di background
        m_rStripTexture.UpdateAndDrawWithCustomCoords( m_stripRect, new Rect( 0, 0, 1, 1), false, true );


        #region Aggiornamento bottoni mondi
        // Only the current world's button is drawn and polled; the others stay idle until paged
        // to.
        CM_WorldButton worldButton = m_vWorldButtons[m_iWorldToShow];
        worldButton.LevelButtonOnGUI();
        // se premo il bottone del livello scelto sbocco allora nella scena corretta, l'informazione deve essere salvata
        if (    worldButton.CurrentValue == CM_GUIButton.Values.VALUE_ACTIVE &&
                !m_rMainMenuhandler.IsTransitioning )
        {
            // A press counts only when the main menu handler is not transitioning. The scene
            // manager object is looked up by name on each press and only checked for presence. If
            // it is found, the world is stored with level 0 and MSGID_MAINMENU_WORLD_SELECTED is
            // queued in the dispatcher, which delivers it on its next FixedUpdate. If it is
            // missing, the press does nothing except log a warning in debug builds.
            GameObject goManager    = GameObject.Find( CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER] );                
            if ( goManager != null )
            {
                // imposto le informazioni sul livello
                CM_AppDataManager.Instance().SetCurrentWorldAndLevel( worldButton.WorldNumber, 0 );
                // chiedo allo scene manager di passare a quella scena
                m_myMessageHandler.SendMessage( m_managerMessageHandler, new CM_BaseMessage(MessageID.MSGID_MAINMENU_WORLD_SELECTED, m_myMessageHandler) );
            }
            else
            {
                if (Debug.isDebugBuild)
                    Debug.LogWarning( "CM_WorldSelectionPage.Start: attenzione CM_SceneManager non trovato!" );
            }
        }// !if
        // !bottone mondo attivato
        #endregion


        #region Aggiornamento bottoni pagina
        foreach ( CM_GUIButton pageButton in m_vPageButtons )
        {
            // se il mondo e' il primo e sono sul bottone previous disabilito il bottone
            if (    ( pageButton.Name == (int)MenuButtonsName.NAME_PREVPAGE && m_iWorldToShow == 0 ) ||
                    ( pageButton.Name == (int)MenuButtonsName.NAME_NEXTPAGE && m_iWorldToShow == m_iNumOfWorlds-1 ) )
            {
                // Previous is disabled on the first world and next on the last. For example, with
                // two worlds at index 1, next is disabled and previous is on; with a single world,
                // both are disabled.
                pageButton.CurrentState = CM_GUIButton.States.STATE_DISABLED;
            }
            else
            {
                pageButton.CurrentState = CM_GUIButton.States.STATE_ON;
            }// !else			
            
            // The value is refreshed only after this pass's state has been set, so the check below
            // sees the up-to-date button.
            pageButton.UpdateValue();

            // a seconda del bottone attivato faccio le azioni corrispondenti
            if ( pageButton.CurrentValue == CM_GUIButton.Values.VALUE_ACTIVE )
            {
                // The cast holds because each page button was created with its MenuButtonsName
                // value as its name.
                switch ( (MenuButtonsName)pageButton.Name )
                {
                case MenuButtonsName.NAME_MENU:
                    // Back sends the message id stored on the button itself, and only while no
                    // transition is running.
                    if ( !m_rMainMenuhandler.IsTransitioning )
                    {
                        m_myMessageHandler.SendMessage( m_managerMessageHandler, new CM_BaseMessage((MessageID)pageButton.MessageId, m_myMessageHandler) );
                    }// !if
                    break;
					
                // The bounds checks here repeat the disabled-state rule, so a registered press can
                // never move the index below 0 or past the last world.
                case MenuButtonsName.NAME_PREVPAGE:
                    // bottone che cambia il mondo!
                    if ( m_iWorldToShow > 0 )
                    {
                        m_iWorldToShow--;
                    }// !otherwise
                    break;

                case MenuButtonsName.NAME_NEXTPAGE:
                    // bottone che cambia il mondo!
                    if ( m_iWorldToShow < m_iNumOfWorlds - 1 )
                    {
                        m_iWorldToShow++;
                    }// !otherwise
                    break;
                }// !switch				
            }// !if
        }// !foreach
        #endregion

		// uscita dalla pagina controllando anche le periferiche
		if ( Input.GetKeyDown( KeyCode.Escape ) && !m_rMainMenuhandler.IsTransitioning )
		{
			// Escape also returns to the main menu, sending MSGID_MAINMENU_MAIN directly rather
			// than the back button's message id; it is likewise ignored during a transition.
			m_myMessageHandler.SendMessage( m_managerMessageHandler, new CM_BaseMessage(MessageID.MSGID_MAINMENU_MAIN, m_myMessageHandler) );
		}
		
		// disegno i conteggi delle stelle/tempo
		m_rTotalStarCountTexture.UpdateAndDraw( m_vTotalStarsPos, false, true );
		// The same background texture is drawn at two positions, once for each counter.
		m_rCountersBackgroundTexture.UpdateAndDraw( m_vWorldStarsBackgroundPos, false, true );
		m_rCountersBackgroundTexture.UpdateAndDraw( m_vWorldTimeBackgroundPos, false, true );
		
		m_rStarIconTexture.UpdateAndDraw( m_vWorldStarsIconPos, false, true );
		m_rTimeIconTexture.UpdateAndDraw( m_vWorldTimeIconPos, false, true );
		
		// scrivo il conteggio delle stelle e del tempo
        int iTotalEarnedStars    = CM_AppDataManager.Instance().GetTotalEarnedStars();
        // The shadow is drawn before the text, so the white digits sit on top.
        GUI.Label( m_totalStarCountFontShadowRect, iTotalEarnedStars.ToString(), m_starCountFontShadow );
        GUI.Label( m_totalStarCountFontRect, iTotalEarnedStars.ToString(), m_starCountFont );
        int iAvailableWorldStars    = CM_AppDataManager.Instance().GetWorldAvailableStars( m_iWorldToShow );
        int iTotalEarnedWorldStars  = CM_AppDataManager.Instance().GetEarnedStarsPerWorld( m_iWorldToShow );
        // The world star counter reads earned/available, so 7 stars earned out of 15 shows "7/15".
        GUI.Label( m_worldStarCountFontShadowRect, iTotalEarnedWorldStars.ToString() + "/" + iAvailableWorldStars.ToString(), m_worldInfosFontShadow );
        GUI.Label( m_worldStarCountFontRect, iTotalEarnedWorldStars.ToString() + "/" + iAvailableWorldStars.ToString(), m_worldInfosFont );

        // Refactored: time -> cups
        int iAvailableWorldCups     = CM_AppDataManager.Instance().GetWorldAvailableCups( m_iWorldToShow );
        int iTotalEarnedWorldCups   = CM_AppDataManager.Instance().GetEarnedCupsPerWorld( m_iWorldToShow );
        // Cup counts use the timer-named rects and sit next to the time icon, in the same
        // earned/available form.
        GUI.Label( m_worldTimerCountFontShadowRect, iTotalEarnedWorldCups.ToString() + "/" + iAvailableWorldCups.ToString(), m_worldInfosFontShadow );
        GUI.Label( m_worldTimerCountFontRect, iTotalEarnedWorldCups.ToString() + "/" + iAvailableWorldCups.ToString(), m_worldInfosFont );

        // Closes the group opened by BeginGroup above; the two calls have to stay paired.
        GUI.EndGroup();
        // rimetto a posto il colore generale
        GUI.color = Color.white;
    }// !PageOnGUI()

    #endregion
}// !CM_WorldSelectionPage
