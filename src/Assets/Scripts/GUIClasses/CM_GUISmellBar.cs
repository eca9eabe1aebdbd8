/*
 * Draws a HUD bar that shows the path manager's actual and selected smell amounts against three
 * star thresholds. Player input on the bar sets the path manager's ConsumedSmellActualRatio,
 * either by dragging with pointer or touch or by moving a gamepad trigger. The constructor turns
 * the level's star quantities into fractions of its smell quantity, picks textures by platform
 * family, and lays out the foreground rect and star positions for portrait or landscape.
 * UpdateValue runs the idle/dragging state machine, plays star and empty sounds, and draws the
 * layers, all built on the three marker properties. It ends each call by storing the touch mode
 * and selected amount, which the next call compares against.
 */
using UnityEngine;

public class CM_GUISmellBar : CM_GUIComponent
{
   /// <summary>
   /// BAR_NONE is only the field initializer: the constructor sets BAR_IDLE, and from then on
   /// UpdateValue moves between BAR_IDLE and BAR_DRAGGING.
   /// </summary>
   private enum BarState{
      BAR_NONE = -1,
      BAR_IDLE,
      BAR_DRAGGING
   }
   //Ratio of the stars

   //First Star
   private float m_fFirstStarSmellAmount;

   //Second Star
   private float m_fSecondStarSmellAmount;
  
   //Third Star
   private float m_fThirdStarSmellAmount;

   //Current Bar State
   private BarState m_eCurrentBarState = BarState.BAR_NONE;

   //Current bar Texture
   private CM_GUITexture m_rCurrentBarForegroundTexture;

   //PathManager
   private CM_PathManager m_rPathManager;

   //Bar Textures
   private CM_GUITexture m_rBarBackgroundTexture;
   private CM_GUITexture m_rBarDrawTexture;
   private CM_GUITexture m_rBarForegroundWeakTexture;
   private CM_GUITexture m_rBarForegroundStrongTexture;
   private CM_GUITexture m_rStarEnabledTexture;
   private CM_GUITexture m_rStarDisabledTexture;
   
   //Interpolators
   private CM_FloatInterpolator m_rDrawAlphaInterpolator;
   /// <summary>
   /// Length, in Time.time seconds, of the fade-out of the draw reference fill after a right-button
   /// drawing or tracing mode ends.
   /// </summary>
   private readonly float m_fDrawBarVisibleTime = 0.4f;
   
   /// <summary>
   /// Selected amount seen by the previous UpdateValue call. The constructor overwrites
   /// float.MinValue with the path manager's actual amount, so the first frame's star and
   /// empty-sound checks compare against a real value.
   /// </summary>
   private float m_fOldNormalizedSelectedSmellAmount = float.MinValue; 
   /// <summary>
   /// Snapshot of the selected amount taken when a right-button drawing or tracing mode starts; the
   /// faded reference fill shows this value until the mode ends.
   /// </summary>
   private float m_fDrawNormalizedSmellAmount = float.MinValue;  

   /// <summary>
   /// Touch mode from the previous call; comparing it with the current mode finds the frames where
   /// right-button drawing or tracing starts or stops.
   /// </summary>
   private CM_PathManager.TouchMode m_eOldTouchMode;

   /// <summary>
   /// Length of the narrowed touch band used on TUTORIAL_UNDO levels, multiplied by
   /// CM_Utils.ScaleFactor before use.
   /// </summary>
   private float m_fTouchRange = 75.0f;
   /// <summary>
   /// Rebuilt on every STATE_ON call to cover the part of the bar between the actual-smell marker
   /// and the total marker.
   /// </summary>
   private Rect m_rectTouchArea = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
   private Vector2 m_vComponentPosition = Vector2.zero;
  
   //Bar background position
   private Vector2 m_backgroundBarPos = Vector2.zero;

   //Bar foreground area
   private Rect m_rectBarForeground = new Rect(0.0f, 0.0f,0.0f,0.0f);

   /// <summary>
   /// Star positions are relative to the screen centre, the same space as m_backgroundBarPos, while
   /// m_rectBarForeground is in absolute screen coordinates.
   /// </summary>
   private Vector2 m_v2FirstStarPos = new Vector2(0.0f, 0.0f);
   private Vector2 m_v2SecondStarPos = new Vector2(0.0f, 0.0f);
   private Vector2 m_v2ThirdStarPos = new Vector2(0.0f, 0.0f);
   
