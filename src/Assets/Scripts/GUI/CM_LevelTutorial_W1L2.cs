/*
 * Steps the undo tutorial as a state machine: FixedUpdate runs the check of the current state,
 * which only sets NextState, and ChangeState enters that state, runs its initializer and resets
 * NextState. The flow goes from intro, one second after the edit phase starts, to the help image
 * until the hint menu is closed. It then waits in draw line until a path is released with a
 * normalized smell amount below 1, and shows the undo hint until the HUD smell bar slides. A run
 * phase message jumps to done from any earlier state. m_eOldTouchMode carries the touch state of
 * the previous FixedUpdate so that pointer releases can be caught, and Update and OnGUI feed both
 * hint widgets every frame.
 */
using UnityEngine;

// Tutorial of TUTORIAL_UNDO: help image about the smell bar, then, once a path is drawn, the undo hint (a hand sliding
// along the smell bar) until the player drags the bar back (undo) or plays.
public class CM_LevelTutorial_W1L2 : CM_BaseLevelTutorial
{
    /// <summary>
    /// STATE_COUNT sizes the rows of the HUD status table, and STATE_NONE as NextState means no
    /// change is pending.
    /// </summary>
    private enum States
    {
        STATE_NONE = -1,
        STATE_INTRO = 0,
        STATE_HELPIMAGE,
        STATE_DRAW_LINE,
        STATE_UNDO,
        STATE_DONE,
        STATE_COUNT
    };

    // Hint menu image about undo (smell bar)
    private static readonly int[] m_siHelpImages = new int[] { 2 };

    /// <summary>
    /// -1 until the edit phase message arrives; after that it is the fixedTime at which the help
    /// image opens.
    /// </summary>
    private float m_fHelpImageDelay = -1.0f;
    private CM_UndoHint m_rUndoHint;
    /// <summary>
    /// Starts at MODE_NONE, so a first reading of MODE_NOTOUCH already counts as a release in
    /// UpdateUndoState.
    /// </summary>
    private CM_PathManager.TouchMode m_eOldTouchMode = CM_PathManager.TouchMode.MODE_NONE;

    public CM_LevelTutorial_W1L2(CM_Level rGameLevel) : base(rGameLevel)
    {
        NextState = (int)States.STATE_INTRO;

        // HUD components follow the game state (STATE_NONE), but Play waits while the help image is shown
        m_mHUDComponentsStatus = new CM_GUIComponent.States[(int)States.STATE_COUNT, (int)CM_LevelHUD.NameComponents.NAME_COUNT];
        for (int iState = 0; iState < (int)States.STATE_COUNT; ++iState)
        {
            for (int iComponent = 0; iComponent < (int)CM_LevelHUD.NameComponents.NAME_COUNT; ++iComponent)
            {
                m_mHUDComponentsStatus[iState, iComponent] = CM_GUIComponent.States.STATE_NONE;
            }
        }
        // This is the only entry that differs from STATE_NONE, so Play is disabled only while the
        // help image is up.
        m_mHUDComponentsStatus[(int)States.STATE_HELPIMAGE, (int)CM_LevelHUD.NameComponents.NAME_PLAY] = CM_GUIComponent.States.STATE_DISABLED;

        // Kept disabled until InitializeUndoState turns it on.
        m_rUndoHint = new CM_UndoHint(rGameLevel, false);
        m_rUndoHint.Enable = false;

        m_rHintMenu = new CM_HintMenu();
    }

    public override bool CanDraw
    {
        get { return CurrentState != (int)States.STATE_INTRO && CurrentState != (int)States.STATE_HELPIMAGE; }
    }

    #region Intro state
    private void UpdateIntroState()
    {
        if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
        {
            // For example, an edit phase starting at fixedTime 4.0 opens the help image on the
            // first FixedUpdate at 5.0 or later; a repeated message restarts the delay.
            m_fHelpImageDelay = Time.fixedTime + 1.0f;
        }

        // The >= 0 test keeps the initial -1 from firing at once.
        if (m_fHelpImageDelay >= 0 && Time.fixedTime >= m_fHelpImageDelay)
        {
            NextState = (int)States.STATE_HELPIMAGE;
        }
    }// !UpdateIntroState()
    #endregion

