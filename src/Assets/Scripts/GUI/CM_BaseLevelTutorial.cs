/*
 * Runs the tutorial overlay for a level. FixedUpdate first moves the requested state into the
 * current state, then reads game messages to track whether the last run failed; that flag gates an
 * undo hint and a blinking play button. While the level is idle, OnGUI draws the undo hint and up
 * to three timed hints: a play-button blink when the drawn path reaches the mouse's cell, a
 * pointing-up animation on mouse-and-keyboard platforms, and a zoom-in animation on touch
 * platforms. Hint timing is kept as Time.time stamps, where 0 means not started.
 * GetGUIComponentState looks up m_mHUDComponentsStatus by current state and HUD component.
 */
using UnityEngine;
using System.Collections.Generic;

public class CM_BaseLevelTutorial
{
    private TutorialName m_eTutorialName = TutorialName.TUTORIAL_BASE;

    /// <summary>
    /// int.MinValue marks no state; GetGUIComponentState returns STATE_NONE for it because its
    /// index check rejects negative states.
    /// </summary>
    private int m_iCurrentState = int.MinValue;
    private int m_iNextState = int.MinValue;

    private bool m_bShowPlayBlink;
    private readonly int m_iBlinkPlay_Iterations = 3;
    private int m_iBlinkPlay_CurrentIteration;
    private readonly float m_fBlinkPlay_VisibleTime = 0.15f;
    private readonly float m_fBlinkPlay_InvisibleTime = 0.15f;
    private readonly float m_fBlinkPlay_TimeBeforeReplay = 8.0f;
    /// <summary>
    /// Time.time when the current blink cycle began; 0 means no cycle is running, so the next idle
    /// OnGUI pass starts one.
    /// </summary>
    private float m_fBlinkPlay_StartAnimationTimeStamp;
    private Vector2 m_v2PlayBlinkTexturePos = Vector2.zero;
    private CM_GUITexture m_rPlayButtonBlinkTexture;

    private readonly int m_iPointUpIterations = 2;
    private readonly int m_iPointUpSingleLoopIterations = 3;
    private readonly int m_fPointUp_TotalFrames = 16;
    private readonly int m_fPointUp_FrameRate = 30;
    private readonly float m_fPointUp_TimeBeforeReplay = 1.0f;
    /// <summary>
    /// End time of the current drawn loop; it stays 0 until the first Play, which keeps the
    /// point-up drawing block in OnGUI from running before then.
    /// </summary>
    private float m_fPointUp_EndSingleLoopTimeStamp;
    private float m_fPointUp_RestartAnimTimeStamp;    
    private float m_fPointUp_ShutdownTimeStamp;
    private Vector2 m_v2PointUpTexturePos = Vector2.zero;
    private CM_GUITexture m_rPointUpTexture;

    /// <summary>
    /// The zoom-in hint waits until Time.time reaches this, three seconds after construction.
    /// </summary>
    private float m_fStartTime;

    private readonly int m_fZoomIn_TotalFrames = 26;
    private readonly int m_fZoomIn_FrameRate = 20;
    private bool m_bZoomInHintStarted;
    private CM_FloatInterpolator m_rBlinkInterpolator;
    private Vector2 m_vZoomInTexturePos = Vector2.zero;
    private CM_GUITexture m_rZoomInTexture;

    // HUD Components states in this tutorial
    protected CM_GUIComponent.States[,] m_mHUDComponentsStatus;    

    // Components
    protected CM_MessageHandler m_rMessageHandler;
    protected CM_HintMenu       m_rHintMenu;
    protected CM_Level          m_rGameLevel;

    /// <summary>
    /// True after the mouse hits an obstacle, or when the level was restarted after a loss; it
    /// suppresses the play blink and arms the undo hint.
    /// </summary>
    private bool m_bPlayFailed;

    // Undo Hint
    private bool m_bUndoHintShown;
    private CM_UndoHint m_rOrdinaryUndoHint;