   public CM_GUISmellBar(int eButtonName,CM_GUILayouts.GUIComponentNames ePositionName, CM_PathManager rPathManager)
      :base(eButtonName)
   {
      m_eCurrentBarState = BarState.BAR_IDLE;
      m_rPathManager = rPathManager;

      // Each threshold is that star's quantity divided by the level's total smell quantity, the
      // same 0..1 scale as the path manager's normalized amounts; a star lights when the selected
      // amount reaches it.
      m_fFirstStarSmellAmount = CM_AppDataManager.Instance().GetCurrentLevelStarQuantity(1) / CM_AppDataManager.Instance().GetCurrentLevelSmellQuantity();
      m_fSecondStarSmellAmount = CM_AppDataManager.Instance().GetCurrentLevelStarQuantity(2) / CM_AppDataManager.Instance().GetCurrentLevelSmellQuantity();
      m_fThirdStarSmellAmount = CM_AppDataManager.Instance().GetCurrentLevelStarQuantity(3) / CM_AppDataManager.Instance().GetCurrentLevelSmellQuantity();
        
      // Both history fields start at the actual amount, so nothing looks changed on the first
      // UpdateValue call and no star sound plays.
      m_fOldNormalizedSelectedSmellAmount = m_fDrawNormalizedSmellAmount = m_rPathManager.NormalizedActualSmellAmount;
        
      m_rCurrentBarForegroundTexture = null;

      if(CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD)
      {
         m_rBarBackgroundTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_BACKGROUND]);
         m_rBarForegroundWeakTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_WEAK]);
         m_rBarForegroundStrongTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_STRONG]);
         m_rBarDrawTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_RELEASE]);
      }
      else
      {
         m_rBarBackgroundTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_BACKGROUND_TOUCH]);
         m_rBarForegroundWeakTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_WEAK_TOUCH]);
         m_rBarForegroundStrongTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_STRONG_TOUCH]);
         m_rBarDrawTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_RELEASE_TOUCH]);
      }
        
      m_rStarEnabledTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_STAR_ENABLED]);
      m_rStarDisabledTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_STAR_DISABLED]);

      // Layout positions are relative to the screen centre; adding half the screen size below
      // turns the foreground centre into absolute screen coordinates.
      m_vComponentPosition = CM_GUILayouts.GetScaledComponentPosition(ePositionName);
      m_backgroundBarPos = new Vector2(m_vComponentPosition.x, m_vComponentPosition.y);

      // The weak texture's scaled size sets the foreground rect; the strong texture is drawn into
      // the same rect, so both are assumed to be the same size.
      m_rectBarForeground.width = m_rBarForegroundWeakTexture.ScaledTextureSize.x;
      m_rectBarForeground.height = m_rBarForegroundWeakTexture.ScaledTextureSize.y;
      m_rectBarForeground.center = m_vComponentPosition + CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_SMELLBAR_FOREGROUND_OFFSET) + CM_Utils.ScreenSize * 0.5f;
      float fFirstStarYPosition = 0.0f;
      float fSecondStarYPosition = 0.0f;
      float fThirdStarYPosition = 0.0f;
      float fStarX = 0.0f;

      if(CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT)
      {
         // In portrait the bar fills upward from yMax, so a star sits height*ratio above the
         // bottom, then is shifted back to centre-relative space. Example: yMax 500, height 200,
         // ratio 0.5, screen height 800 gives 500 - 100 - 400 = 0.
         fFirstStarYPosition = m_rectBarForeground.yMax - (m_rectBarForeground.height * m_fFirstStarSmellAmount) - CM_Utils.ScreenHeight * 0.5f;
         fSecondStarYPosition = m_rectBarForeground.yMax - (m_rectBarForeground.height * m_fSecondStarSmellAmount) - CM_Utils.ScreenHeight * 0.5f;
         fThirdStarYPosition = m_rectBarForeground.yMax - (m_rectBarForeground.height * m_fThirdStarSmellAmount) - CM_Utils.ScreenHeight * 0.5f;
         fStarX = m_vComponentPosition.x + CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_SMELLBARSTARYOFFSET).x;
         m_v2FirstStarPos = new Vector2(fStarX, fFirstStarYPosition);
         m_v2SecondStarPos = new Vector2(fStarX, fSecondStarYPosition);
         m_v2ThirdStarPos = new Vector2(fStarX, fThirdStarYPosition);
      }
      
      else
      {
         // In landscape the bar fills rightward from x, so the star sits width*ratio to the right,
         // shifted by half the screen width into centre-relative space; the fStarX value is used
         // as the shared y coordinate here.
         fFirstStarYPosition = m_rectBarForeground.x + (m_rectBarForeground.width * m_fFirstStarSmellAmount) - CM_Utils.ScreenWidth * 0.5f;
         fSecondStarYPosition = m_rectBarForeground.x + (m_rectBarForeground.width * m_fSecondStarSmellAmount) - CM_Utils.ScreenWidth * 0.5f;
         fThirdStarYPosition = m_rectBarForeground.x + (m_rectBarForeground.width * m_fThirdStarSmellAmount) - CM_Utils.ScreenWidth * 0.5f;
         fStarX = m_vComponentPosition.y + CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_SMELLBARSTARYOFFSET).y;
         m_v2FirstStarPos = new Vector2(fFirstStarYPosition, fStarX);
         m_v2SecondStarPos = new Vector2(fSecondStarYPosition, fStarX);
         m_v2ThirdStarPos = new Vector2(fThirdStarYPosition, fStarX);


      }
      
        
      // Quad ease-out alpha for the draw reference fill. It starts without values, and UpdateValue
      // only draws that fill while CurrentValue is above zero.
      m_rDrawAlphaInterpolator = new CM_FloatInterpolator( CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT );
   }

   /// <summary>
   /// Screen point where the actual fill ends, measured from the rect's top-left corner. Example in
   /// portrait: rect.y 100, height 200, actual 0.25 gives y = 100 + 200 * 0.75 = 250.
   /// </summary>
   public Vector3 ActualSmellMarkerPosition
   {
      get 
      {
         Vector3 vPosition = Vector3.zero;
         
         if(CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT)
         {
            vPosition.x = m_rectBarForeground.x;
            vPosition.y = m_rectBarForeground.y + m_rectBarForeground.height * (1.0f - m_rPathManager.NormalizedActualSmellAmount);
         }
         else
         {
            vPosition.x = m_rectBarForeground.x + (m_rectBarForeground.width * m_rPathManager.NormalizedActualSmellAmount);
            vPosition.y = m_rectBarForeground.y ;
         }
         return vPosition; 
      }
   }
   
   /// <summary>
   /// Same mapping as ActualSmellMarkerPosition, but for the selected amount, which UpdateValue
   /// uses to centre the tutorial touch band.
   /// </summary>
   public Vector3 SelectedSmellMarkerPosition
   {
      get 
      { 
         Vector3 vPosition = Vector3.zero;
         
         if(CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT)
         {
            vPosition.x = m_rectBarForeground.x;
            vPosition.y = m_rectBarForeground.y + m_rectBarForeground.height * (1.0f - m_rPathManager.NormalizedSelectedSmellAmount);
         }
         else
         {
            vPosition.x = m_rectBarForeground.x + (m_rectBarForeground.width * m_rPathManager.NormalizedSelectedSmellAmount);
            vPosition.y = m_rectBarForeground.y ;
         }
         return vPosition; 
      }
   }

   /// <summary>
   /// Position of a completely full bar: the top edge in portrait, the right edge in landscape.
   /// This is the far end of the draggable range.
   /// </summary>
   public Vector3 TotalSmellMarkerPosition
   {
      get 
      { 
         Vector3 vPosition = Vector3.zero;
         
         if(CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT)
         {
            vPosition.x = m_rectBarForeground.x;
            vPosition.y = m_rectBarForeground.y;
         }
         else
         {
            vPosition.x = m_rectBarForeground.xMax;
            vPosition.y = m_rectBarForeground.y ;
         }
         return vPosition; 
      }
   }
   
   /// <summary>
   /// True between a touch starting inside the touch area and that touch being released.
   /// </summary>
   public bool IsSliding
   {
      get{ return (m_eCurrentBarState == BarState.BAR_DRAGGING); }
   }
   
   public override void UpdateValue() 
   {
      // Read once so that edge detection and the stored m_eOldTouchMode at the end of the call use
      // the same value.
      CM_PathManager.TouchMode eTouchMode = m_rPathManager.TouchState;
     
      // Input, sounds and drawing only happen while the component is on. The interpolator update
      // and the history fields at the end still run in every state.
      if(CurrentState == CM_GUIComponent.States.STATE_ON)
      {
         //Choose bar image
         if(m_rPathManager.BoldLine)
         {
            m_rCurrentBarForegroundTexture = m_rBarForegroundStrongTexture;
         }
         
         else
         {
            m_rCurrentBarForegroundTexture = m_rBarForegroundWeakTexture;
         }
         
        
         // Entering right-button drawing or tracing: the reference fill takes the last selected
         // amount and is held fully opaque by interpolating from 1 to 1 over zero time.
         if(!(m_eOldTouchMode == CM_PathManager.TouchMode.MODE_DRAWING_RIGHT ||
            m_eOldTouchMode == CM_PathManager.TouchMode.MODE_TRACING_RIGHT) &&
            ( eTouchMode == CM_PathManager.TouchMode.MODE_DRAWING_RIGHT || 
            eTouchMode == CM_PathManager.TouchMode.MODE_TRACING_RIGHT))
         {
            m_fDrawNormalizedSmellAmount = m_fOldNormalizedSelectedSmellAmount;
            m_rDrawAlphaInterpolator.SetInterpolationValues(1.0f, 1.0f, Time.time, Time.time, CM_IntMethod.Options.OPT_NONE);
         }
         // Leaving right-button drawing or tracing: the reference fill fades from 1 to 0 over
         // m_fDrawBarVisibleTime.
         if((m_eOldTouchMode == CM_PathManager.TouchMode.MODE_DRAWING_RIGHT || 
             m_eOldTouchMode == CM_PathManager.TouchMode.MODE_TRACING_RIGHT) &&
            !(eTouchMode == CM_PathManager.TouchMode.MODE_DRAWING_RIGHT ||
              eTouchMode == CM_PathManager.TouchMode.MODE_TRACING_RIGHT))
         {
            float fStartTime = Time.time;
            float fEndTime = fStartTime + m_fDrawBarVisibleTime;
            
            m_rDrawAlphaInterpolator.SetInterpolationValues(1.0f,0.0f, fStartTime, fEndTime, CM_IntMethod.Options.OPT_NONE);
         }
         
         
         // Star states are compared before and after this frame's selected amount. With a
         // threshold of 0.5, a move from 0.6 to 0.4 flips the first flag and gives one go-off
         // sound.
         bool bOldFirstStar = m_fOldNormalizedSelectedSmellAmount >= m_fFirstStarSmellAmount;
         bool bOldSecondStar = m_fOldNormalizedSelectedSmellAmount >= m_fSecondStarSmellAmount;
         bool bOldThirdStar = m_fOldNormalizedSelectedSmellAmount >= m_fThirdStarSmellAmount;

         bool bCurrentFirstStar = m_rPathManager.NormalizedSelectedSmellAmount >= m_fFirstStarSmellAmount;
         bool bCurrentSecondStar = m_rPathManager.NormalizedSelectedSmellAmount >= m_fSecondStarSmellAmount;
         bool bCurrentThirdStar = m_rPathManager.NormalizedSelectedSmellAmount >= m_fThirdStarSmellAmount;
         
         CM_GUITexture rFirstStarTexture = (bCurrentFirstStar) ?
            m_rStarEnabledTexture : m_rStarDisabledTexture;
            
         CM_GUITexture rSecondStarTexture = (bCurrentSecondStar) ?
            m_rStarEnabledTexture : m_rStarDisabledTexture;
            
         CM_GUITexture rThirdStarTexture = (bCurrentThirdStar) ?
            m_rStarEnabledTexture : m_rStarDisabledTexture;
         
         CM_Utils.SFXId eSFXId = CM_Utils.SFXId.SFX_NONE;

         // One sound plays per frame, however many stars change. Its direction comes from whether
         // the selected amount fell (go-off) or rose (go-on).
         if(bCurrentFirstStar != bOldFirstStar ||
            bCurrentSecondStar != bOldSecondStar ||
            bCurrentThirdStar != bOldThirdStar)
         {
            eSFXId = (m_rPathManager.NormalizedSelectedSmellAmount < m_fOldNormalizedSelectedSmellAmount)
               ? CM_Utils.SFXId.SFX_HUD_SMELLBAR_STAR_GO_OFF : CM_Utils.SFXId.SFX_HUD_SMELLBAR_STAR_GO_ON;
            CM_AudioManager.Instance.PlaySoundAtPoint( eSFXId, Vector2.zero);
         }
         
         //PlaySFX
         if(m_rPathManager.NormalizedSelectedSmellAmount == 0.0f && m_fOldNormalizedSelectedSmellAmount > 0.0f)
         {
            // Plays only on the frame the selected amount first reaches exactly zero, because the
            // previous amount must still be above zero.
            CM_AudioManager.Instance.PlaySoundAtPoint( CM_Utils.SFXId.SFX_HUD_EMPTY, Vector2.zero);
         }
         //Bar Logic
         float fTouchAreaPercentage = 1.2f; // Establishes that an X percentage of the bar height will be detecting touches 
         // fTouchAreaPercentage always widens the bar's cross axis. Along the bar the margin
         // factor is 1.2 only on mouse and keyboard, and 1.0 on other platforms.
         float fTouchMarginScaleFactor = (CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD)
            ? fTouchAreaPercentage : 1.0f;
         
         if(CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT)
         {
            m_rectTouchArea.width = m_rectBarForeground.width * fTouchAreaPercentage;
            // In portrait the area covers the unfilled span from the actual marker up to the top.
            // Example: actual y 250, top y 100, factor 1.2 gives height 180, centred at y 175.
            m_rectTouchArea.height = (ActualSmellMarkerPosition.y - TotalSmellMarkerPosition.y) * fTouchMarginScaleFactor;
            m_rectTouchArea.center = new Vector2(m_rectBarForeground.center.x, (TotalSmellMarkerPosition.y + ActualSmellMarkerPosition.y) * 0.5f);
         }
         else
         {
            // Landscape mirrors portrait: the area spans from the actual marker right to xMax,
            // centred midway and scaled by the margin factor.
            m_rectTouchArea.width = (TotalSmellMarkerPosition.x - ActualSmellMarkerPosition.x) * fTouchMarginScaleFactor;
            m_rectTouchArea.height = m_rectBarForeground.height * fTouchAreaPercentage;
            m_rectTouchArea.center = new Vector2((TotalSmellMarkerPosition.x + ActualSmellMarkerPosition.x) * 0.5f, m_rectBarForeground.center.y);
         }
         // With a gamepad active, the touch state machine is skipped and the bar state is forced
         // to idle. A half-finished drag therefore ends as soon as the gamepad becomes the active
         // device.
         if(CM_InputManager.ActiveDevice == CM_Utils.PlatformFamily.FAMILY_GAMEPAD)
         {
            if(CM_InputManager.IsTriggerMoving && m_rPathManager.CanUndo)
            {
               // Trigger input is added to the current ratio instead of replacing it, and only
               // while the path manager reports CanUndo.
               m_rPathManager.ConsumedSmellActualRatio += CM_InputManager.GamepadTriggerValue;
               m_CurrentValue = CM_GUIComponent.Values.VALUE_ACTIVE;
            }
            else
            {
               m_CurrentValue = CM_GUIComponent.Values.VALUE_INACTIVE;
            }
            m_eCurrentBarState = BarState.BAR_IDLE;
         }
         else
         {
            switch(m_eCurrentBarState)
            {
               case BarState.BAR_IDLE:
               {
                  // Works on a copy, so the tutorial narrowing below does not change
                  // m_rectTouchArea.
                  Rect rTouchArea = new Rect(m_rectTouchArea);
                  
                  // On TUTORIAL_UNDO levels a drag can only start on a band
                  // m_fTouchRange*ScaleFactor long, centred on the selected marker, with the full
                  // cross size of the normal area.
                  if(CM_SceneData.m_WorldsLevelsData[CM_AppDataManager.Instance().CurrentWorld][CM_AppDataManager.Instance().CurrentLevel].m_eTutorialName == TutorialName.TUTORIAL_UNDO)
                  {
                     if(CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT)
                     {
                        rTouchArea.width = m_rectTouchArea.width;
                        rTouchArea.height = m_fTouchRange * CM_Utils.ScaleFactor;
                        rTouchArea.center = new Vector2(m_rectTouchArea.center.x, SelectedSmellMarkerPosition.y);
                     }
                     else
                     {
                        rTouchArea.width = m_fTouchRange * CM_Utils.ScaleFactor;
                        rTouchArea.height = m_rectTouchArea.height;
                        rTouchArea.center = new Vector2(SelectedSmellMarkerPosition.x, m_rectTouchArea.center.y);
                     }   
                  }
                  // A drag starts only when undo is possible, a touch is down, and the pointer is
                  // inside the area. Later drag frames skip this test, so the finger may leave the
                  // area.
                  if(m_rPathManager.CanUndo && CM_InputManager.IsTouching && 
                     rTouchArea.Contains(CM_InputManager.PointerPosition_v2))
                  {
                     m_eCurrentBarState = BarState.BAR_DRAGGING;
                     m_CurrentValue = CM_GUIComponent.Values.VALUE_ACTIVE;
                  }
                  break;
               }
               case BarState.BAR_DRAGGING:
               {
                  if(CM_InputManager.IsTouching)
                  {
                     float fOldCoord = 0;
                     float fMaxCoord = 0.0f;
                     float fNewCoord = 0.0f;
                  
                     if(CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT)
                     {
                        // The GUI y coordinates are subtracted from ScreenHeight to put them on
                        // the same axis as PointerPosition.y, so a larger value means higher on
                        // the screen.
                        fOldCoord = CM_Utils.ScreenHeight - ActualSmellMarkerPosition.y;
                        fMaxCoord = CM_Utils.ScreenHeight - TotalSmellMarkerPosition.y;
                        fNewCoord = CM_InputManager.PointerPosition.y;
                     }
                     else
                     {
                        fOldCoord = m_rectBarForeground.x + m_rectBarForeground.width * m_rPathManager.NormalizedActualSmellAmount;
                        fMaxCoord = m_rectBarForeground.xMax;
                        fNewCoord = CM_InputManager.PointerPosition.x;
                     }
                  
                     // The pointer is clamped between the actual marker and the full end. Dragging
                     // past the actual marker therefore cannot push the ratio above 1.
                     if(fNewCoord < fOldCoord)
                     {
                        fNewCoord = fOldCoord;
                     }
                  
                     else if(fNewCoord > fMaxCoord)
                     {
                        fNewCoord = fMaxCoord;
                     }
                     // Gives 1 at the actual marker and 0 at the full end. Example: old 300, max
                     // 700, pointer 500 gives |500 - 700| / (700 - 300) = 0.5.
                     m_rPathManager.ConsumedSmellActualRatio = Mathf.Abs((fNewCoord - fMaxCoord) / (fMaxCoord - fOldCoord));
                     m_CurrentValue = CM_GUIComponent.Values.VALUE_ACTIVE;
                  }

                  else
                  {
                     // Releasing the touch ends the drag; the ratio keeps the last value written
                     // while dragging.
                     m_eCurrentBarState = BarState.BAR_IDLE;
                     m_CurrentValue = CM_GUIComponent.Values.VALUE_INACTIVE;
                  }
                  
                  break;
               }
      

            }
         }
        
         //Draw background
         m_rBarBackgroundTexture.UpdateAndDraw(m_backgroundBarPos, false, true); 
         
         //Draw the draw quantity visual reference
         if(m_rDrawAlphaInterpolator.CurrentValue > 0.0f)
         {
            // GUI.color tints every later GUI draw, so it is set to white again after each layer
            // that uses alpha.
            GUI.color = new Color(1.0f, 1.0f, 1.0f, m_rDrawAlphaInterpolator.CurrentValue);
            
            if(CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT)
            {
               // In portrait the draw rect is moved down by the empty fraction of the texture
               // height, and the fraction shown is passed as the second rect. The fill grows
               // upward from the bar's bottom.
               m_rBarDrawTexture.UpdateAndDrawSmellbar( new Rect(m_rectBarForeground.x, m_rectBarForeground.y + ((1.0f - m_fDrawNormalizedSmellAmount) * m_rBarDrawTexture.ScaledTextureSize.y), 
                                                        m_rectBarForeground.width, m_rectBarForeground.height), new Rect(0.0f, 0.0f, 1.0f, m_fDrawNormalizedSmellAmount), false, true);   
            }
            else
            {
               m_rBarDrawTexture.UpdateAndDrawSmellbar(new Rect(m_rectBarForeground.x, m_rectBarForeground.y, m_rectBarForeground.width, m_rectBarForeground.height), new  Rect(0.0f, 0.0f, m_fDrawNormalizedSmellAmount, 1.0f), false, true); 
            }
            GUI.color = Color.white;
         }
         
         //Draw the selected quantity semi-transparent
         if(m_rPathManager.NormalizedSelectedSmellAmount > m_rPathManager.NormalizedActualSmellAmount)
         {
            // The selected fill is drawn at 0.8 alpha, only when it goes past the actual amount,
            // and before the actual fill so the actual fill covers the overlapping part.
            GUI.color = new Color(1.0f, 1.0f, 1.0f, 0.8f);
            
            if(CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT)
            {
               m_rCurrentBarForegroundTexture.UpdateAndDrawSmellbar( new Rect(m_rectBarForeground.x, m_rectBarForeground.y + ((1.0f - m_rPathManager.NormalizedSelectedSmellAmount) * m_rCurrentBarForegroundTexture.ScaledTextureSize.y), 
               m_rectBarForeground.width, m_rectBarForeground.height), new Rect(0.0f, 0.0f, 1.0f, m_rPathManager.NormalizedSelectedSmellAmount), false, true);   
            }
            else
            {
               m_rCurrentBarForegroundTexture.UpdateAndDrawSmellbar( new Rect(m_rectBarForeground.x, m_rectBarForeground.y, m_rectBarForeground.width, m_rectBarForeground.height),
                  new  Rect(0.0f, 0.0f, m_rPathManager.NormalizedSelectedSmellAmount, 1.0f), false, true); 
            }
            GUI.color = Color.white;
         }
         
         // The actual fill is drawn opaque over the selected fill. It is skipped at zero, leaving
         // only the background and any semi-transparent layers.
         if(m_rPathManager.NormalizedActualSmellAmount > 0.0f)
         {
            if(CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT)
            {
               m_rCurrentBarForegroundTexture.UpdateAndDrawSmellbar( new Rect(m_rectBarForeground.x, m_rectBarForeground.y + ((1.0f - m_rPathManager.NormalizedActualSmellAmount) * m_rCurrentBarForegroundTexture.ScaledTextureSize.y), 
               m_rectBarForeground.width, m_rectBarForeground.height), new Rect(0.0f, 0.0f, 1.0f, m_rPathManager.NormalizedActualSmellAmount), false, true);   
            }
            else
            {
               m_rCurrentBarForegroundTexture.UpdateAndDrawSmellbar( new Rect(m_rectBarForeground.x, m_rectBarForeground.y, m_rectBarForeground.width, m_rectBarForeground.height), new  Rect(0.0f, 0.0f, m_rPathManager.NormalizedActualSmellAmount, 1.0f), false, true); 
            } 
         }
         
          
         //Draw stars
         rFirstStarTexture.UpdateAndDraw(m_v2FirstStarPos, false, true);
         // Stars are drawn last so they sit above every bar layer; their textures were picked
         // earlier from this frame's selected amount.
         rSecondStarTexture.UpdateAndDraw(m_v2SecondStarPos, false, true);
         rThirdStarTexture.UpdateAndDraw(m_v2ThirdStarPos, false, true);
         
         

         
      }
      // Advanced on every call, even when the component is off, so a fade that started keeps
      // running on Time.time.
      m_rDrawAlphaInterpolator.Update(Time.time);
      // These two assignments must stay at the end of the method: the transition checks and star
      // comparisons above read them as the previous call's values.
      m_eOldTouchMode = eTouchMode;
      m_fOldNormalizedSelectedSmellAmount = m_rPathManager.NormalizedSelectedSmellAmount;
   }
   
}
