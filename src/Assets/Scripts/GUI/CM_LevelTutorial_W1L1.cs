/*
 * Runs a scripted tutorial for one level as a state machine that moves from intro, to a help
 * image, to drawing a line, to pressing play, to play. FixedUpdate first advances the base class
 * and the embedded CM_SamplePathTutorial, then runs the update method for the current state. Those
 * update methods only request a change by setting NextState. ChangeState then applies the request,
 * runs the matching Initialize method and clears the request. Update methods set the show flags
 * and timestamps that OnGUI reads to start, stop and draw the right, wrong and press-button
 * feedback textures.
 */
using UnityEngine;
using System.Collections.Generic;

public class CM_LevelTutorial_W1L1 : CM_BaseLevelTutorial
{
    /// <summary>
    /// Values double as row indices into m_mHUDComponentsStatus, so STATE_COUNT must equal the
    /// number of rows. STATE_NONE marks "no change requested" and has no row.
    /// </summary>
    private enum States
    {
        STATE_NONE = -1,        
        STATE_INTRO = 0,
        STATE_HELPIMAGE,
        STATE_DRAW_LINE,
        STATE_PRESS_PLAY,
        STATE_PLAY,
        STATE_COUNT
    };
    private CM_SamplePathTutorial m_rSamplePathTutorial = null;
    /// <summary>
    /// Seconds of fixed time between the sample path entering validation and the wrong/right
    /// decision being made.
    /// </summary>
    private float m_fEnterWrongTimeLength = 0.5f;
    /// <summary>
    /// A negative value means the wrong-feedback timer is not running; UpdateDrawLineState tests
    /// both &lt; 0 and &gt; 0 against it.
    /// </summary>
    private float m_fEnterWrongTimeStamp = -1.0f;

    /// <summary>
    /// Stays negative until the start-edit message arrives in the intro. After that it is a
    /// fixedTime deadline.
    /// </summary>
    private float m_fHelpImageDelay = -1.0f;

    private bool m_bShowRightTexture;
    private CM_GUITexture m_rRightTexture = null;
    private bool m_bShowWrongTexture;
    private CM_GUITexture m_rWrongTexture = null;
    private bool m_bShowPressButton;
    /// <summary>
    /// Compared against Time.time in OnGUI, unlike the other timers, which use Time.fixedTime.
    /// </summary>
    private float m_fShowPressButtonDelay;
    private CM_GUITexture m_rPressTexture = null;

    /// <summary>
    /// Tile coordinates handed to CM_SamplePathTutorial as two groups. The start group covers x
    /// 0..5 and y 0..7 except (1,0) and (1,1), giving 46 tiles. The goal group is the single tile
    /// (1,1).
    /// </summary>
    private static readonly Vector3[][] m_svSamplePathTiles = new Vector3[][]
    {
        // START POINT
        new Vector3[] 
        { 
            new Vector3(0, 0, 0f),
            new Vector3(2f, 0, 0f),
            new Vector3(3f, 0, 0f),
            new Vector3(4f, 0, 0f),
            new Vector3(5f, 0, 0f),
            new Vector3(0, 1f, 0f),
            new Vector3(2f, 1f, 0f),
            new Vector3(3f, 1f, 0f),
            new Vector3(4f, 1f, 0f),
            new Vector3(5f, 1f, 0f),
            new Vector3(0, 2f, 0f),
            new Vector3(1f, 2f, 0f),
            new Vector3(2f, 2f, 0f),
            new Vector3(3f, 2f, 0f),
            new Vector3(4f, 2f, 0f),
            new Vector3(5f, 2f, 0f),
            new Vector3(0, 3f, 0f),
            new Vector3(1f, 3f, 0f),
            new Vector3(2f, 3f, 0f),
            new Vector3(3f, 3f, 0f),
            new Vector3(4f, 3f, 0f),
            new Vector3(5f, 3f, 0f),
            new Vector3(0, 4f, 0f),
            new Vector3(1f, 4f, 0f),
            new Vector3(2f, 4f, 0f),
            new Vector3(3f, 4f, 0f),
            new Vector3(4f, 4f, 0f),
            new Vector3(5f, 4f, 0f),
            new Vector3(0, 5f, 0f),
            new Vector3(1f, 5f, 0f),
            new Vector3(2f, 5f, 0f),
            new Vector3(3f, 5f, 0f),
            new Vector3(4f, 5f, 0f),
            new Vector3(5f, 5f, 0f),
            new Vector3(0, 6f, 0f),
            new Vector3(1f, 6f, 0f),
            new Vector3(2f, 6f, 0f),
            new Vector3(3f, 6f, 0f),
            new Vector3(4f, 6f, 0f),
            new Vector3(5f, 6f, 0f),
            new Vector3(0, 7f, 0f),
            new Vector3(1f, 7f, 0f),
            new Vector3(2f, 7f, 0f),
            new Vector3(3f, 7f, 0f),
            new Vector3(4f, 7f, 0f),
            new Vector3(5f, 7f, 0f)
        },

        // GOAL POINT
        new Vector3[] 
        { 
            new Vector3(1f, 1f, 0f)
        }
    };