    #region HelpImage state
    private void InitializeHelpImageState()
    {
        m_rHintMenu.SetImagesToShow(m_siHelpImages);
        m_rHintMenu.Enable = true;
    }// !InitializeHelpImageState()

    private void UpdateHelpImageState()
    {
        if (!m_rHintMenu.Enable)
        {
            NextState = (int)States.STATE_DRAW_LINE;
        }
    }// !UpdateHelpImageState()
    #endregion

    #region DrawLine state
    private void UpdateDrawLineState()
    {
        // A path has been drawn and the pointer released: time to show how to take it back
        if (m_rGameLevel.PathManager.TouchState == CM_PathManager.TouchMode.MODE_NOTOUCH &&
            m_rGameLevel.PathManager.NormalizedSelectedSmellAmount < 1.0f)
        {
            NextState = (int)States.STATE_UNDO;
        }
    }// !UpdateDrawLineState()
    #endregion

    #region Undo state
    private void InitializeUndoState()
    {
        // Enabled before Initialize, so the hint starts from the current path end.
        m_rUndoHint.Enable = true;
        m_rUndoHint.Initialize();
    }// !InitializeUndoState()

    private void UpdateUndoState()
    {
        // Sliding the smell bar back is the undo being taught, and it ends the tutorial.
        if (m_rGameLevel.LevelHUD.SmellBarIsSliding)
        {
            NextState = (int)States.STATE_DONE;
        }
        else if (m_eOldTouchMode != CM_PathManager.TouchMode.MODE_NOTOUCH && m_rGameLevel.PathManager.TouchState == CM_PathManager.TouchMode.MODE_NOTOUCH)
        {
            // The path changed: slide from the new end
            m_rUndoHint.Initialize();
        }
    }// !UpdateUndoState()
    #endregion

    #region Done state
    private void InitializeDoneState()
    {
        m_rUndoHint.Enable = false;
        // Done is final: with the handler off the dispatcher, no later phase message is read.
        m_rMessageHandler.RemoveFromDispatcher();
    }// !InitializeDoneState()
    #endregion

    public override void FixedUpdate()
    {
        base.FixedUpdate();

        // The run phase check comes before the state switch and is skipped once done, so done is
        // only entered once.
        if (CurrentState != (int)States.STATE_DONE && m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null)
        {
            NextState = (int)States.STATE_DONE;
        }
        else
        {
            switch ((States)CurrentState)
            {
            case States.STATE_INTRO:
                UpdateIntroState();
                break;
            case States.STATE_HELPIMAGE:
                UpdateHelpImageState();
                break;
            case States.STATE_DRAW_LINE:
                UpdateDrawLineState();
                break;
            case States.STATE_UNDO:
                UpdateUndoState();
                break;
            default:
                break;
            }
        }

        // Saved after the state update, so the next UpdateUndoState compares against the previous
        // step.
        m_eOldTouchMode = m_rGameLevel.PathManager.TouchState;
    }// !FixedUpdate()

    public override void Update()
    {
        base.Update();

        m_rHintMenu.Update();
        m_rUndoHint.Update();
    }// !Update()

    public override void ChangeState()
    {
        if (NextState != (int)States.STATE_NONE)
        {
            base.ChangeState();

            // CurrentState is already the new state here, after base.ChangeState.
            switch ((States)CurrentState)
            {
            case States.STATE_HELPIMAGE:
                InitializeHelpImageState();
                break;
            case States.STATE_UNDO:
                InitializeUndoState();
                break;
            case States.STATE_DONE:
                InitializeDoneState();
                break;
            default:
                break;
            }

            // Clearing it makes each initializer run once per entry.
            NextState = (int)States.STATE_NONE;
        }
    }// !ChangeState()

    public override void OnGUI()
    {
        base.OnGUI();

        m_rHintMenu.OnGUI();
        m_rUndoHint.OnGUI();
    }// !OnGUI()
}// !CM_LevelTutorial_W1L2
