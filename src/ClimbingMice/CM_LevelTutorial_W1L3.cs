/*
 * Runs this level's scripted tutorial as a state machine. Each state limits what the player may
 * do, which HUD parts are enabled and which hint graphics show. Update handlers, run from
 * FixedUpdate, set NextState when a condition is met. ChangeState then applies it by running the
 * matching initializer and clearing NextState back to STATE_NONE. The first part walks the player
 * through drawing a given path and pressing play; a lose restart instead opens on an image hint,
 * an optional smell-shift button hint and a check of a second, shorter sample path. Flags set by
 * the state routines are read in OnGUI, which starts, stops and draws the right, wrong and
 * press-button textures.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CM_LevelTutorial_W1L3 : CM_BaseLevelTutorial
{
    /// <summary>
    /// Values are compared as ints against CurrentState and NextState and index the rows of the HUD
    /// status table built in the constructor, so the order from STATE_INTRO at zero must match
    /// those rows; STATE_NONE at minus one means no transition is pending, and STATE_COUNT sizes
    /// the table.
    /// </summary>
    private enum States
    {
        STATE_NONE              = -0x1,
        STATE_INTRO             =  0x0,
        STATE_DRAW_LINE,
        STATE_PRESS_PLAY,
        STATE_PLAY,
        STATE_DRAW_STRONG_IMAGE,
        STATE_PRESS_SMELLSHIFT,
        STATE_DRAW_STRONG_LINE,
        STATE_PRESS_STRONG_PLAY,
        STATE_COUNT
    }
    
    /****************/
    /*  Attributes  */
    /****************/
    
    private CM_SamplePathTutorial   m_rSamplePath;
    
    /* Tutorial message handling */
    
    private bool                    m_bShowRightTexture;
    /// <summary>
    /// Paired with m_bShowRightTexture: state routines only set the flag, and OnGUI starts the
    /// texture with a sound when the flag is on and the texture is idle, or stops it when the flag
    /// is off.
    /// </summary>
    private CM_GUITexture           m_rRightTexture;
    private bool                    m_bShowWrongTexture;
    /// <summary>
    /// Besides being drawn by OnGUI, this texture is read in UpdateDrawLineState, whose LastFrame
    /// check lets the wrong message finish before the drawn trail is reset.
    /// </summary>
    private CM_GUITexture           m_rWrongTexture;
    
    /// <summary>
    /// Second sample path, built from ten points taken from the middle of the first point list and
    /// five single tiles; it is checked with IsSmellValid in the strong-line state rather than with
    /// IsPathValid.
    /// </summary>
    private CM_SamplePathTutorial   m_rSampleStrongPath;
    
    /* Press the button on the highlighted buttons */
    
    private bool                    m_bShowPressButton;
    /// <summary>
    /// Time.time value before which OnGUI holds back the press-button texture even while
    /// m_bShowPressButton is set; for example, set at 5.0 plus one second, the hint first appears
    /// on the first GUI pass at or after 6.0.
    /// </summary>
    private float                   m_fShowPressButtonDelay;
    private CM_GUITexture           m_rPressTexture;
    /// <summary>
    /// Screen position where the press texture is drawn, recomputed by each press initializer from
    /// a HUD button position plus the shared hint offset.
    /// </summary>
    private Vector3                 m_v3ButtonHintPos   = Vector3.zero;
    
    /* Left actions menu delay */
    private float                   m_fEnterDelaySliderTimeLength   = 1.0f; //seconds
    /// <summary>
    /// Fixed-time deadline for the draw-line check: a negative value means nothing is armed, and
    /// once armed the trail is judged only when Time.fixedTime reaches it; armed at 10.0 with a
    /// length of 1.0, judging starts at 11.0.
    /// </summary>
    private float                   m_fEnterDelaySliderTimeStamp    = -1.0f;
    
    /*****************/
    /*  Static data  */
    /*****************/
    
    /* First level - tiles */
    
    private static readonly Vector3[][] m_svSamplePathTiles =
        new Vector3[][]
        {
          	  new Vector3[]{new Vector3(4f,9f,0f)},
              new Vector3[]{new Vector3(4f,8f,0f)},
              new Vector3[]{new Vector3(4f,7f,0f)},
              new Vector3[]{new Vector3(4f,6f,0f)},
              new Vector3[]{new Vector3(4f,5f,0f)},
              new Vector3[]{new Vector3(4f,4f,0f)},
              new Vector3[]{new Vector3(4f,3f,0f)},
              new Vector3[]{new Vector3(4f,2f,0f)},
              new Vector3[]{new Vector3(4f,1f,0f)}
        };
    
    /* First level - points */
    
    private static readonly Vector3[] m_svSamplePathPoints = 
        new Vector3[]
        {
          	new Vector3(1.0f, -8.0f, -0.05f),
            new Vector3(1.080875f, -7.003276f, -0.05f),
            new Vector3(1.081691f, -6.003276f, -0.05f),
            new Vector3(1.081721f, -5.003276f, -0.05f),
            new Vector3(1.0085f, -4.005960f, -0.05f),
            new Vector3(0.9737142f, -3.006566f, -0.05f),
            new Vector3(0.9679889f, -2.006582f, -0.05f),
            new Vector3(0.9678751f, -1.006582f, -0.05f),
            new Vector3(1.044249f, -0.009502769f, -0.05f),
            new Vector3(1.166021f, 0.9830554f, -0.05f),
            new Vector3(1.167024f, 1.983055f, -0.05f),
            new Vector3(1.139812f, 2.982685f, -0.05f),
            new Vector3(1.061591f, 3.979621f, -0.05f),
            new Vector3(0.9977106f, 4.977578f, -0.05f),
            new Vector3(0.996357f, 5.977577f, -0.05f),
            new Vector3(0.996326f, 6.977577f, -0.05f),
            new Vector3(1.050136f, 7.976129f, -0.05f),
            new Vector3(1.110191f, 8.328711f, -0.05f)
        };
        
    /* Second level - tiles */
    
    private static readonly Vector3[][] m_svSampleStrongPathTiles =
        new Vector3[][]
        {
          	  new Vector3[]{new Vector3(4f,6f,0f)},
              new Vector3[]{new Vector3(4f,5f,0f)},
              new Vector3[]{new Vector3(4f,4f,0f)},
              new Vector3[]{new Vector3(4f,3f,0f)},
              new Vector3[]{new Vector3(4f,2f,0f)}
        };
    
    /* Second level - points */
    
    private static readonly Vector3[] m_svSampleStrongPathPoints =
        new Vector3[]
        {
            new Vector3(0.9679889f, -2.006582f, -0.05f),
            new Vector3(0.9678751f, -1.006582f, -0.05f),
            new Vector3(1.044249f, -0.009502769f, -0.05f),
            new Vector3(1.166021f, 0.9830554f, -0.05f),
            new Vector3(1.167024f, 1.983055f, -0.05f),
            new Vector3(1.139812f, 2.982685f, -0.05f),
            new Vector3(1.061591f, 3.979621f, -0.05f),
            new Vector3(0.9977106f, 4.977578f, -0.05f),
            new Vector3(0.996357f, 5.977577f, -0.05f),
            new Vector3(0.996326f, 6.977577f, -0.05f)
        };

    /*************************/
    /*  State-dependant API  */
    /*************************/
    
    /* Whether the player can draw rodent in this level */
    public override bool CanDraw
    {
       // Drawing is allowed in STATE_DRAW_LINE and STATE_DRAW_STRONG_LINE and for any value not
       // listed, such as STATE_NONE; every other named state blocks it.
       get
       {
         bool bRetVal = true;
         switch(CurrentState)
         {
            case (int)States.STATE_INTRO:
            case (int)States.STATE_PRESS_PLAY:
            case (int)States.STATE_PLAY:
            case (int)States.STATE_DRAW_STRONG_IMAGE:
            case (int)States.STATE_PRESS_SMELLSHIFT:
            case (int)States.STATE_PRESS_STRONG_PLAY:
               bRetVal = false;
               break;
            default:
               break;
         }
         return bRetVal;
       }
    }
    
    /* Whether the player can trace rodent as a path in this level */
    public override bool CanTrace
    {
       // Tracing is left on in STATE_PRESS_SMELLSHIFT and STATE_DRAW_STRONG_LINE and for unlisted
       // values; all other named states block it.
       get
       {
         bool bRetVal = true;
         switch(CurrentState)
         {
            case (int)States.STATE_INTRO:
            case (int)States.STATE_DRAW_LINE:
            case (int)States.STATE_PRESS_PLAY:
            case (int)States.STATE_PLAY:
            case (int)States.STATE_DRAW_STRONG_IMAGE:
            case (int)States.STATE_PRESS_STRONG_PLAY:
               bRetVal = false;
               break;
            default:
               break;
         }
         return bRetVal;
       }
    }
    
    /* Whether the player can use "undo" button in this level */
    public override bool CanUndo
    {
       // Among the named states only STATE_DRAW_LINE keeps undo, so undo is refused while the
       // strong line is being drawn.
       get
       {
         bool bRetVal = true;
         switch(CurrentState)
         {
            case (int)States.STATE_INTRO:
            case (int)States.STATE_PRESS_PLAY:
            case (int)States.STATE_PLAY:
            case (int)States.STATE_DRAW_STRONG_IMAGE:
            case (int)States.STATE_PRESS_SMELLSHIFT:
            case (int)States.STATE_DRAW_STRONG_LINE:
            case (int)States.STATE_PRESS_STRONG_PLAY:
               bRetVal = false;
               break;
            default:
               break;
         }
         return bRetVal;
       }
    }
    
    /* Whether we draw full screen screenshot of the game for performance and visual reasons */
    public override bool ScreeenshotUsed
    {
        // Fixed for this level, whatever the tutorial state.
        get
        {
            return true;
        }
    }
    
    /* Don't show points which were deleted in this level */
    public override bool CanShowDeletedPoints
    {
		get
		{
			return false;
		}
	}

    /******************/
    /*  Constructor   */
    /******************/
    
    public CM_LevelTutorial_W1L3(CM_Level rGameLevel) : base(rGameLevel)
    {
        
        /* Start sequence of states */
        
        switch (CM_AppDataManager.Instance().RestartLevel)
        {
            // Normal entry starts at the intro; NextState is only queued here and takes effect
            // once ChangeState runs.
            case CM_AppDataManager.RestartType.RESTART_NONE:
            {
                NextState = (int)States.STATE_INTRO;
                break;
            }
            // After a replay the intro is skipped and the player goes straight back to drawing the
            // first line.
            case CM_AppDataManager.RestartType.RESTART_FROM_REPLAY:
            {
                NextState = (int)States.STATE_DRAW_LINE;
                break;
            }
            // After a lose the first part is skipped entirely and the tutorial opens on the
            // strong-smell image hint.
            case CM_AppDataManager.RestartType.RESTART_FROM_LOSE:
            {
                NextState = (int)States.STATE_DRAW_STRONG_IMAGE;
                break;
            }
            // Any other restart type queues no state here.
            default:
            {
                break;
            }
        }
        
        /* HUD segments available in each state */
        
        m_mHUDComponentsStatus = new CM_GUIComponent.States[(int)States.STATE_COUNT, (int)CM_LevelHUD.NameComponents.NAME_COUNT]
        {
            /* STATE_INTRO */               {CM_GUIComponent.States.STATE_ON,           CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,             CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON                 },
            /* STATE_DRAW_LINE */           {CM_GUIComponent.States.STATE_DISABLED,         CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,             CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_DISABLED               },
            /* STATE_PRESS_PLAY */          {CM_GUIComponent.States.STATE_ON,           CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,             CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_DISABLED               },
            /* STATE_PLAY */                {CM_GUIComponent.States.STATE_ON,           CM_GUIComponent.States.STATE_DISABLED,              CM_GUIComponent.States.STATE_ON,             CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON                 },
            /* STATE_DRAW_STRONG_IMAGE */   {CM_GUIComponent.States.STATE_ON,           CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,             CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_DISABLED               },
            /* STATE_PRESS_SMELLSHIFT */    {CM_GUIComponent.States.STATE_DISABLED,         CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,             CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON                 },
            /* STATE_DRAW_STRONG_LINE */    {CM_GUIComponent.States.STATE_DISABLED,         CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,             CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_DISABLED               },
            /* STATE_PRESS_STRONG_PLAY */   {CM_GUIComponent.States.STATE_ON,           CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,             CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON,                CM_GUIComponent.States.STATE_ON                 },
        };
        
        /* Create path instance for this level */
        
        CM_FeedbackGenerator.FeedbackName rFinger;
        // Pen feedback is chosen for the SPEN family and finger feedback for all others; the
        // choice only reaches the first sample path, since the strong path is always built with
        // finger feedback.
        if(CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_SPEN)
        {
            rFinger = CM_FeedbackGenerator.FeedbackName.FEED_PEN;
        }
        else
        {
            rFinger = CM_FeedbackGenerator.FeedbackName.FEED_FINGER;
        }
        
        // First sample path, nine single tiles in one column and eighteen points; the draw-line
        // routines drive its state, and the intro and strong-image initializers turn it off.
        m_rSamplePath   = new CM_SamplePathTutorial(rGameLevel, m_svSamplePathTiles, m_svSamplePathPoints, false, true, rFinger, true);
        
        /* Create path instance for strong smell */
        
        m_rSampleStrongPath   = new CM_SamplePathTutorial(rGameLevel, m_svSampleStrongPathTiles, m_svSampleStrongPathPoints, true, false, CM_FeedbackGenerator.FeedbackName.FEED_FINGER, false);
        
        /* Validate message texture */
        
        m_bShowRightTexture     = false;
        m_rRightTexture         = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HINT_RIGHTACTION], 28, 30);
        
        /* Error message texture */
        
        m_bShowWrongTexture     = false;
        m_rWrongTexture         = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HINT_WRONGACTION], 27, 30);
        
        /* Button texture */
        
        m_bShowPressButton      = false;
        // Unlike the two result textures, which share the action-result layout slot, this one is
        // drawn at m_v3ButtonHintPos so it can point at different buttons.
        m_rPressTexture         = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HINT_PRESSBUTTON], 33, 20, true);
        
        /* Hint menu */
        
        m_rHintMenu   = new CM_HintMenu();
    }

    /******************/
    /*  State engine  */
    /******************/
    
    /* Can we show blinking of PLAY button */
    public override bool CanShowPlayBlink()
    {
        // The play button never blinks in this level; the press-play states mark it with the press
        // texture instead.
        return false;
    }
    
    /// <summary>
    /// Ticks both sample paths before dispatching to the state handler, so each handler reads path
    /// states and validity as updated on this same tick; handlers only queue NextState and leave
    /// the switch itself to ChangeState.
    /// </summary>
    public override void FixedUpdate()
    {
        base.FixedUpdate();
        
        if (m_rSamplePath != null)
        {
            m_rSamplePath.FixedUpdate();
        }
        
        if (m_rSampleStrongPath != null)
        {
            m_rSampleStrongPath.FixedUpdate();
        }
            
        switch(CurrentState)
        {
            case (int)States.STATE_INTRO:
                UpdateIntroState();
                break;
            case (int)States.STATE_DRAW_LINE:
                UpdateDrawLineState();
                break;
            case (int)States.STATE_PRESS_PLAY:
                UpdatePressPlayState();
                break;
            case (int)States.STATE_PLAY:
                UpdatePlayState();
                break;
            case (int)States.STATE_DRAW_STRONG_IMAGE:
                UpdateDrawStrongImageState();
                break;
            case (int)States.STATE_PRESS_SMELLSHIFT:
                UpdatePressSmellShiftState();
                break;
            case (int)States.STATE_DRAW_STRONG_LINE:
                UpdateDrawStrongLineState();
                break;
            case (int)States.STATE_PRESS_STRONG_PLAY:
                UpdatePressStrongPlayState();
                break;
            default:
                break;
        }
    }
    
    /// <summary>
    /// Only the sample paths and the hint menu are updated here; all tutorial decisions are made in
    /// FixedUpdate.
    /// </summary>
    public override void Update()
    {
        base.Update();
        
        /* Update sample path */
        if (m_rSamplePath != null)
        {
                m_rSamplePath.Update();
        }
        
        /* Update strong sample path */
        if (m_rSampleStrongPath != null)
        {
                m_rSampleStrongPath.Update();
        }
        
        if (m_rHintMenu != null)
        {
            m_rHintMenu.Update();
        }
    }
    
    /* State engine */
    
    public override void ChangeState()
    {
        /* Check if game level should change state */
        
        if (NextState != (int)States.STATE_NONE)
        {
            base.ChangeState();
            
            // Dispatches on CurrentState as it stands after the base call, running the initializer
            // for the state just entered.
            switch(CurrentState)
            {
                case (int)States.STATE_INTRO:
                    InitializeIntroState();
                    break;
                case (int)States.STATE_DRAW_LINE:
                    InitializeDrawLineState();
                    break;
                case (int)States.STATE_PRESS_PLAY:
                    InitializePressPlayState();
                    break;
                case (int)States.STATE_PLAY:
                    InitializePlayState();
                    break;
                case (int)States.STATE_DRAW_STRONG_IMAGE:
                    InitializePressSmellShiftImageState();
                    break;
                case (int)States.STATE_PRESS_SMELLSHIFT:
                    InitializePressSmellShiftState();
                    break;
                case (int)States.STATE_DRAW_STRONG_LINE:
                    InitializeDrawStrongLineState();
                    break;
                case (int)States.STATE_PRESS_STRONG_PLAY:
                    InitializePressStrongPlayState();
                    break;
                default:
                    break;
            }
            // Clearing the request makes each initializer run once per transition; without it
            // every later call would rerun it, for example re-arming the press-button delay and
            // replaying the right-message sound.
            NextState = (int)States.STATE_NONE;
        }
    }
    
	/* Draw GUI overlay */
    
    public override void OnGUI()
    {
        base.OnGUI();
        
        /* Hint menu */
        
        if (m_rHintMenu != null)
        {
            m_rHintMenu.OnGUI();
        }
        
        /* Check whether we need to switch off tutorial messages */
        
        if (m_bShowRightTexture == true && m_rRightTexture.IsPlaying == false)
        {
            // This branch needs the texture idle, so the right-answer sound plays once per start
            // rather than on every GUI pass.
            m_rRightTexture.Play();
            CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_HUD_TUTORIAL_RESULT_RIGHT, Vector3.zero);
        }
        else if (m_bShowRightTexture == false && m_rRightTexture.IsPlaying == true)
        {
            m_rRightTexture.Stop();
        }
        
        /* Play messages if we need to */
        
        if (m_rRightTexture.IsPlaying == true)
        {
            // Right and wrong messages share the action-result slot; no state routine sets both
            // flags at once, so they do not overlap.
            m_rRightTexture.UpdateAndDraw(CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HINT_ACTIONRESULT), false, false);
        }
        
        if (m_bShowWrongTexture == true && m_rWrongTexture.IsPlaying == false)
        {
            m_rWrongTexture.Play();
            CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_HUD_TUTORIAL_RESULT_WRONG, Vector3.zero);
        }
        else if (m_bShowWrongTexture == false && m_rWrongTexture.IsPlaying == true)
        {
            m_rWrongTexture.Stop();
        }
        
        if (m_rWrongTexture.IsPlaying == true)
        {
            m_rWrongTexture.UpdateAndDraw(CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HINT_ACTIONRESULT), false, false);
        }
        
        /* Check whether we need to switch off "Press button" texture */
        
        if (m_bShowPressButton == true  && m_rPressTexture.IsPlaying == false && Time.time >= m_fShowPressButtonDelay)
        {
            // Reached only once m_fShowPressButtonDelay has passed; until then the flag stays set
            // and this check repeats on each GUI pass.
            m_rPressTexture.Play();
        }
        else if (m_bShowPressButton == false && m_rPressTexture.IsPlaying == true)
        {
            m_rPressTexture.Stop();
        }
        
        /* Play "Press button" texture if we need to */
        
        if (m_rPressTexture.IsPlaying == true)
        {
            // Drawn at the position computed by the current state's initializer, so the same
            // texture marks either the play or the smell-shift button.
            m_rPressTexture.UpdateAndDraw(m_v3ButtonHintPos, false, false);
        }
    }
    
    /********************/
    /*  Event handlers  */
    /********************/
    
    /* Force this level to save its custom start trail when starting edit phase */
    
    public override void ForceSaveTrail()
    {
        // Saves the first sample path's eighteen points as the level trail, the same points that
        // path was built from.
        m_rGameLevel.PathManager.SaveTrail(m_svSamplePathPoints);
    }
   
    /*****************************/
    /*  State-specific routines  */
    /*****************************/

    private void InitializeIntroState()
    {
        /* Stop all hints */
        if (m_rSamplePath != null)
        {
            // Both sample paths are sent to STATE_OFF so no path hint shows during the intro.
            m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_OFF;
        }
        if (m_rSampleStrongPath != null)
        {
            m_rSampleStrongPath.NextState = CM_SamplePathTutorial.States.STATE_OFF;
        }
        /* Right texture */
        m_bShowRightTexture     = false;
        /* Wrong texture */
        m_bShowWrongTexture     = false;
        /* Press texture */
        m_bShowPressButton      = false;
    }
    
    /// <summary>
    /// The intro ends only when the edit-phase start message arrives, handing control to the
    /// draw-line check.
    /// </summary>
    private void UpdateIntroState()
    {
        /* Play messages if we need to */
        if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
        {
            NextState = (int)States.STATE_DRAW_LINE;
        }
    }

    /// <summary>
    /// Only the first path is asked to validate here; the strong path is left as it is, and every
    /// hint flag and the delay are reset.
    /// </summary>
    private void InitializeDrawLineState()
    {
        /* Start hints */
        if (m_rSamplePath != null)
        {
            m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_VALIDATE;
        }

        /* Right texture */
        m_bShowRightTexture     = false;
        /* Wrong texture */
        m_bShowWrongTexture     = false;
        /* Press texture */
        m_bShowPressButton      = false;
        
        /* Left actions menu */
        m_fEnterDelaySliderTimeStamp    = -1.0f;
    }
    
    /// <summary>
    /// Branches are tried in order on each fixed tick: a valid path ends the state; while the
    /// sample path is drawing, hints are cleared and the delay disarmed; when it reaches
    /// STATE_VALIDATE, the one-second delay is armed and the path sent back to idle; once the delay
    /// expires, the trail is judged.
    /// </summary>
    private void UpdateDrawLineState()
    {
        if (m_rSamplePath != null)
        {
            // Checked first, so a valid path moves to STATE_PRESS_PLAY at once, even while a wrong
            // message or the delay is pending.
            if (m_rSamplePath.IsPathValid() == CM_SamplePathTutorial.CheckPath.PATH_VALID)
            {
                NextState = (int)States.STATE_PRESS_PLAY;
            }
            else if (m_rSamplePath.CurrentState == CM_SamplePathTutorial.States.STATE_DRAWING)
            {
                /* Right texture */
                m_bShowRightTexture     = false;
                /* Wrong texture */
                m_bShowWrongTexture     = false;
                /* Press texture */
                m_bShowPressButton      = false;
                
                /* Left actions menu */
                m_fEnterDelaySliderTimeStamp    = -1.0f;
            }
            else if (m_rSamplePath.CurrentState == CM_SamplePathTutorial.States.STATE_VALIDATE &&
                     m_fEnterDelaySliderTimeStamp < 0.0f)
            {
                /* Right texture */
                m_bShowRightTexture     = false;
                /* Wrong texture */
                m_bShowWrongTexture     = false;
                /* Press texture */
                m_bShowPressButton      = false;

                /* Left actions menu */
                m_fEnterDelaySliderTimeStamp    = Time.fixedTime + m_fEnterDelaySliderTimeLength;
                
                /* Focus on gameplay, not on tutorial */
                m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_IDLE;

            }
            else if (m_fEnterDelaySliderTimeStamp > 0.0f && Time.fixedTime >= m_fEnterDelaySliderTimeStamp)
            {
                /* Advanced check: Is player's trail correctly generates all expectable paths of the mouse and beam? */
                List<CM_LevelObject> svMice = m_rGameLevel.GetLevelObjectsWithType(CM_LevelObject.Type.TYPE_MOUSE);
                
                // Required smell is measured from the path manager's connection point to the first
                // mouse object's position, so the level must hold at least one mouse; the result
                // is compared below with the player's selected smell amount.
                float fRequiredSmell = m_rGameLevel.PathManager.GetRequiredSmell(m_rGameLevel.PathManager.ConnectionPoint.Point, svMice[0].transform.position);
                
                // Once the wrong message reaches its last frame, the drawn trail is reset and the
                // delay disarmed, so the player draws again and the VALIDATE branch can re-arm the
                // check; before that frame, ticks pass without change.
                if (m_bShowWrongTexture == true && m_rWrongTexture.LastFrame)
                {
                    m_rGameLevel.PathManager.Reset();
                    /* Right texture */
                    m_bShowRightTexture     = false;
                    /* Wrong texture */
                    m_bShowWrongTexture     = false;
                    /* Press texture */
                    m_bShowPressButton      = false;
                    
                    /* Left actions menu */
                    m_fEnterDelaySliderTimeStamp    = -1.0f;
                    
                    /* Focus on gameplay, not on tutorial */
                    m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_IDLE;
                }
                else if(m_bShowWrongTexture == false)
                {
                    // Too little selected smell or a trail the sample path rejects shows the wrong
                    // message; a selected amount of 2 against a required 3 fails even if the shape
                    // is accepted. Otherwise all hints stay cleared and the check repeats on each
                    // tick while the delay stays armed.
                    if (m_rGameLevel.PathManager.SelectedSmellAmount < fRequiredSmell ||
                        m_rSamplePath.IsPathValid() == CM_SamplePathTutorial.CheckPath.PATH_NOT_VALID)
                    {
                        /* Right texture */
                        m_bShowRightTexture     = false;
                        /* Wrong texture */
                        m_bShowWrongTexture     = true;
                        /* Press texture */
                        m_bShowPressButton      = false;
                    }
                    else
                    {
                        /* Right texture */
                        m_bShowRightTexture     = false;
                        /* Wrong texture */
                        m_bShowWrongTexture     = false;
                        /* Press texture */
                        m_bShowPressButton      = false;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Shows the right message at once and schedules the press hint over the play button one second
    /// later on Time.time, the clock OnGUI compares against.
    /// </summary>
    private void InitializePressPlayState()
    {
        /* Right texture */
        m_bShowRightTexture     = true;
        /* Wrong texture */
        m_bShowWrongTexture     = false;
        /* Press texture */
        m_fShowPressButtonDelay = Time.time + 1.0f; //1 second delay
        m_bShowPressButton      = true;
        /* Position of texture */
        Vector2 v2pos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_PLAY) + CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HINT_ANIM_PRESS_OFFSET);
        // Keeps the previous z and takes x and y from the play button position plus the shared
        // hint offset.
        m_v3ButtonHintPos = new Vector3(v2pos.x, v2pos.y, m_v3ButtonHintPos.z);
    }
    
    /// <summary>
    /// Leaves for STATE_PLAY only when the run-phase start message arrives.
    /// </summary>
    private void UpdatePressPlayState()
    {
        /* Play messages if we need to */
        if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null)
        {
            NextState = (int)States.STATE_PLAY;
        }
    }

    /// <summary>
    /// All hint graphics are cleared for the run; the sample paths are left in their current
    /// states.
    /// </summary>
    private void InitializePlayState()
    {
        /* Right texture */
        m_bShowRightTexture     = false;
        /* Wrong texture */
        m_bShowWrongTexture     = false;
        /* Press texture */
        m_bShowPressButton      = false;
    }
    
    /// <summary>
    /// No per-tick logic, and no handler in this class queues a state from here, so the tutorial
    /// stays in STATE_PLAY.
    /// </summary>
    private void UpdatePlayState()
    {
    }

    /// <summary>
    /// Runs on entering STATE_DRAW_STRONG_IMAGE, as mapped in ChangeState: turns off the first
    /// path, clears hints and opens the hint menu.
    /// </summary>
    private void InitializePressSmellShiftImageState()
    {
        /* Stop all path hints */
        if (m_rSamplePath != null)
        {
            m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_OFF;
        }
        /* Right texture */
        m_bShowRightTexture     = false;
        /* Wrong texture */
        m_bShowWrongTexture     = false;
        /* Press texture */
        m_bShowPressButton      = false;
        
        /* Images hint */
        int[] iImages = new int[1]{4}; /* Leave only strong images */
        // The hint menu is limited to the single listed image and enabled;
        // UpdateDrawStrongImageState waits for Enable to become false again.
        m_rHintMenu.SetImagesToShow(iImages);
        m_rHintMenu.Enable = true;
    }
    
    /// <summary>
    /// The menu closing is the only exit; mouse-and-keyboard platforms skip the smell-shift step
    /// and go straight to drawing the strong line, while the others wait for the smell-shift
    /// message first.
    /// </summary>
    private void UpdateDrawStrongImageState()
    {
        if (m_rHintMenu.Enable == false)
        {
            if (CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD)
            {
                NextState = (int)States.STATE_DRAW_STRONG_LINE;
            }
            else
            {
                NextState = (int)States.STATE_PRESS_SMELLSHIFT;
            }
        }
    }
    
    private void InitializePressSmellShiftState()
    {
        /* Right texture */
        m_bShowRightTexture     = false;
        /* Wrong texture */
        m_bShowWrongTexture     = false;
        /* Press texture */
        m_fShowPressButtonDelay = Time.time; 
        // The delay was set to the current time, so the hint over the smell-shift button appears
        // on the next GUI pass, unlike the one-second wait before the play hints.
        m_bShowPressButton      = true;
        /* Position of texture */
        Vector2 v2pos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_SMELLSHIFT) + CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HINT_ANIM_PRESS_OFFSET);
        m_v3ButtonHintPos = new Vector3(v2pos.x, v2pos.y, m_v3ButtonHintPos.z);
    }
    
    /// <summary>
    /// Leaves for the strong-line state once the smell-shift HUD message arrives.
    /// </summary>
    private void UpdatePressSmellShiftState()
    {
        /* Play messages if we need to */
        if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_HUD_SMELLSHIFT) != null)
        {
            NextState = (int)States.STATE_DRAW_STRONG_LINE;
        }
    }

    /// <summary>
    /// The strong path is started in idle rather than STATE_VALIDATE, unlike the first path in
    /// InitializeDrawLineState, and the delay is disarmed.
    /// </summary>
    private void InitializeDrawStrongLineState()
    {
        /* Start hints */
        if (m_rSampleStrongPath != null)
        {
            m_rSampleStrongPath.NextState = CM_SamplePathTutorial.States.STATE_IDLE;
        }

        /* Right texture */
        m_bShowRightTexture     = false;
        /* Wrong texture */
        m_bShowWrongTexture     = false;
        /* Press texture */
        m_bShowPressButton      = false;
        
        /* Left actions menu */
        m_fEnterDelaySliderTimeStamp    = -1.0f;
    }
    
    /// <summary>
    /// Passes as soon as the strong path reports valid smell; unlike the first line, there is no
    /// delay, wrong message or trail reset here, and a path found in STATE_VALIDATE is simply sent
    /// back to idle.
    /// </summary>
    private void UpdateDrawStrongLineState()
    {
        if (m_rSampleStrongPath != null)
        {
            if (m_rSampleStrongPath.IsSmellValid())
            {
                NextState = (int)States.STATE_PRESS_STRONG_PLAY;
            }
            else if (m_rSampleStrongPath.CurrentState == CM_SamplePathTutorial.States.STATE_VALIDATE)
            {
                /* Focus on gameplay, not on tutorial */
                m_rSampleStrongPath.NextState = CM_SamplePathTutorial.States.STATE_IDLE;
            }
        }
    }
    
    /// <summary>
    /// Follows InitializePressPlayState, showing the right message and the delayed press hint over
    /// play, but also turns the strong path off.
    /// </summary>
    private void InitializePressStrongPlayState()
    {
        /* Right texture */
        m_bShowRightTexture     = true;
        /* Wrong texture */
        m_bShowWrongTexture     = false;
        /* Press texture */
        m_fShowPressButtonDelay = Time.time + 1.0f; //1 second delay
        m_bShowPressButton      = true;
        /* Position of texture */
        m_rSampleStrongPath.NextState = CM_SamplePathTutorial.States.STATE_OFF;
        // The Vector2 sum is assigned directly, so the implicit conversion sets z to zero instead
        // of keeping the previous z as the other press initializers do.
        m_v3ButtonHintPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_PLAY) + CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HINT_ANIM_PRESS_OFFSET);
    }
    
    /// <summary>
    /// Ends in the same STATE_PLAY as the first part once the run-phase start message arrives.
    /// </summary>
    private void UpdatePressStrongPlayState()
    {
        /* Play messages if we need to */
        if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null)
        {
            NextState = (int)States.STATE_PLAY;
        }
    }
}