    /// <summary>
    /// Fourteen points passed to CM_SamplePathTutorial, running from (3,-5) to about (-3.05,4.69),
    /// all at z -0.05.
    /// </summary>
    private static readonly Vector3[] m_svSamplePathPoints = new Vector3[] 
    { 
                        new Vector3(3.0000f, -5.0000f, -0.05f),
                        new Vector3(2.970386f, -4.000439f, -0.05f),
                        new Vector3(2.989926f, -3.000629f, -0.05f),
                        new Vector3(2.791759f, -2.020461f, -0.05f),
                        new Vector3(2.239494f, -1.186793f, -0.05f),
                        new Vector3(1.435166f, -0.5926077f, -0.05f),
                        new Vector3(0.54243f, -0.1420272f, -0.05f),
                        new Vector3(-0.3582479f, 0.2924601f, -0.05f),
                        new Vector3(-1.273767f, 0.6947345f, -0.05f),
                        new Vector3(-2.127912f, 1.214769f, -0.05f),
                        new Vector3(-2.740386f, 2.00526f, -0.05f),
                        new Vector3(-3.017664f, 2.966049f, -0.05f),
                        new Vector3(-3.051849f, 3.965465f, -0.05f),
                        new Vector3(-3.0523f, 4.685801f, -0.05f) };

