/*
 * Builds and draws one level-selection button, reading its lock state, earned stars, cup and
 * played flag from the saved app data once, in the constructor. The constructor also picks the
 * button texture by level type, chooses fonts by screen orientation and turns the layout offsets
 * into fixed screen rectangles for the label. LevelButtonOnGUI then runs from a GUI pass: it
 * updates the wrapped button's value and draws either the star, cup and new icons with the level
 * number, or, for a locked level, the star count needed to unlock it. Callers read CurrentValue
 * after that pass to see if the button was released.
 */
using UnityEngine;
using System;


public class CM_LevelButton
{
  // COMPONENTs

  private CM_GUIButton m_button;
  /// <summary>
  /// Set once in the constructor and never refreshed, so a level unlocked later shows as unlocked
  /// only on a newly built button.
  /// </summary>
  private Boolean m_isUnlocked;
  private Boolean m_bPlayed;
  /// <summary>
  /// When true, the time icon is drawn at m_vTimePos.
  /// </summary>
  Boolean m_hasCup;
  private Int32 m_iStarsToUnlock;
  private CM_GUITexture m_rStarTextureOn, m_rStarTextureOff, m_rTimeTexture;
  private CM_GUITexture m_rNewTexture;
  private LevelType m_eType = LevelType.TYPE_NONE;
  private Int32 m_iWorldNumber = Int32.MinValue;
  private Int32 m_iLevelEntryNumber = Int32.MinValue;
  private Int32 m_iLevelNumber = Int32.MinValue;
  /// <summary>
  /// Earned stars drive how many filled star icons are drawn, and the rest of the per-level count
  /// are drawn empty.
  /// </summary>
  private Int32 m_starsNumber = Int32.MinValue;
  private GUIStyle m_unlockedFontStyle;
  private GUIStyle m_unlockedFontShadowStyle;
  private GUIStyle m_lockedFontStyle;
  private GUIStyle m_lockedFontShadowStyle;
  /// <summary>
  /// Three offsets, one per star slot, added to the button position when drawing.
  /// </summary>
  private Vector2[] m_vStarPos;
  private Vector2 m_vUnlockedFontOffset = Vector2.zero;
  private Vector2 m_vUnlockedFontShadowOffset = Vector2.zero;
  private Vector2 m_vLockedFontOffset = Vector2.zero;
  private Vector2 m_vLockedFontShadowOffset = Vector2.zero;
  private Rect m_unlockedFontRectLabel = new Rect( 0, 0, 0, 0 );
  private Rect m_unlockedFontShadowRectLabel = new Rect( 0, 0, 0, 0 );
  private Rect m_lockedFontRectLabel = new Rect( 0, 0, 0, 0 );
  private Rect m_lockedFontShadowRectLabel = new Rect( 0, 0, 0, 0 );
  private Vector2 m_vButtonPos = Vector2.zero;
  private Vector2 m_vTimePos = Vector2.zero;
  private Vector2 m_vNewPos = Vector2.zero;