    public CM_BaseLevelTutorial(CM_Level rGameLevel)
    {
        // The tutorial name is read from the scene data of the current world and level, so
        // CM_AppDataManager must already hold valid indices for both.
        m_eTutorialName = CM_SceneData.m_WorldsLevelsData[CM_AppDataManager.Instance().CurrentWorld][CM_AppDataManager.Instance().CurrentLevel].m_eTutorialName;

        m_rGameLevel = rGameLevel;
        m_iCurrentState = int.MinValue;
        m_iNextState = int.MinValue;		
		m_rGameLevel = rGameLevel;

        // Update play_blink texture
        m_v2PlayBlinkTexturePos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_PLAY);
        m_rPlayButtonBlinkTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_PLAY_HIGHLIGHTED]);

        // Update pointup texture
        m_v2PointUpTexturePos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_SNAPSHOT);
        m_v2PointUpTexturePos += CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HINT_ANIM_POINTUP_OFFSET);
        m_rPointUpTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HINT_POINTUP], m_fPointUp_TotalFrames, m_fPointUp_FrameRate, true, 0.0f);
        
        // Update zoom in texture
        m_rZoomInTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HINT_ZOOMIN], m_fZoomIn_TotalFrames, m_fZoomIn_FrameRate, true, 0.0f);
        m_vZoomInTexturePos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_SCREENCENTER);
        m_rBlinkInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_BLINK_AND_PAUSE);

        m_fStartTime = Time.time + 3.0f;
		
		// A restart after losing begins in the failed state, so the play blink stays off and the
		// undo hint can open at the next edit phase.
		if (CM_AppDataManager.Instance().RestartLevel == CM_AppDataManager.RestartType.RESTART_FROM_LOSE)
		{
			m_bPlayFailed = true;
		}

		// Created disabled; FixedUpdate enables it only after a failed run in the base tutorial.
		m_rOrdinaryUndoHint = new CM_UndoHint(m_rGameLevel,true);
		m_rOrdinaryUndoHint.Enable = false;

        // Game messages
        m_rMessageHandler = new CM_MessageHandler();
    }

    protected int CurrentState
    {
        get { return m_iCurrentState; }
    }

    /// <summary>
    /// Setting this requests a state, which takes effect at the next ChangeState and is then
    /// cleared to int.MinValue.
    /// </summary>
    protected int NextState
    {
        get { return m_iNextState; }
        set { m_iNextState = value; }
    }

    public CM_MessageHandler MessageHandler
    {
        get { return m_rMessageHandler; }
    }

    public virtual bool CanShowDeletedPoints
    {
        get { return true; }
    }

    public virtual bool CanDraw
    {
        get { return true; }
    }

    public virtual bool CanTrace
    {
        get { return true; }
    }

    public virtual bool CanUndo
    {
        get { return true; }
    }

    /// <summary>
    /// Both usage flags read the global app data and are virtual so a tutorial can report its own
    /// value; they gate the point-up and zoom-in hints.
    /// </summary>
    public virtual bool ScreeenshotUsed
    {
        get { return CM_AppDataManager.Instance().ScreeenshotUsed; }
    }

    public virtual bool ZoomUsed
    {
        get { return CM_AppDataManager.Instance().ZoomUsed; }
    }

    /// <summary>
    /// Reports false while no hint menu is assigned.
    /// </summary>
    public bool HintMenuEnabled
    {
        get 
        {
            bool bResult = false;

            if (m_rHintMenu != null)
            {
                bResult = m_rHintMenu.Enable;
            }

            return bResult; 
        }
    }

    public virtual bool CanShowPlayBlink()
    {
        // Default behaviour
        return !m_bPlayFailed;
    }

    /// <summary>
    /// ChangeState runs first, so a state requested during the previous tick is current before
    /// messages are handled.
    /// </summary>
    public virtual void FixedUpdate()
    {
        // Change state
        ChangeState();

        //we check the message that determined if the mouse failed
        if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_MOUSE_AGAINST_OBSTACLE) != null)
        {
            m_bPlayFailed = true;
        }

		// The undo hint opens once per failure: only in the base tutorial, at the start of an edit
		// phase after a failed run. m_bUndoHintShown blocks repeats until the next run phase
		// resets it.
		if ( m_eTutorialName == TutorialName.TUTORIAL_BASE && MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null && !m_bUndoHintShown && m_bPlayFailed)
		{
			m_rOrdinaryUndoHint.Enable = true;
            m_rOrdinaryUndoHint.Initialize();
			m_bUndoHintShown = true;
		}
			
		// Starting a run clears the failure and hides the undo hint, so a later failure can show
		// the hint again.
		if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null)
		{
			m_bPlayFailed = false;
            m_bUndoHintShown = false;
			m_rOrdinaryUndoHint.Enable = false;
		}

        // Once the player draws or traces in one of the _RIGHT touch modes, the failure is cleared
        // and CanShowPlayBlink can return true again.
        if (m_bPlayFailed)
        {
            if (m_rGameLevel.PathManager.TouchState == CM_PathManager.TouchMode.MODE_DRAWING_RIGHT || 
                m_rGameLevel.PathManager.TouchState == CM_PathManager.TouchMode.MODE_TRACING_RIGHT)
            {
                m_bPlayFailed = false;
            }
        }
    }

    public virtual void Update()
    {
		m_rOrdinaryUndoHint.Update();
	}
	
    /// <summary>
    /// Copies the request and clears it, so unless NextState is set again before the next call,
    /// CurrentState falls back to int.MinValue on the following tick.
    /// </summary>
    public virtual void ChangeState()
    {
        m_iCurrentState = m_iNextState;
        m_iNextState = int.MinValue;
    }

    /// <summary>
    /// The undo hint draws on every pass; the other hints draw only while the level is idle.
    /// </summary>
    public virtual void OnGUI()
    {
		m_rOrdinaryUndoHint.OnGUI();

        if (m_rGameLevel.CurrentState == (int)CM_Level.States.STATE_IDLE)
        {
            if (CanShowPlayBlink() && m_rGameLevel.CurrentState == (int)CM_Level.States.STATE_IDLE)
            {
                Vector3 v3MouseCell = Vector3.zero;

                // Only the first mouse's cell is used; with no mouse, the cell stays Vector3.zero.
                List<CM_LevelObject> vMouseList = m_rGameLevel.GetLevelObjectsWithType(CM_LevelObject.Type.TYPE_MOUSE);
                foreach (CM_Rodent pMouse in vMouseList)
                {
                    v3MouseCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(pMouse.transform.position);
                    break;
                }

                m_bShowPlayBlink = false;
                // Walks the smell-point list from StartPoint; the blink turns on if any point lies
                // in the mouse's cell, meaning the path reaches the mouse.
                for (CM_SmellPoint pPoint = m_rGameLevel.PathManager.StartPoint; pPoint != null; pPoint = pPoint.Next)
                {
                    Vector3 v3PathCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(pPoint.Point);
                    if (v3PathCell == v3MouseCell)
                    {
                        m_bShowPlayBlink = true;
                    }
                }

                // With 3 iterations of 0.15 s visible plus 0.15 s hidden, one blink run lasts 0.9
                // s.
                float fAnimLength = m_iBlinkPlay_Iterations * (m_fBlinkPlay_VisibleTime + m_fBlinkPlay_InvisibleTime);

                if (m_bShowPlayBlink)
                {
                    if (m_fBlinkPlay_StartAnimationTimeStamp == 0)
                    {
                        m_fBlinkPlay_StartAnimationTimeStamp = Time.time;
                    }

                    if (m_iBlinkPlay_CurrentIteration < m_iBlinkPlay_Iterations)
                    {
                        // For iteration i the texture shows until start + 0.15 + 0.3i, and the
                        // counter advances after start + 0.3(i+1). For example, iteration 1 shows
                        // from 0.3 s to 0.45 s and advances after 0.6 s; between those stamps
                        // nothing is drawn.
                        float fVisibleTimeStamp = m_fBlinkPlay_VisibleTime + m_iBlinkPlay_CurrentIteration * (m_fBlinkPlay_VisibleTime + m_fBlinkPlay_InvisibleTime);
                        float fInvisibleTimeStamp = (m_iBlinkPlay_CurrentIteration + 1) * (m_fBlinkPlay_VisibleTime + m_fBlinkPlay_InvisibleTime);

                        if (Time.time < m_fBlinkPlay_StartAnimationTimeStamp + fVisibleTimeStamp)
                        {
                            m_rPlayButtonBlinkTexture.UpdateAndDraw(m_v2PlayBlinkTexturePos, false, true);
                        }
                        else if (Time.time > m_fBlinkPlay_StartAnimationTimeStamp + fInvisibleTimeStamp)
                        {
                            m_iBlinkPlay_CurrentIteration++;
                        }
                    }
                    else if (Time.time > m_fBlinkPlay_StartAnimationTimeStamp + fAnimLength + m_fBlinkPlay_TimeBeforeReplay)
                    {
                        // After the third iteration the button stays dark until start + 0.9 + 8 =
                        // 8.9 s; resetting the stamp to 0 restarts the cycle on the next pass.
                        m_fBlinkPlay_StartAnimationTimeStamp = 0;
                        m_iBlinkPlay_CurrentIteration = 0;
                    }
                }
                else
                {
                    // When the path no longer reaches the mouse, the cycle is reset so the blink
                    // starts again from the first iteration when it does.
                    m_fBlinkPlay_StartAnimationTimeStamp = 0;
                    m_iBlinkPlay_CurrentIteration = 0;
                }
            }

            // Point up hint
            if (CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD && !ScreeenshotUsed)
            {
                // A new run starts whenever the animation is not playing, setting both the loop
                // end time and an overall shutdown time.
                if (m_rGameLevel.CurrentState == (int)CM_Level.States.STATE_IDLE && !m_rPointUpTexture.IsPlaying)
                {
                    m_rPointUpTexture.Play();

                    // All three operands are ints, so 3 * 16 = 48 is divided by 30 as an integer,
                    // giving a single loop of 1 second.
                    float fSingleAnimLength = m_iPointUpSingleLoopIterations * m_fPointUp_TotalFrames / m_fPointUp_FrameRate;
                    m_fPointUp_EndSingleLoopTimeStamp = Time.time + fSingleAnimLength;
                    // Shutdown comes 2 * (1 + 1) = 4 s after Play: two loops, each followed by a 1
                    // s pause.
                    m_fPointUp_ShutdownTimeStamp = Time.time + m_iPointUpIterations * (fSingleAnimLength + m_fPointUp_TimeBeforeReplay);

                    m_fPointUp_RestartAnimTimeStamp = 0;
                }

                // Drawing happens only after the first Play and before the shutdown time.
                if (m_fPointUp_EndSingleLoopTimeStamp != 0 && Time.time < m_fPointUp_ShutdownTimeStamp)
                {
                    if (m_fPointUp_RestartAnimTimeStamp == 0)
                    {
                        if (m_rPointUpTexture.IsPlaying && Time.time < m_fPointUp_EndSingleLoopTimeStamp)
                        {
                            m_rPointUpTexture.UpdateAndDraw(m_v2PointUpTexturePos, false, false);
                        }
                        else
                        {
                            // When the loop time has ended or the texture has stopped playing, a 1
                            // s pause begins.
                            m_fPointUp_RestartAnimTimeStamp = Time.time + m_fPointUp_TimeBeforeReplay;
                        }
                    }
                    else
                    {
                        if (Time.time < m_fPointUp_RestartAnimTimeStamp)
                        {
                            m_rPointUpTexture.UpdateAndDraw(m_v2PointUpTexturePos, true, false);
                        }
                        else
                        {
                            // When the pause is over, another single loop of the same 1 s length
                            // is scheduled.
                            m_fPointUp_RestartAnimTimeStamp = 0;
                            m_fPointUp_EndSingleLoopTimeStamp = Time.time + m_iPointUpSingleLoopIterations * m_fPointUp_TotalFrames / m_fPointUp_FrameRate;
                        }
                    }
                }
            }

            // Zoom in hint
            if (m_eTutorialName == TutorialName.TUTORIAL_BASE && Time.time >= m_fStartTime && CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_TOUCH &&
                m_rGameLevel.CurrentState == (int)CM_Level.States.STATE_IDLE && !ZoomUsed && m_rBlinkInterpolator != null)
            {
                // The interpolator is set only once, running from 0 to 1 over 7.5 s on the
                // blink-and-pause curve; what is drawn then follows its current value.
                if (!m_bZoomInHintStarted)
                {
                    m_rBlinkInterpolator.SetInterpolationValues(0.0f, 1.0f, Time.time, Time.time + 7.5f, CM_IntMethod.Options.OPT_NONE);
                    m_bZoomInHintStarted = true;
                }

                if (!m_rBlinkInterpolator.Finished)
                {
                    m_rBlinkInterpolator.Update(Time.time);
                }

                // At the top of the curve the zoom animation plays and draws, and at the bottom it
                // stops. Values in between draw nothing and leave its play state unchanged.
                if (m_rBlinkInterpolator.CurrentValue >= 1.0f)
                {
                    if (!m_rZoomInTexture.IsPlaying)
                    {
                        m_rZoomInTexture.Play();
                    }
                    m_rZoomInTexture.UpdateAndDraw(m_vZoomInTexturePos, false, false);
                }
                else if (m_rBlinkInterpolator.CurrentValue <= 0.0f)
                {
                    if (m_rZoomInTexture.IsPlaying)
                    {
                        m_rZoomInTexture.Stop();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns STATE_NONE when the current state or the component falls outside the table. Because
    /// &amp;&amp; short-circuits, a negative state never touches m_mHUDComponentsStatus, but any
    /// state of 0 or above needs the table assigned.
    /// </summary>
    public CM_GUIComponent.States GetGUIComponentState(CM_LevelHUD.NameComponents eComponent)
    {
        CM_GUIComponent.States eState = CM_GUIComponent.States.STATE_NONE;
        if (m_iCurrentState >= 0 && m_iCurrentState < m_mHUDComponentsStatus.GetLength(0) &&
            (int)eComponent >= 0 && (int)eComponent < m_mHUDComponentsStatus.GetLength(1))
        {
            eState = m_mHUDComponentsStatus[m_iCurrentState, (int)eComponent];
        }
        
        return eState;
    }
	
	/// <summary>
	/// Does nothing here; it is virtual so a tutorial can override it.
	/// </summary>
	public virtual void ForceSaveTrail()
	{
	}
}