    /// <summary>
    /// Builds the HUD status table with one row per state and one column per HUD component. The
    /// inner arrays therefore need exactly NAME_COUNT (10) entries. Relative to the all-on intro
    /// row, the first column is disabled only while drawing, the second only in play, and the last
    /// from help image through press play.
    /// </summary>
    public CM_LevelTutorial_W1L1(CM_Level rGameLevel) : base(rGameLevel)
    {
        // States default
        NextState = (int)States.STATE_INTRO;        

        // HUD components status (this information will be used in the HUD)
        m_mHUDComponentsStatus = new CM_GUIComponent.States[(int)States.STATE_COUNT, (int)CM_LevelHUD.NameComponents.NAME_COUNT]
        {
			// STATE_INTRO
	        {
                CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
			    CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
				CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
            },
            // STATE_HELPIMAGE
			{
                CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
			    CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
				CM_GUIComponent.States.STATE_ON,
				CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_DISABLED,
            },
            // STATE_DRAW_LINE
			{
                CM_GUIComponent.States.STATE_DISABLED,
                CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
			    CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
				CM_GUIComponent.States.STATE_ON,
				CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_DISABLED,
            },

            // STATE_PRESS_PLAY
			{
                CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
			    CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
				CM_GUIComponent.States.STATE_ON,
				CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_DISABLED,
            },

            // STATE_PLAY
			{
                CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_DISABLED,
                CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
			    CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
				CM_GUIComponent.States.STATE_ON,
				CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
                CM_GUIComponent.States.STATE_ON,
		    }
        };
        
        // The initial value is overwritten by both branches below. Mouse and keyboard platforms
        // get pen feedback, and every other platform family gets finger feedback.
        CM_FeedbackGenerator.FeedbackName eFeedback = CM_FeedbackGenerator.FeedbackName.FEED_PEN;
        if (CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD)
        {
            eFeedback = CM_FeedbackGenerator.FeedbackName.FEED_PEN;
        }
        else
        {
            eFeedback = CM_FeedbackGenerator.FeedbackName.FEED_FINGER;
        }

        // The sample path tutorial is created once and reused. Each state switches it between OFF,
        // VALIDATE and IDLE through its NextState.
        m_rSamplePathTutorial = new CM_SamplePathTutorial(rGameLevel, m_svSamplePathTiles, m_svSamplePathPoints, false, true, eFeedback, true);

        m_bShowRightTexture = false;
        // All three feedback textures start hidden. OnGUI plays or stops them according to the
        // matching m_bShow flags.
        m_rRightTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HINT_RIGHTACTION], 28, 30, false, 0.0f);

        m_bShowWrongTexture = false;
        m_rWrongTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HINT_WRONGACTION], 27, 30, false, 0.0f);

        m_bShowPressButton = false;
        m_rPressTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HINT_PRESSBUTTON], 33, 20, true, 0.0f);

	    // The hint menu is driven by hand: Update and OnGUI forward to it, and the help image
	    // state enables it.
	    m_rHintMenu = new CM_HintMenu();
    }

    /// <summary>
    /// Deleted points are never shown in this tutorial level.
    /// </summary>
    public override bool CanShowDeletedPoints
    {
        get { return false; }
    }

    /// <summary>
    /// Only STATE_DRAW_LINE falls through to the default, so it is the one state that allows
    /// drawing. STATE_NONE and STATE_COUNT would also return true.
    /// </summary>
    public override bool CanDraw
    {
        get 
        {
            bool bCanDraw = true;

            switch ((States)CurrentState)
            {
                case States.STATE_INTRO:
                case States.STATE_HELPIMAGE:
                case States.STATE_PRESS_PLAY:
                case States.STATE_PLAY:
                {
                    bCanDraw = false;
                }
                break;
                default:
                {
                    bCanDraw = true;
                }
                break;
            }

            return bCanDraw;  
        }
    }

    /// <summary>
    /// Tracing is never allowed in this level.
    /// </summary>
    public override bool CanTrace
    {
        get { return false; }
    }

    /// <summary>
    /// Mirrors CanDraw: undo is available only while the player is drawing the line.
    /// </summary>
    public override bool CanUndo
    {
        get 
        {
            bool bCanUndo = true;

            switch ((States)CurrentState)
            {
                case States.STATE_INTRO:
                case States.STATE_HELPIMAGE:
                case States.STATE_PRESS_PLAY:
                case States.STATE_PLAY:
                {
                    bCanUndo = false;
                }
                break;
                default:
                {
                    bCanUndo = true;
                }
                break;
            }

            return bCanUndo;            
        }
    }

    /// <summary>
    /// This tutorial always reports that a screenshot is used.
    /// </summary>
    public override bool ScreeenshotUsed
    {
        get { return true; }
    }

    #region Intro state
    /// <summary>
    /// Turns the sample path off and clears every feedback flag, so nothing from an earlier pass
    /// remains on screen.
    /// </summary>
    private void InitializeIntroState()
    {
        if (m_rSamplePathTutorial != null)
        {
            m_rSamplePathTutorial.NextState = CM_SamplePathTutorial.States.STATE_OFF;
        }

        m_bShowRightTexture = false;
        m_bShowWrongTexture = false;
        m_bShowPressButton = false;
    }

    private void UpdateIntroState()
    {
        // Schedules the help image one second of fixed time after the edit phase starts. For
        // example, a message at fixedTime 3.0 sets the deadline to 4.0, and the check below
        // switches state on the first step at or after 4.0.
        if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
        {
            m_fHelpImageDelay = Time.fixedTime + 1.0f;
        }

        // Check for ok 
        if (m_fHelpImageDelay >= 0 && Time.fixedTime >= m_fHelpImageDelay)
        {
            NextState = (int)States.STATE_HELPIMAGE;
        }
    }
    #endregion

    #region HelpImage state
    /// <summary>
    /// Enabling the hint menu shows images 0 and 1. The update method waits for the menu to turn
    /// itself off.
    /// </summary>
    private void InitializeHelpImageState()
    {        
        // Show the help image                
        m_rHintMenu.SetImagesToShow(new int[] { 0, 1 });        
        m_rHintMenu.Enable = true;
    }

    /// <summary>
    /// The state advances as soon as the hint menu is no longer enabled.
    /// </summary>
    private void UpdateHelpImageState()
    {
        // Check for ok button
        if (!m_rHintMenu.Enable)
        {
            NextState = (int)States.STATE_DRAW_LINE;
        }
    }
    #endregion

    #region DrawLine state
    /// <summary>
    /// Puts the sample path into validation mode and resets both the feedback flags and the wrong
    /// timer to "not running".
    /// </summary>
    private void InitializeDrawLineState()
    {
        if (m_rSamplePathTutorial != null)
        {
            m_rSamplePathTutorial.NextState = CM_SamplePathTutorial.States.STATE_VALIDATE;
        }

        m_bShowRightTexture = false;
        m_bShowWrongTexture = false;
        m_bShowPressButton = false;
        m_fEnterWrongTimeStamp = -1.0f;
    }
    /// <summary>
    /// The branch order matters: a valid path wins over everything, active drawing cancels any
    /// pending wrong timer, entering validation starts the timer, and the last branch acts once the
    /// timer has expired.
    /// </summary>
    private void UpdateDrawLineState()
    {              
        // Check the path status
        if (m_rSamplePathTutorial != null)
        {
            // On a valid path, shows the right feedback and queues the press-button hint to appear
            // one second of Time.time later. It then requests PRESS_PLAY.
            if (m_rSamplePathTutorial.IsPathValid() == CM_SamplePathTutorial.CheckPath.PATH_VALID)
            {
                // Ok, we can go to the next state now
                m_bShowRightTexture = true;
                m_bShowWrongTexture = false;                
                m_bShowPressButton = true;
                m_fShowPressButtonDelay = Time.time + 1.0f;
                NextState = (int)States.STATE_PRESS_PLAY;
            }
            else if (m_rSamplePathTutorial.CurrentState == CM_SamplePathTutorial.States.STATE_DRAWING)
            {
                // Disable the current feedback
                m_bShowRightTexture = false;
                m_bShowWrongTexture = false;                
                m_bShowPressButton = false;
                m_fEnterWrongTimeStamp = -1.0f;
            }
            else if (m_rSamplePathTutorial.CurrentState == CM_SamplePathTutorial.States.STATE_VALIDATE && m_fEnterWrongTimeStamp < 0)
            {
                // Disable the current feedback
                m_bShowRightTexture = false;
                m_bShowWrongTexture = false;
                m_bShowPressButton = false;

                // Start the timer of wrong (red) state
                m_fEnterWrongTimeStamp = Time.fixedTime + m_fEnterWrongTimeLength;

                // Disable the next state, avoiding the erase of smell points
                m_rSamplePathTutorial.NextState = CM_SamplePathTutorial.States.STATE_IDLE;
            }
            else if (m_fEnterWrongTimeStamp > 0 && Time.fixedTime >= m_fEnterWrongTimeStamp)
            {
                List<CM_LevelObject> vObjectList = m_rGameLevel.GetLevelObjectsWithType(CM_LevelObject.Type.TYPE_MOUSE);
                float fRequiredSmell = m_rGameLevel.PathManager.GetRequiredSmell(m_rGameLevel.PathManager.ConnectionPoint.Point, ((CM_Rodent)vObjectList[0]).transform.position);
                // Once the wrong animation has shown its last frame, the drawn path is reset and
                // all feedback and the timer are cleared. This returns the player to a clean
                // attempt.
                if (m_bShowWrongTexture && m_rWrongTexture.LastFrame)
                {   
                    // Wrong state already finished. Erase the drawing and reset the visual feedback
                    m_rGameLevel.PathManager.Reset();
                    m_bShowRightTexture = false;
                    m_bShowWrongTexture = false;
                    m_bShowPressButton = false;
                    m_fEnterWrongTimeStamp = -1.0f;
                    m_rSamplePathTutorial.NextState = CM_SamplePathTutorial.States.STATE_IDLE;
                }
                else if (!m_bShowWrongTexture)
                {   
                    if (m_rGameLevel.PathManager.SelectedSmellAmount < fRequiredSmell || m_rSamplePathTutorial.IsPathValid() == CM_SamplePathTutorial.CheckPath.PATH_NOT_VALID)
                    {
                        // Show the wrong visual feedback
                        m_bShowRightTexture = false;
                        m_bShowWrongTexture = true;
                        m_bShowPressButton = false;
                    }
                    else
                    {                        
                        // Disable the visual feedback
                        m_bShowRightTexture = false;
                        m_bShowWrongTexture = false;
                        m_bShowPressButton = false;
                    }
                }
            }
        }

        // Check for the change state
        if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
        {
            NextState = (int)States.STATE_DRAW_LINE;
        }
    }
    #endregion
    
    #region PressPlay state
    /// <summary>
    /// Turns the sample path off, but leaves the right texture and press-button flags set by the
    /// valid path, so they keep showing.
    /// </summary>
    private void InitializePressPlayState()
    {
        if (m_rSamplePathTutorial != null)
        {
            m_rSamplePathTutorial.NextState = CM_SamplePathTutorial.States.STATE_OFF;
        }
    }
    /// <summary>
    /// Moves to play only when the run phase starts.
    /// </summary>
    private void UpdatePressPlayState()
    {
        // Check for ok pressed        
        if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null)
        {
            NextState = (int)States.STATE_PLAY;
        }
    }
    #endregion

    #region Play state
    /// <summary>
    /// Detaches the message handler on entering the final state. No state after this one checks for
    /// messages.
    /// </summary>
    private void InitializePlayState()
    {
        m_rMessageHandler.RemoveFromDispatcher();
    }

    private void UpdatePlayState()
    {
    }

    #endregion

    /// <summary>
    /// The play-button blink is never shown in this tutorial.
    /// </summary>
    public override bool CanShowPlayBlink()
    {
        return false;
    }

    /// <summary>
    /// The sample path is advanced before the state update. That way IsPathValid and CurrentState
    /// reflect this step when UpdateDrawLineState reads them.
    /// </summary>
    public override void FixedUpdate()
    {
        base.FixedUpdate();

        if (m_rSamplePathTutorial != null)
        {
            m_rSamplePathTutorial.FixedUpdate();
        }

        switch ((States)CurrentState)
        {            
            case States.STATE_INTRO:
            {   
                UpdateIntroState(); 
            }
            break;
            case States.STATE_HELPIMAGE:
            {
                UpdateHelpImageState(); 
            }
            break;
            case States.STATE_DRAW_LINE:
            {
                UpdateDrawLineState();
            }
            break;
            case States.STATE_PRESS_PLAY:
            {                
                UpdatePressPlayState();
            }
            break;
            case States.STATE_PLAY:
            {
                UpdatePlayState();
            }
            break;
            default:
            {
            }
            break;
        }
    }

    /// <summary>
    /// Frame-rate updates go only to the hint menu and the sample path. State logic runs in
    /// FixedUpdate.
    /// </summary>
    public override void Update()
    {
        base.Update();

	    if (m_rHintMenu!=null)
	    {		    
		    m_rHintMenu.Update();
	    }

        if (m_rSamplePathTutorial != null)
        {
            m_rSamplePathTutorial.Update();
        }
    }

    /// <summary>
    /// When a state has been requested, calls the base to switch to it and then runs the new
    /// state's initializer. Without the check at the top, each call would re-initialize the current
    /// state.
    /// </summary>
    public override void ChangeState()
    {
        if (NextState != (int)States.STATE_NONE) // If it has been asked for a state change...
        {
            base.ChangeState();

            switch ((States)CurrentState)
            {
                case States.STATE_INTRO:
                {   
                    InitializeIntroState(); 
                }
                break;
                case States.STATE_HELPIMAGE:
                {
                    InitializeHelpImageState(); 
                }
                break;
                case States.STATE_DRAW_LINE:
                {
                    InitializeDrawLineState();
                }
                break;
                case States.STATE_PRESS_PLAY:
                {
                    InitializePressPlayState();
                }
                break;
                case States.STATE_PLAY:
                {
                    InitializePlayState();
                }
                break;
                default:
                {
                }
                break;
            }

            // Init for the next iteration
            NextState = (int)States.STATE_NONE;
        }
    }

    /// <summary>
    /// The feedback textures are drawn only outside STATE_PLAY, so any feedback still playing is no
    /// longer drawn once play starts.
    /// </summary>
    public override void OnGUI()
    {
        base.OnGUI();

        if (m_rHintMenu != null)
        {
            m_rHintMenu.OnGUI();
        }

        if (CurrentState != (int)States.STATE_PLAY)
        {
            // Play and the sound start only when the flag is set and the texture is idle, so the
            // sound fires once per start rather than every GUI call.
            if (m_bShowRightTexture && !m_rRightTexture.IsPlaying)
            {
                m_rRightTexture.Play();
                CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_HUD_TUTORIAL_RESULT_RIGHT, Vector3.zero);
            }
            else if (!m_bShowRightTexture && m_rRightTexture.IsPlaying)
            {
                m_rRightTexture.Stop();
            }

            // A playing texture is advanced and drawn on every GUI call at the shared
            // action-result position.
            if (m_rRightTexture.IsPlaying)
            {
                m_rRightTexture.UpdateAndDraw(CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HINT_ACTIONRESULT), false, false);
            }

            // Uses the same screen slot as the right texture. The draw-line logic keeps at most
            // one of the two flags set.
            if (m_bShowWrongTexture && !m_rWrongTexture.IsPlaying)
            {
                m_rWrongTexture.Play();
                CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_HUD_TUTORIAL_RESULT_WRONG, Vector3.zero);
            }
            else if (!m_bShowWrongTexture && m_rWrongTexture.IsPlaying)
            {
                m_rWrongTexture.Stop();
            }

            if (m_rWrongTexture.IsPlaying)
            {
                m_rWrongTexture.UpdateAndDraw(CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HINT_ACTIONRESULT), false, false);
            }

            // Also waits for the one-second delay. For example, a path validated at Time.time 12.0
            // makes the hint appear from 13.0.
            if (m_bShowPressButton && !m_rPressTexture.IsPlaying && Time.time >= m_fShowPressButtonDelay)
            {
                m_rPressTexture.Play();
            }
            else if (!m_bShowPressButton && m_rPressTexture.IsPlaying)
            {
                m_rPressTexture.Stop();
            }

            if (m_rPressTexture.IsPlaying)
            {
                // Positions the press hint relative to the HUD play button by adding a scaled
                // offset to the button's position.
                m_rPressTexture.UpdateAndDraw(CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_PLAY) + 
                                              CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HINT_ANIM_PRESS_OFFSET), false, false);
            }
        }
    }
}
