/*
 * Shows a sequence of help images over a dimmed screen and pauses the game while they are up. The
 * constructor loads every texture and scaled layout position once. SetImagesToShow picks which
 * balloon images appear and in what order, and it must be called before Enable is set to true,
 * because OnGUI reads that array without checking it. Update steps to the next image each time a
 * touch is released and closes the menu after the last one.
 */
using UnityEngine;
using System.Timers;
using System;

public class CM_HintMenu
{
  // COMPONENTs

  private Boolean m_bEnable;
  private CM_GUITexture m_rDimBackgroundTexture, m_rStripTexture;
  private CM_GUITexture m_rHelpBackgroundTexture;
  private CM_GUITexture[] m_rBalloonImageTexture;
  private Vector2 m_v2StripPos = Vector2.zero;
  private Vector2 m_v2TutorialBackgroundPos = Vector2.zero;
  private Vector2 m_v2TutorialImagesPos = Vector2.zero;
  private Rect m_fullscreenRect = new Rect( 0, 0, 0, 0 );
  private Int32 m_iCurrentImage;
  private Int32[] m_vImagesIndex;
  private Boolean m_bOldTouching;

  public CM_HintMenu()
  {
    m_rDimBackgroundTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_DIMSCREEN]);
    m_rStripTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_UI_STRIP]);
    m_rHelpBackgroundTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_BALLOON_BACKGROUND]);
   	
	  m_v2StripPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_PAUSE_STRIP);
    m_v2TutorialBackgroundPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_PAUSE_HELP_BALLOON_BACKGROUND);
    m_v2TutorialImagesPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_PAUSE_HELP_BALLOON_IMAGE);

    // The rectangle starts at the scaled screen-centre layout point and is as large as the screen
    // width by the landscape height.
    m_fullscreenRect = new Rect( CM_GUILayouts.GetScaledComponentPosition( CM_GUILayouts.GUIComponentNames.NAME_SCREENCENTER ).x, 
                                 CM_GUILayouts.GetScaledComponentPosition( CM_GUILayouts.GUIComponentNames.NAME_SCREENCENTER ).y, 
                                 CM_Utils.ScreenWidth, CM_Utils.LandscapeHeight );

    String sSuffix = string.Empty;
    // Platforms other than mouse and keyboard load the touch variants of the balloon images by
    // adding the touch suffix to each name.
    if (CM_GameConfig.Instance().PlatformFamily != CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD)
    {
      sSuffix = CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_SUFFIX_TOUCH];
    }
    
    // Entries in the array passed to SetImagesToShow index these six slots, so they must be in the
    // range 0 to 5.
    m_rBalloonImageTexture = new CM_GUITexture[6];
    m_rBalloonImageTexture[0] = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_BALLOON_IMAGE] + "1" + sSuffix);
    m_rBalloonImageTexture[1] = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_BALLOON_IMAGE] + "2" + sSuffix);
    m_rBalloonImageTexture[2] = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_BALLOON_IMAGE] + "3" + sSuffix);
    m_rBalloonImageTexture[3] = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_BALLOON_IMAGE] + "4" + sSuffix);
    m_rBalloonImageTexture[4] = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_BALLOON_IMAGE] + "5" + sSuffix);
    m_rBalloonImageTexture[5] = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_BALLOON_IMAGE] + "5" + sSuffix);
    

    m_bEnable = false;
  }

  public Boolean Enable
  {
    get
    {
      return m_bEnable;
    }
    set
    {
      // A time scale of zero freezes time-scaled gameplay while the hint is shown. Closing the
      // menu always sets it back to 1.
      m_bEnable = value;
      if ( m_bEnable )
        Time.timeScale = 0.0f;
      else
      {
        Time.timeScale = 1.0f;
      }
    }
  }

  public void Update()
  {
    if ( Enable )
    {
      // A release is detected when the previous frame was touching and this one is not. For
      // example, with images {0, 2}, the first release shows slot 2. The second release makes the
      // index 2, which reaches the length 2, so the menu disables itself before OnGUI could index
      // past the end.
      if ( m_vImagesIndex != null && m_bOldTouching && !CM_InputManager.IsTouching )
      {
        m_iCurrentImage ++;
        if ( m_iCurrentImage >= m_vImagesIndex.Length )
          Enable = false;
      }

      m_bOldTouching = CM_InputManager.IsTouching;
    }
  }

  public void OnGUI()
  {
    if ( Enable )
    {
      GUI.depth = (int)CM_Utils.GUIDepth.GUI_PAUSE;

      // The dimming texture is drawn at 80 percent opacity. The colour is then reset so that the
      // later layers are drawn opaque.
      GUI.color = new Color( 1, 1, 1, 0.8f );
      m_rDimBackgroundTexture.UpdateAndDrawWithCustomCoords( m_fullscreenRect, new Rect( 0, 0, 1, 1 ), false, true );
      GUI.color = Color.white;

      m_rStripTexture.UpdateAndDrawWithCustomCoords( new Rect( m_v2StripPos.x, m_v2StripPos.y, CM_Utils.ScreenWidth, m_rStripTexture.ScaledTextureSize.y ),
          new Rect( 0, 0, 1, 1 ), false, true );

      m_rHelpBackgroundTexture.UpdateAndDraw( m_v2TutorialBackgroundPos, false, true );

      m_rBalloonImageTexture[ m_vImagesIndex[ m_iCurrentImage ] ].UpdateAndDraw( m_v2TutorialImagesPos, false, true );
    }
  }

  public void SetImagesToShow( Int32[] vImages )
  {
    // Restarts the sequence at its first entry.
    m_vImagesIndex = vImages;
    m_iCurrentImage = 0;
  }
}