  public CM_LevelButton( LevelType eType, Int32 iWorldNumber, Int32 iLevelEntryNumber, Int32 iLevelNumber, Vector2 vPosition )
  {
    m_eType = eType;
    m_iWorldNumber = iWorldNumber;
    m_iLevelEntryNumber = iLevelEntryNumber;
    m_iLevelNumber = iLevelNumber;
    m_vButtonPos = vPosition;
    m_rStarTextureOn = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_LEVELS_SINGLELEVEL_STARICON_ON]);
    m_rStarTextureOff = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_LEVELS_SINGLELEVEL_STARICON_OFF]);
    m_rTimeTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_LEVELS_SINGLELEVEL_TIMEICON]);
    m_rNewTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_LEVELS_SINGLELEVEL_NEWICON]);
    m_vStarPos = new Vector2[] 
    {
      CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR1ICON),
      CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR2ICON),
      CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR3ICON)
    };
    m_vTimePos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_BUTTON_TIMEICON);
    m_vNewPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_BUTTON_NEWICON);

    // The debug flag forces the level open without asking the saved data, which judges the level
    // against the stars earned in its whole world.
    m_isUnlocked = CM_GameConfig.Instance().DEBUG_ForceLevelsUnlock || CM_AppDataManager.Instance().IsLevelUnlocked( m_iWorldNumber, m_iLevelEntryNumber, CM_AppDataManager.Instance().GetEarnedStarsPerWorld( m_iWorldNumber ) );
    m_iStarsToUnlock = CM_AppDataManager.Instance().GetStarsCountToUnlockLevel( m_iWorldNumber, m_iLevelEntryNumber );
    m_bPlayed = CM_AppDataManager.Instance().IsLevelPlayed( m_iWorldNumber, m_iLevelEntryNumber );
    m_starsNumber = CM_AppDataManager.Instance().GetLevelEarnedStars( m_iWorldNumber, m_iLevelEntryNumber, true );
    m_hasCup = CM_AppDataManager.Instance().HasCup( m_iWorldNumber, m_iLevelEntryNumber, true );
    // Basic is the default, so any type not listed in the switch, including invisible, keeps the
    // basic texture.
    CM_Utils.TextureId eTextureId = CM_Utils.TextureId.TEXTUREID_LEVELS_SINGLELEVEL_BASIC;
    switch ( m_eType )
    {
      case LevelType.TYPE_BASIC:
        eTextureId = CM_Utils.TextureId.TEXTUREID_LEVELS_SINGLELEVEL_BASIC;
        break;
      case LevelType.TYPE_MAZE:
        eTextureId = CM_Utils.TextureId.TEXTUREID_LEVELS_SINGLELEVEL_MAZE;
        break;
      case LevelType.TYPE_SPECIAL:
        eTextureId = CM_Utils.TextureId.TEXTUREID_LEVELS_SINGLELEVEL_SPECIAL;
        break;
    }

    // The level entry number is passed as both the button's id and its value.
    m_button = new CM_GUIButton(iLevelEntryNumber, CM_GUIButton.Type.TYPE_ONRELEASE, iLevelEntryNumber, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, 
        m_vButtonPos, CM_GUILayouts.GUITriggerNames.TRIGGER_LEVELSELECTION_LEVELBUTTON, eTextureId, false, CM_InputManager.GPButtonName.GB_NONE);

    CM_FontManager.Fonts eUnlockedFont = CM_FontManager.Fonts.FONT_DEFAULT;
    CM_FontManager.Fonts eLockedFont = CM_FontManager.Fonts.FONT_DEFAULT;

    // Landscape uses its own pair of fonts, and any other orientation uses the portrait pair.
    if ( CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_LANDSCAPE )
    {
      eUnlockedFont = CM_FontManager.Fonts.FONT_LEVELSPAGE_UNLOCKEDBUTTON_LANDSCAPE;
      eLockedFont = CM_FontManager.Fonts.FONT_LEVELSPAGE_LOCKEDBUTTON_LANDSCAPE;
    } 
    else 
    {
      eUnlockedFont = CM_FontManager.Fonts.FONT_LEVELSPAGE_UNLOCKEDBUTTON;
      eLockedFont = CM_FontManager.Fonts.FONT_LEVELSPAGE_LOCKEDBUTTON;
    }
    m_unlockedFontStyle = CM_FontManager.Instance().GetFont( eUnlockedFont, CM_FontManager.FontColor.FONTCOLOR_WHITE, TextAnchor.MiddleCenter );
    m_unlockedFontShadowStyle = CM_FontManager.Instance().GetFont( eUnlockedFont, CM_FontManager.FontColor.FONTCOLOR_BROWN, TextAnchor.MiddleCenter );
    // Locked labels are right-aligned while unlocked ones are centred, and each text has a
    // differently coloured copy drawn under it as a shadow.
    m_lockedFontStyle = CM_FontManager.Instance().GetFont( eLockedFont, CM_FontManager.FontColor.FONTCOLOR_DARKBLUE, TextAnchor.MiddleRight );
    m_lockedFontShadowStyle = CM_FontManager.Instance().GetFont( eLockedFont, CM_FontManager.FontColor.FONTCOLOR_WHITE, TextAnchor.MiddleRight );

    m_vUnlockedFontOffset = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_FONTOFFSET_UNLOCKED);
    m_vUnlockedFontShadowOffset = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_FONTSHADOWOFFSET_UNLOCKED);
    m_vLockedFontOffset = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_FONTOFFSET_LOCKED);
    m_vLockedFontShadowOffset = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_FONTSHADOWOFFSET_LOCKED);

    // Button positions are relative to the screen centre, so this gives the button's top-left
    // corner in GUI space; a (100,80) button at (0,0) on an 800×600 screen gives (350,260).
    Vector2 vPos = m_vButtonPos - (m_button.ButtonSize * 0.5f) + (CM_Utils.ScreenSize * 0.5f);
    // Each label rect spans the whole button, moved by its own offset, so the style's anchor
    // decides where the text sits inside it.
    m_unlockedFontRectLabel = new Rect( vPos.x + m_vUnlockedFontOffset.x, vPos.y + m_vUnlockedFontOffset.y, m_button.ButtonSize.x, m_button.ButtonSize.y );
    m_unlockedFontShadowRectLabel = new Rect( vPos.x + m_vUnlockedFontShadowOffset.x, vPos.y + m_vUnlockedFontShadowOffset.y, m_button.ButtonSize.x, m_button.ButtonSize.y );
    m_lockedFontRectLabel = new Rect( vPos.x + m_vLockedFontOffset.x, vPos.y + m_vLockedFontOffset.y, m_button.ButtonSize.x, m_button.ButtonSize.y );
    m_lockedFontShadowRectLabel = new Rect( vPos.x + m_vLockedFontShadowOffset.x, vPos.y + m_vLockedFontShadowOffset.y, m_button.ButtonSize.x, m_button.ButtonSize.y );


    // A locked button is created disabled.
    m_button.CurrentState = m_isUnlocked ? CM_GUIButton.States.STATE_ON : CM_GUIButton.States.STATE_DISABLED;
  }

  public CM_GUIButton.Values CurrentValue
  {
    get
    { 
      return m_button.CurrentValue;
    }
  }

  public Int32 WorldNumber
  {
    get
    {
      return m_iWorldNumber;
    }
  }

  public Int32 LevelEntryNumber
  {
    get
    {
      return m_iLevelEntryNumber;
    }
  }

  public Int32 LevelNumber
  {
    get
    {
      return m_iLevelNumber;
    }
  }

  public void LevelButtonOnGUI()
  {
    // Invisible levels draw nothing and do not update the button, which keeps their place empty in
    // the layout.
    if ( m_eType != LevelType.TYPE_INVISIBLE )
    {
      // Must run every GUI pass before CurrentValue is read, since it refreshes the button's
      // value.
      m_button.UpdateValue();
      if ( m_isUnlocked )
      {
        // Indexes m_vStarPos, which has three slots, so both the earned stars and m_iStarsPerLevel
        // must stay within three.
        for ( Int32 i = 0; i < m_starsNumber; i++ )
        {
          m_rStarTextureOn.UpdateAndDraw( m_vButtonPos + m_vStarPos[i], false, true );
        }

        // Fills the remaining slots with empty stars; with 2 earned and 3 per level, slots 0 and 1
        // are filled and slot 2 is empty.
        for ( Int32 i = m_starsNumber; i < CM_AppDataManager.m_iStarsPerLevel; i++ )
        {
          m_rStarTextureOff.UpdateAndDraw( m_vButtonPos + m_vStarPos[i], false, true );
        }

        if ( m_hasCup )
        {
          m_rTimeTexture.UpdateAndDraw( m_vButtonPos + m_vTimePos, false, true );
        }

        // Levels never played get the new badge.
        if ( !m_bPlayed )
        {
          m_rNewTexture.UpdateAndDraw( m_vButtonPos + m_vNewPos, false, true );
        }

        // The shadow is drawn first so the main text lands on top; the stored level number counts
        // from zero, so 0 is shown as 1.
        GUI.Label( m_unlockedFontShadowRectLabel, (m_iLevelNumber + 1).ToString(), m_unlockedFontShadowStyle );
        GUI.Label( m_unlockedFontRectLabel, (m_iLevelNumber + 1).ToString(), m_unlockedFontStyle );
      }
      else
      {
        // A locked button shows the number of stars required to unlock it instead of the level
        // number.
        GUI.Label( m_lockedFontShadowRectLabel, m_iStarsToUnlock.ToString(), m_lockedFontShadowStyle );
        GUI.Label( m_lockedFontRectLabel, m_iStarsToUnlock.ToString(), m_lockedFontStyle );
      }
    }
  }
}
