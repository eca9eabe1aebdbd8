/*
 * Lets the player draw and retrace a path as a doubly linked chain of CM_SmellPoint nodes. The
 * chain starts at the goal object's position, and nodes are reused from a stack-based pool.
 * FixedUpdate runs the state logic: in drawing state, pointer input either extends the chain from
 * its last confirmed node in fixed steps, spending smell from a level budget, or retraces nearby
 * nodes to a normal or bold grade; in play state it holds a snapshot and restores it on return to
 * editing. SaveCurrentState applies the last queued state request and runs the matching Initialize
 * method. The remaining budget is the level total minus the grades of the chained nodes, and
 * undo/redo works by confirming or unconfirming tail nodes against a ratio. A static replay list
 * lets Start rebuild the chain after a restart.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CM_PathManager : CM_LevelObject
{
    public GameObject       m_rSmellPointPrefab;

    /// <summary>
    /// Spacing between consecutive drawn points, also the step used by GetRequiredSmell.
    /// </summary>
    public float            m_fSamplingDistance      = 1.0f;
    /// <summary>
    /// How close the touch must be to the connection point for a stroke to extend the chain instead
    /// of tracing.
    /// </summary>
    public float            m_fConnectionDistance    = 1.0f;
    public float            m_fErasingSize           = 1.0f;
    /// <summary>
    /// Radius FindClosePoints uses to pick points for retracing.
    /// </summary>
    public float            m_fEmphatizeSize         = 0.5f;
    /// <summary>
    /// Parking position for pooled points not in the chain.
    /// </summary>
    private Vector3         m_vRepositoryPosition    = new Vector3(20.0f,0.0f, CM_Utils.m_fSmellPointZPos); 

    /// <summary>
    /// Smell amount frozen by InitializePlayState; ActualSmellAmount returns it while in play
    /// state.
    /// </summary>
    private float           m_fSmellSavedQuantity    = 0.0f;
    /// <summary>
    /// Undo/redo fraction of spent smell that stays confirmed, clamped to [0, 1] by its property.
    /// </summary>
    private float           m_fConsumedSmellActualRatio = 1.0f;
    /// <summary>
    /// False means CheckUndoRedoAction must re-apply the ratio on the next drawing update.
    /// </summary>
    private bool            m_bAppliedComsumedSmellActualRatio = true;

    /// <summary>
    /// World-space position on the touch plane, while the next field keeps the raw pointer screen
    /// position.
    /// </summary>
    private Vector3         m_vLastTouchPosition     = Vector3.zero;
    private Vector3         m_vLastTouchPosition_2D  = Vector3.zero;
    private TouchMode       m_eTouchState            = TouchMode.MODE_NONE;

    /// <summary>
    /// Pool of unused points; PushPointInRepository returns points here and
    /// GetSmellPointFromRepository takes them out.
    /// </summary>
    private Stack<CM_SmellPoint>    m_SmellPointsRepository  = null;
    /// <summary>
    /// Permanent head of the chain at the goal; every walk over the path starts here.
    /// </summary>
    private CM_SmellPoint           m_rFirstSmellPoint       = null;
    /// <summary>
    /// True until the first step of a stroke has been checked for a bold point, which turns the
    /// stroke into a trace.
    /// </summary>
    private bool                    m_bFirstPointToDraw      = true;
    /// <summary>
    /// True while the current stroke is extending the chain from the connection point.
    /// </summary>
    private bool                    m_bConnected             = false;
    /// <summary>
    /// Plane through the origin facing along z, used to turn pointer rays into world points.
    /// </summary>
    private Plane                   m_rTouchPlane;
    /// <summary>
    /// Set when a stroke starts away from the connection point (or hits a bold point) and stays set
    /// until release.
    /// </summary>
    private bool                    m_bTraceLine             = false;
    private bool                    m_bWantUseBold           = false;
    List<CM_LevelObject>            m_vTileModifiers         = null;
    List<CM_LevelObject>            m_vCreationFeedbackObjects = null;
    /// <summary>
    /// Point whose segment crossed a wall, tracked with its warning feedback so Update can keep it
    /// alive or drop it.
    /// </summary>
    private CM_SmellPoint           m_rDrawnOnWallSmellPoint = null;
    private CM_FeedbackObject       m_rDrawOnWallFeedback    = null;
    private AudioSource             m_rDrawWrongAudioSource  = null;

    /// <summary>
    /// Available smell: in play state the frozen snapshot; otherwise the level total minus the
    /// grade of every chained point after the head, confirmed or not. With a total of 10 and three
    /// points of grade 1 after the head, it returns 7.
    /// </summary>
    public float ActualSmellAmount
    {
        get
        {
            float fAmount = 0.0f;
            if(CurrentState == (int)States.STATE_PLAY)
            {
                fAmount = m_fSmellSavedQuantity;
            }
            else
            {
                fAmount = TotalSmellAmount;
                for(CM_SmellPoint node = m_rFirstSmellPoint.Next; node != null; node = node.Next)
                {
                    fAmount -= node.SmellGrade;
                }
            }
            return fAmount;
        }
    }

    /// <summary>
    /// Returns 0 when the total is not positive, so it never divides by zero.
    /// </summary>
    public float NormalizedActualSmellAmount
    {
        get
        {
            float fAmount = 0.0f;
            if(TotalSmellAmount > 0.0f)
            {
                fAmount = ActualSmellAmount / TotalSmellAmount;
            }
            return fAmount;
        }
    }

    /// <summary>
    /// Like ActualSmellAmount, but subtracts only the leading run of confirmed points, so undone
    /// (unconfirmed) tail points count as free. With a total of 10 and points of grade 1, 1, 1
    /// where only the first two are confirmed, it gives 8 while ActualSmellAmount gives 7.
    /// </summary>
    public float SelectedSmellAmount
    {
        get
        {
            float fAmount = 0.0f;
            if(CurrentState == (int)States.STATE_PLAY)
            {
                fAmount = ActualSmellAmount;
            }
            else
            {
                fAmount = TotalSmellAmount;
                for(CM_SmellPoint node = m_rFirstSmellPoint.Next; node != null && node.IsConfirmed; node = node.Next)
                {
                    fAmount -= node.SmellGrade;
                }
            }
            return fAmount;
        }
    }

    /// <summary>
    /// The setter clamps the value (1.3 becomes 1, -0.2 becomes 0) and always clears the applied
    /// flag. Assigning even the same value therefore forces CheckUndoRedoAction to reconfirm the
    /// chain.
    /// </summary>
    public float ConsumedSmellActualRatio
    {
        get
        {
            return m_fConsumedSmellActualRatio;
        }
        set
        {
            m_fConsumedSmellActualRatio = value;
            if(m_fConsumedSmellActualRatio < 0.0f)
            {
                m_fConsumedSmellActualRatio = 0.0f;
            }
            else if(m_fConsumedSmellActualRatio > 1.0f)
            {
                m_fConsumedSmellActualRatio = 1.0f;
            }
            m_bAppliedComsumedSmellActualRatio = false;
        }
    }

    public float NormalizedSelectedSmellAmount
    {
        get
        {
            float fAmount = 0.0f;
            if(TotalSmellAmount > 0.0f)
            {
                fAmount = SelectedSmellAmount / TotalSmellAmount;
            }
            return fAmount;
        }
    }

    /// <summary>
    /// Read from the app data manager on every access rather than cached.
    /// </summary>
    public float TotalSmellAmount
    {
        get
        {
            return CM_AppDataManager.Instance().GetCurrentLevelSmellQuantity();
        }
    }

    public TouchMode TouchState
    {
        get
        {
            return m_eTouchState;
        }
    }

    public Vector3 LastTouchPosition
    {
        get
        {
            return m_vLastTouchPosition;
        }
    }

    public Vector3 LastTouchPosition_2D
    {
        get
        {
            return m_vLastTouchPosition_2D;
        }
    }

    public CM_SmellPoint StartPoint 
    {
        get
        {
            return m_rFirstSmellPoint;
        }
    }

    /// <summary>
    /// Last node of the leading confirmed run, where drawing continues; it is the head itself when
    /// no confirmed point follows it.
    /// </summary>
    public CM_SmellPoint ConnectionPoint 
    {
        get
        {
            CM_SmellPoint rSmellPoint = m_rFirstSmellPoint;
            while(rSmellPoint.Next != null && rSmellPoint.Next.IsConfirmed == true)
            {
                rSmellPoint = rSmellPoint.Next;
            }
            return rSmellPoint;
        }
    }

    /// <summary>
    /// Counts the head too, since it is confirmed. A head plus three confirmed points and one
    /// unconfirmed point gives 4.
    /// </summary>
    public int PointsCount
    {
        get
        {
            int iCount = 0;
            CM_SmellPoint rSmellPoint = m_rFirstSmellPoint;
            while(rSmellPoint != null && rSmellPoint.IsConfirmed == true)
            {
                iCount++;
                rSmellPoint = rSmellPoint.Next;
            }
            return iCount;
        }
    }

    /// <summary>
    /// Bold needs either the touch's bold flag or the HUD shift button, and the level must allow
    /// tracing.
    /// </summary>
    public bool BoldLine
    {
        get
        {
            return (m_bWantUseBold || m_rGameLevel.LevelHUD.SmellShiftPressed) && m_rGameLevel.CanTrace;            
        }
    }

    public bool CanUndo
    {
        get
        {
            return m_rGameLevel.CanUndo;
        }
    }

    /// <summary>
    /// Not a plain read: it runs PathUpdate, which removes deletable points, re-adjusts positions
    /// and marks unreachable points.
    /// </summary>
    public bool IsPathValid
    {
        get
        {
            return PathUpdate();
        }
    }

    /// <summary>
    /// Gestures are blocked only while a stroke is actively drawing or tracing correctly.
    /// </summary>
    public bool CanDoGestures
    {
        get
        {
            return (m_eTouchState != TouchMode.MODE_DRAWING_RIGHT &&
                    m_eTouchState != TouchMode.MODE_TRACING_RIGHT);
        }
    }

    public enum States
    {
        STATE_NONE = -1,

        STATE_PLAY,
        STATE_DRAWING,

        STATE_COUNT
    }

    /// <summary>
    /// Per-frame classification of the touch, written by UpdateDrawingState and exposed through
    /// TouchState.
    /// </summary>
    public enum TouchMode
    {
        MODE_NONE = -1,
        MODE_NOTOUCH,
        MODE_DRAWING_RIGHT,
        MODE_DRAWING_WRONG,
        MODE_TRACING_RIGHT,
        MODE_TRACING_WRONG,
        MODE_TRACING_EMPTY,
        MODE_DRAWING_EMPTY
    }

    /// <summary>
    /// Outcome of one DrawSmellPoints call; UpdateDrawingState maps it to a TouchMode and the
    /// connected flag.
    /// </summary>
    private enum DrawSmellPointsResults
    {
        RES_NONE = -1,
        RES_DRAWING = 0,
        RES_START_TRACING,
        RES_EMPTY_SMELLBAR
    }

    /// <summary>
    /// One saved chain node, used to rebuild the chain with LoadTrail.
    /// </summary>
    struct ReplayData
    {
        public Vector3 m_vPoint;
        public float m_fSmellLevel;
    }
    /// <summary>
    /// Static, so the saved trail outlives this component instance and Start can restore it when
    /// the level restarts.
    /// </summary>
    private static List<ReplayData> m_vReplayData = null;

    /// <summary>
    /// Indices into m_vFileLabelString, so the enum order must match the array order.
    /// </summary>
    private enum FileLabel
    {
        FILE_POINTS_COUNT = 0,
        FILE_POINT_X,
        FILE_POINT_Y,
        FILE_POINT_Z,
        FILE_POINT_SMELL,
        FILE_TILE_X,
        FILE_TILE_Y
    }

    private string[] m_vFileLabelString = new string[] { "Points_Count", "Point_X", "Point_Y", "Point_Z", "Point_Smell", "Tile_X", "Tile_Y" };

    /**
	 * Cerca di dare all'oggetto un proprio identificativo per la {@link CM_MessageManager}
	 */
	public override void Awake()
	{
		// The type is set before base.Awake runs.
		m_eObjectType = CM_LevelObject.Type.TYPE_PATH_MANAGER;
		
		base.Awake();

        m_rTouchPlane = new Plane(Vector3.forward, Vector3.zero);

        // The pool holds as many points as the budget can pay at normal grade; with a total of 10
        // and a normal grade of 2 it pre-creates five.
        int iPointsCount = Mathf.FloorToInt(TotalSmellAmount / CM_SmellPoint.SmellGradeNormal);
        m_SmellPointsRepository = new Stack<CM_SmellPoint>(iPointsCount);
        m_rFirstSmellPoint      = null;
        for(int i = 0 ; i < iPointsCount ; i++)
        {
            m_SmellPointsRepository.Push(CreateSmellPoint(i));
        }
        // The head is taken from the pool, so the pool starts with one fewer point;
        // GetSmellPointFromRepository creates extra points if it runs dry.
        m_rFirstSmellPoint      = GetSmellPointFromRepository();
        // Requires the goal object to exist in the scene, since the result of GameObject.Find is
        // dereferenced directly.
        m_rFirstSmellPoint.Point = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_GOAL]).transform.position;
        m_rFirstSmellPoint.CurrentState = CM_SmellPoint.States.STATE_REACHABLE;
        m_rFirstSmellPoint.SmellGrade = CM_SmellPoint.SmellGradeNormal;
        m_rFirstSmellPoint.IsConfirmed = true;
        // Permanent keeps the head out of PathAdjust, tile updates and the return to the pool in
        // RestoreSavedSmellPoints. Its grade is excluded from every smell sum, which all start at
        // Next.
        m_rFirstSmellPoint.IsPermanent = true;

        // Picks the audio source whose clip matches the wrong-touch sound; if several match, the
        // last one wins.
        AudioSource[] rajAudioSource = GetComponents<AudioSource>();
         for(int i = 0 ; i < rajAudioSource.Length ; i++)
         {
             if(rajAudioSource[i].clip.name == CM_Utils.m_sdictSoundNames[CM_Utils.SFXId.SFX_DRAWING_WRONG_TOUCH])
             {
                 m_rDrawWrongAudioSource = rajAudioSource[i];
             }
         }
	}

    /**
     * Funzione uguale al lifecycle ma utilizzata per cercare eventuali dati da più oggetti del manager
     */
	public override void Start()
	{
		base.Start();

        // These lists feed UpdateTileProperties and SmellPointCreationFeedback, so they must be
        // filled before the first FixedUpdate.
        m_vTileModifiers = m_rGameLevel.GetLevelObjectsWithProperty(CM_LevelObject.Property.PROP_TILE_MODIFIER);
        m_vCreationFeedbackObjects = m_rGameLevel.GetLevelObjectsWithProperty(CM_LevelObject.Property.PROP_SMELL_CREATION);

        // A restart is assumed when app data records one or when the scene manager object is
        // missing, but the trail is reloaded only for a restart after a loss.
        bool bRestart = false;
        if(CM_AppDataManager.Instance().RestartLevel != CM_AppDataManager.RestartType.RESTART_NONE)
        {
            bRestart = true;
        }
        else if(GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]) == null)
        {
            bRestart = true;
        }
        
        if(bRestart)
        {
            if(CM_AppDataManager.Instance().RestartLevel == CM_AppDataManager.RestartType.RESTART_FROM_LOSE)
            {
                LoadTrail();
            }
        }

        // Every start ends in drawing state, whether or not a trail was loaded.
        CurrentState = (int)States.STATE_DRAWING;
	}

    /**
     * Funzione da chiamare prima di iniziare il ciclo dello stato di drawing
     */
    private void InitializeDrawingState()
    {
        // Clears stroke flags so a stroke from before the state change does not carry over.
        ResetTouchState();
    }

    private void UpdateDrawingState()
    {
        // The switch to play is only queued; the rest of this update still runs drawing logic.
        if(MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null)
        {
            CurrentState = (int)States.STATE_PLAY;
        }   

        // Pending undo/redo is applied first so the confirmed run, and with it the connection
        // point, is current before the touch is handled.
        CheckUndoRedoAction();

        bool bShowNotDrawingFeedback = false;
        // Fills both touch positions and the bold flag only when a pointer lies over a valid grid
        // cell; otherwise the release branch below runs.
        if (DrawingPoint(ref m_vLastTouchPosition_2D, ref m_vLastTouchPosition, out m_bWantUseBold) == true)
        {    
            CM_InputManager.SetHalfPointerSpeed();

            List<CM_SmellPoint> vClosePoints = null;
            CM_SmellPoint rConnectionPoint = null;
            // rConnectionPoint is never null here, because the head is always confirmed and
            // FindClosePoints walks at least it.
            FindClosePoints(m_vLastTouchPosition, out vClosePoints, out rConnectionPoint);
            // An unconnected touch farther than m_fConnectionDistance from the connection point
            // makes the whole stroke a trace until release.
            if(m_bConnected == false && !CM_Utils.PointsAreClose(rConnectionPoint.Point, m_vLastTouchPosition, m_fConnectionDistance) && m_bWantUseBold || (m_bConnected == false && !CM_Utils.PointsAreClose(rConnectionPoint.Point, m_vLastTouchPosition, m_fConnectionDistance)))
            {
                m_bTraceLine = true;
            }

            // Reset so the debug check below can catch any path that fails to classify the touch.
            m_eTouchState = TouchMode.MODE_NONE;
            bool bJustStartTracing = false;
                        
            // Check DRAWING
            if(m_bConnected == true || (m_bTraceLine == false && (CM_GameConfig.Instance().PlatformFamily != CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD || m_bWantUseBold == false) && 
               (CM_SceneData.m_WorldsLevelsData[CM_AppDataManager.Instance().CurrentWorld][CM_AppDataManager.Instance().CurrentLevel].m_eTutorialName != TutorialName.TUTORIAL_TRACE || m_bWantUseBold == false) && 
               CM_Utils.PointsAreClose(rConnectionPoint.Point, m_vLastTouchPosition, m_fConnectionDistance) == true))
            {
                // Reached when the stroke is already connected, or when it is not a trace, the
                // touch is near the connection point, and bold isn't requested on mouse/keyboard
                // platforms or in the trace tutorial. A fresh connection cuts off everything after
                // the connection point, which discards the unconfirmed undo tail.
                if(m_bConnected == false)
                {
                    m_bFirstPointToDraw = true;
                    if(rConnectionPoint.Next != null)
                    {
                        rConnectionPoint.Next.CurrentState = CM_SmellPoint.States.STATE_DELETABLE;
                        RemoveDeletable();
                    }
                }

                // Drawing resets undo: ratio 1 makes the next CheckUndoRedoAction treat the whole
                // new chain as confirmed.
                ConsumedSmellActualRatio = 1.0f;
                DrawSmellPointsResults eDrawSmellResults = DrawSmellPoints(rConnectionPoint, m_vLastTouchPosition, false);
                if(eDrawSmellResults == DrawSmellPointsResults.RES_DRAWING)
                {
                    m_eTouchState = TouchMode.MODE_DRAWING_RIGHT;
                    m_bConnected = true;
                }
                else if(eDrawSmellResults == DrawSmellPointsResults.RES_EMPTY_SMELLBAR)
                {
                    m_eTouchState = TouchMode.MODE_DRAWING_EMPTY;
                    m_bConnected = true;
                }
                else if(eDrawSmellResults == DrawSmellPointsResults.RES_START_TRACING)
                {
                    // The first step landed on a bold point, so this stroke becomes a trace and
                    // stops extending the chain.
                    m_eTouchState = TouchMode.MODE_TRACING_RIGHT;
                    m_bTraceLine = true;
                    bJustStartTracing = true;

                    m_bConnected = false;
                }
            }

            // Check TRACING
            bool bTraceModeSet = false;
            // Tracing needs at least one point within m_fEmphatizeSize, which also guarantees
            // vClosePoints is not empty below.
            if (m_bTraceLine == true && vClosePoints.Count > 0 && m_rGameLevel.CanTrace == true)
            {
                bool bTracedSmellPoints = false;
                if (m_bFirstPointToDraw == true)
                {
                    // On the first bold traced frame, the tail after the connection point is cut
                    // and undo is reset, the same as when a drawing stroke connects.
                    if (m_bWantUseBold == true && rConnectionPoint.Next != null)
                    {
                        rConnectionPoint.Next.CurrentState = CM_SmellPoint.States.STATE_DELETABLE;
                        RemoveDeletable();
                        m_bFirstPointToDraw = false;
                        ConsumedSmellActualRatio = 1.0f;
                    }
                }

                if (bJustStartTracing)
                {
                   // FindClosePoints lists points in chain order, so the last entry is the close
                   // point nearest the connection point along the chain. Walking back from the
                   // connection point adds the points between them, so a stroke that just switched
                   // to tracing also retraces that stretch.
                   CM_SmellPoint rStartPoint = vClosePoints[vClosePoints.Count-1];
                   for(CM_SmellPoint ptr = rConnectionPoint; ptr != null && ptr.GetHashCode() != rStartPoint.GetHashCode(); ptr = ptr.Prev)
                   {
                        vClosePoints.Add(ptr);
                   }
                }

                foreach (CM_SmellPoint rSmellPoint in vClosePoints)
                {
                    // Bold touches raise points to the high grade, and normal touches bring them
                    // to the normal grade.
                    float fRequiredSmellLevel = m_bWantUseBold ? CM_SmellPoint.SmellGradeHigh : CM_SmellPoint.SmellGradeNormal;
                    float fPointSmellLevel = rSmellPoint.SmellGrade;

                    // Raising a point costs the difference from the current budget, which is
                    // recomputed each time. With a high grade of 2 and a point at 1, it needs 1
                    // unit; with 0.5 left, the state becomes TRACING_EMPTY and the point is
                    // unchanged.
                    if (fRequiredSmellLevel > fPointSmellLevel)
                    {
                        float fSmellLevelToUse = ActualSmellAmount;
                        if (fSmellLevelToUse >= fRequiredSmellLevel - fPointSmellLevel)
                        {
                            m_eTouchState = TouchMode.MODE_TRACING_RIGHT;
                            rSmellPoint.SmellGrade = fRequiredSmellLevel;
                            bTracedSmellPoints = true;
                        }
                        else
                        {
                            m_eTouchState = TouchMode.MODE_TRACING_EMPTY;
                        }
                    }
                    else if (fRequiredSmellLevel < fPointSmellLevel)
                    {
                        m_eTouchState = TouchMode.MODE_TRACING_RIGHT;
                        rSmellPoint.SmellGrade = fRequiredSmellLevel;
                        bTracedSmellPoints = true;
                    }
                    else
                    {
                        m_eTouchState = TouchMode.MODE_TRACING_RIGHT;
                    }

                    // The touch state ends up reflecting the last point processed, so one empty
                    // point among several can be overwritten by a later right one.
                    bTraceModeSet = true;
                }

                if (bTracedSmellPoints == true)
                {
                    CM_AudioManager.AudioGroups eGroup = CM_AudioManager.AudioGroups.GROUP_NONE;
                    if (m_bWantUseBold)
                    {
                        eGroup = CM_AudioManager.AudioGroups.GROUP_SMELLSTRONG;
                    }
                    else
                    {
                        eGroup = CM_AudioManager.AudioGroups.GROUP_SMELLWEAK;
                    }

                    CM_AudioManager.Instance.PlaySoundAtPointFromRandomGroup(eGroup, Vector3.zero);
                }
            }

            // Check FAILED
            if (m_bConnected == false && bTraceModeSet == false)
            {
                m_eTouchState = TouchMode.MODE_DRAWING_WRONG;
                bShowNotDrawingFeedback = true;
            }

            if(Debug.isDebugBuild == true && m_eTouchState == TouchMode.MODE_NONE)
            {
                Debug.LogError("CM_PathManager.UpdateDrawingState: TouchState non rilevato!");
            }
        }
        else
        {
            // On release a connected stroke gets one last point: with bSkipDistanceCheck the step
            // length equals the remaining distance, so the chain ends exactly at the last touch
            // position.
            m_eTouchState = TouchMode.MODE_NOTOUCH;
            if (m_bConnected == true)
            {
                DrawSmellPoints(ConnectionPoint, m_vLastTouchPosition, true);
            }

            // Clearing these flags makes the next touch start a new stroke, with a new connection
            // test and a new first-step trace check.
            m_bFirstPointToDraw = true;
            m_bConnected = false;
            m_bTraceLine = false;
        }

        // The wrong-touch sound plays while the touch stays wrong and stops as soon as it isn't,
        // without restarting a clip that is already playing.
        if (bShowNotDrawingFeedback == true)
        {
            if (m_rDrawWrongAudioSource != null && m_rDrawWrongAudioSource.isPlaying == false)
            {
                m_rDrawWrongAudioSource.Play();
            }
        }
        else
        {
            if (m_rDrawWrongAudioSource != null && m_rDrawWrongAudioSource.isPlaying == true)
            {
                m_rDrawWrongAudioSource.Stop();
            }
        }
    }

    private void InitializePlayState()
    {
        ResetTouchState();

        // Validates first, so the backup and the snapshot reflect the cleaned, adjusted chain.
        PathUpdate();

        // Every chained point, including unconfirmed ones, stores backup data for
        // RestoreSavedSmellPoints.
        for(CM_SmellPoint ptr = m_rFirstSmellPoint ; ptr != null ; ptr = ptr.Next)
        {
            ptr.SaveBackupData();
        }
        m_fSmellSavedQuantity = SelectedSmellAmount;
        // Pool points drop any old backup, so only points that were in the chain at this moment
        // come back on restore.
        foreach(CM_SmellPoint ptr in m_SmellPointsRepository)
        {
            ptr.CleanBackupData();
        }
    }

    private void UpdatePlayState()
    {
        if(MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
        {
            CurrentState = (int)States.STATE_DRAWING;
            // The switch back to editing is paired with restoring the chain saved when play began.
            RestoreSavedSmellPoints();
        }
    }

    private bool PathUpdate()
    {
        // Deletable points are removed before adjusting and validating, so both steps see only the
        // live chain.
        RemoveDeletable();
        PathAdjust();
        return PathValidation();
    }

    /// <summary>
    /// Clamps a point into the available rectangle of its grid cell. The rectangle spreads right
    /// from its origin in x and down from it in y: a point 0.1 left of the origin snaps to the left
    /// edge, and one more than height below snaps to the bottom edge. A null point gives
    /// Vector3.zero, and a point outside the grid is returned unchanged.
    /// </summary>
    public Vector3 GetAdjustedPoint(CM_SmellPoint rSmellPoint)
    {
        Vector3 vAdjustedPoint = Vector3.zero;
        if(rSmellPoint != null)
        {
            vAdjustedPoint = rSmellPoint.Point;
            Vector3 vSmellPointGridPosition = m_rGameLevel.WorldDescriptor.FromWorldToGridPosition(rSmellPoint.Point);            
            Vector3 vTilePosition = m_rGameLevel.WorldDescriptor.GetCellFromGridPosition(vSmellPointGridPosition);
            if(m_rGameLevel.WorldDescriptor.CellToVectorIndex(vTilePosition) >= 0)
            {
                Vector3 vCellGridPosition = m_rGameLevel.WorldDescriptor.GetCellGridPosition(vTilePosition);
                Rect rAvaiableArea = m_rGameLevel.WorldDescriptor.GetAvaiableArea((int)vTilePosition.y, (int)vTilePosition.x);
                Vector3 vAutomatismCenterPoint = new Vector3(rAvaiableArea.x, rAvaiableArea.y, CM_Utils.m_fSmellPointZPos);
                Vector3 vTileWorldPosition = m_rGameLevel.WorldDescriptor.FromGridToWorldPosition(vAutomatismCenterPoint + vCellGridPosition);
                Vector3 vDistance = vSmellPointGridPosition - (vCellGridPosition + vAutomatismCenterPoint);
                Vector3 vGridPointColliding = new Vector3(rSmellPoint.Point.x, rSmellPoint.Point.y, rSmellPoint.Point.z); 
                if(vDistance.x < 0.0f)
                {
                    vGridPointColliding.x = vTileWorldPosition.x;
                }
                else if(vDistance.x > rAvaiableArea.width)
                {
                    vGridPointColliding.x = vTileWorldPosition.x + rAvaiableArea.width;
                }
                
                // ATTENZIONE: Eventuali modifiche qui possono influire sulla fase di DeltaFeedbackAnomaly di CM_SmellPoint!!
                if(vDistance.y > 0.0f)
                {
                    vGridPointColliding.y = vTileWorldPosition.y;
                }
                else if(vDistance.y < -rAvaiableArea.height)
                {
                    vGridPointColliding.y = vTileWorldPosition.y - rAvaiableArea.height;
                }
                vAdjustedPoint = vGridPointColliding;
            }
        }
        return vAdjustedPoint;
    }

    /// <summary>
    /// The head is permanent and keeps its position, while every other chained point gets a fresh
    /// adjusted position.
    /// </summary>
    private void PathAdjust()
    {
        for(CM_SmellPoint ptr = m_rFirstSmellPoint ; ptr != null ; ptr = ptr.Next)
        {
            if(ptr.IsPermanent == false)
            {
                ptr.AdjustedPoint = GetAdjustedPoint(ptr);
            }
        }
    }

    /// <summary>
    /// Walks back from the connection point to the head, casting between adjusted positions at a
    /// fixed z. When a segment hits a wall-enable object, or the earlier point's cell is outside
    /// the grid, that earlier point becomes unreachable and the path is reported invalid.
    /// Unconfirmed tail points are not checked.
    /// </summary>
    private bool PathValidation()
    {
        bool bResult = true;
        for(CM_SmellPoint ptr = ConnectionPoint ; ptr.Prev != null ; ptr = ptr.Prev)
        {
            Vector3 vPointOrigin = ptr.AdjustedPoint;
            vPointOrigin.z = -0.25f;
            Vector3 vPointDestination = ptr.Prev.AdjustedPoint;
            vPointDestination.z = -0.25f;
                        
            // Usiamo il CheckFirstHitFromPoints per capire se ci sono WallEnable tra i due punti
            int iLayerMask = CM_Utils.GetLayerMaskFromLayerName(CM_Utils.HitLayer.LAYER_OBSTACLE);
            if(CM_Utils.CheckFirstHitFromPoints(vPointOrigin, vPointDestination, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_WALL_ENABLE], iLayerMask) == true || m_rGameLevel.WorldDescriptor.CellToVectorIndex(m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(vPointDestination)) < 0)
            {
                ptr.Prev.CurrentState = CM_SmellPoint.States.STATE_NOT_REACHABLE;
                bResult = false;
            }
        }
        return bResult;
    }

    /// <summary>
    /// Adds points from rLastSmellPoint toward vTo, one every m_fSamplingDistance, each needing at
    /// least a normal grade of budget. With spacing 1 and distance 3.4, three points go at 1, 2 and
    /// 3; the leftover 0.4 is measured again from the last point on the next frame. With
    /// bSkipDistanceCheck, one step covers the whole distance.
    /// </summary>
    private DrawSmellPointsResults DrawSmellPoints(CM_SmellPoint rLastSmellPoint, Vector3 vTo, bool bSkipDistanceCheck)
    {
        DrawSmellPointsResults eRes = DrawSmellPointsResults.RES_NONE;

        CM_SmellPoint rCurrentSmellPoint = rLastSmellPoint;

        Vector3 vDir = vTo - rCurrentSmellPoint.Point;
        float fStepLength = m_fSamplingDistance;

        if (bSkipDistanceCheck == true)
        {
            fStepLength = vDir.magnitude;
        }

        int iSteps = (int)(vDir.magnitude / fStepLength);
        float fDistance = vDir.magnitude;
        vDir.Normalize();

        bool bPointDrawed = false;
        for(int i = 0 ; i < iSteps && eRes != DrawSmellPointsResults.RES_START_TRACING && eRes != DrawSmellPointsResults.RES_EMPTY_SMELLBAR ; i++)
        {
            float fTotalSmellLevel = ActualSmellAmount;
            // When the budget runs out mid-call, points already drawn keep the result DRAWING;
            // EMPTY_SMELLBAR is reported only when nothing was drawn yet.
            if(fTotalSmellLevel >= CM_SmellPoint.SmellGradeNormal)
            {
                Vector3 vNewPointPosition = rCurrentSmellPoint.Point + fStepLength * vDir;
                if(m_bFirstPointToDraw == true)
                {
                    // On a stroke's first step, a new position close to any high-grade point in
                    // the confirmed chain turns the stroke into a trace, and no point is added.
                    for(CM_SmellPoint ptr = ConnectionPoint ; ptr != null && eRes != DrawSmellPointsResults.RES_START_TRACING ; ptr = ptr.Prev)
                    {
                        if(CM_Utils.PointsAreClose(vNewPointPosition, ptr.Point, 0.9f) == true && ptr.SmellGrade == CM_SmellPoint.SmellGradeHigh)
                        {
                            eRes = DrawSmellPointsResults.RES_START_TRACING;
                        }
                    }
                    m_bFirstPointToDraw = false;
                }
                
                if(eRes != DrawSmellPointsResults.RES_START_TRACING)
                {
                    bPointDrawed = true;
                    rCurrentSmellPoint = InitializeSmellPoint(rCurrentSmellPoint, vNewPointPosition, fTotalSmellLevel, CM_SmellPoint.SmellGradeNormal);
                    eRes = DrawSmellPointsResults.RES_DRAWING;
                }
            }
            else if(eRes == DrawSmellPointsResults.RES_NONE)
            {
                eRes = DrawSmellPointsResults.RES_EMPTY_SMELLBAR;
            }
        }

        // A touch too close to add any point still reports an empty bar when the budget can't pay
        // for one.
        if (iSteps == 0 && ActualSmellAmount < CM_SmellPoint.SmellGradeNormal)
        {
            eRes = DrawSmellPointsResults.RES_EMPTY_SMELLBAR;
        }

        if (bPointDrawed == true)
        {
            CM_AudioManager.AudioGroups eGroup = CM_AudioManager.AudioGroups.GROUP_NONE;

            // The sound depends on the stroke: spanning more than 1.1 sampling steps plays the
            // fast group, then tracing plays the strong group, otherwise the weak group.
            if (fDistance > m_fSamplingDistance * 1.1f)
            {
                eGroup = CM_AudioManager.AudioGroups.GROUP_SMELLFAST;
            }
            else if (m_bTraceLine == true)
            {
                eGroup = CM_AudioManager.AudioGroups.GROUP_SMELLSTRONG;
            }
            else
            {
                eGroup = CM_AudioManager.AudioGroups.GROUP_SMELLWEAK;
            }

            CM_AudioManager.Instance.PlaySoundAtPointFromRandomGroup(eGroup, Vector3.zero);
        }
        
        // A call that drew nothing but had budget reports DRAWING, so the stroke stays connected.
        return eRes == DrawSmellPointsResults.RES_NONE ? DrawSmellPointsResults.RES_DRAWING : eRes;
    }

    private CM_SmellPoint CreateSmellPoint(int iCount)
    {
        CM_SmellPoint rSmellPoint = new CM_SmellPoint(m_vRepositoryPosition, CM_SmellPoint.States.STATE_INREPOSITORY, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SMELLPOINTS_NAME] + iCount.ToString(), null, null, CM_SmellPoint.SmellGradeNormal);
        return rSmellPoint;
    }

    private CM_SmellPoint GetSmellPointFromRepository()
    {
        CM_SmellPoint rSmellPoint = null;
        if(m_SmellPointsRepository.Count > 0)
        {
            rSmellPoint = m_SmellPointsRepository.Pop();
        }
        else
        {
            // When the pool is empty, a new point is created, and every such extra point gets the
            // same name suffix.
            rSmellPoint = CreateSmellPoint(9999);
            if(Debug.isDebugBuild == true)
            {
                Debug.LogWarning("CM_PathManager.GetSmellPointFromRepository: Non ci sono piu' SmellPoint nel repository, ne creo uno nuovo...");
            }
        }
        return rSmellPoint;
    }

    /// <summary>
    /// Tells each smell-creation listener where the point was made. Then, if no warning is showing,
    /// it casts along the segment from the previous point. A segment crossing a wall or obstacle,
    /// with the new point on a valid cell, spawns a warning feedback at the hit and plays the
    /// wrong-result sound.
    /// </summary>
    private void SmellPointCreationFeedback(CM_SmellPoint rSmellPoint)
    {
        foreach(CM_LevelObject rFeedback in m_vCreationFeedbackObjects)
        {
            rFeedback.CheckSmellCreation(rSmellPoint.Point);
        }

        // Tutorial
        if(m_rDrawOnWallFeedback == null)
        {
            Vector3 vPrevPosition = GetAdjustedPoint(rSmellPoint.Prev);
            vPrevPosition.z = -0.25f;
            Vector3 vCurrentPosition = GetAdjustedPoint(rSmellPoint);
            vCurrentPosition.z = -0.25f;
            RaycastHit rHitResult;
            int iLayerMask = CM_Utils.GetLayerMaskFromLayerName(CM_Utils.HitLayer.LAYER_OBSTACLE);
            if(CM_Utils.CheckFirstHitFromPoints(vPrevPosition, vCurrentPosition, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_WALL_ENABLE], iLayerMask, out rHitResult) == true ||
               CM_Utils.CheckFirstHitFromPoints(vPrevPosition, vCurrentPosition, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_OBSTACLE], iLayerMask, out rHitResult) == true)
            {                
                if(m_rGameLevel.WorldDescriptor.CellToVectorIndex(m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(vCurrentPosition)) >= 0)
                {                    
                    m_rDrawOnWallFeedback = m_rGameLevel.FeedbackGenerator.RunFeedback(CM_FeedbackGenerator.FeedbackName.FEED_WARNING, null);
                    m_rDrawnOnWallSmellPoint = rSmellPoint;
                    
                    Vector3 vNewPosition = rHitResult.point;
                    // The feedback goes at the collider's minimum z minus 0.2, but never above the
                    // smell points' z minus 0.2.
                    float fHitCoordsZ = rHitResult.collider.bounds.center.z - rHitResult.collider.bounds.extents.z - 0.2f;
                    if(fHitCoordsZ > CM_Utils.m_fSmellPointZPos - 0.2f)
                    {
                        fHitCoordsZ = CM_Utils.m_fSmellPointZPos - 0.2f;
                    }
                    
                    vNewPosition.z = fHitCoordsZ;
                    m_rDrawOnWallFeedback.transform.position = vNewPosition;
                    CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_HUD_TUTORIAL_RESULT_WRONG, Vector3.zero, 0.5f );
                }
            }
        }
    }

    /// <summary>
    /// Takes a pooled point, links it after rPrevSmellPoint as the new tail, and marks it reachable
    /// and confirmed. Its grade is capped at the remaining budget. Callers passing Single.MaxValue
    /// as the budget, such as the trail loaders, always keep the requested grade.
    /// </summary>
    private CM_SmellPoint InitializeSmellPoint(CM_SmellPoint rPrevSmellPoint, Vector3 vPosition, float fTotalSmellLevel, float fSmellLevel)
    {
        CM_SmellPoint rCurrentSmellPoint = GetSmellPointFromRepository();
        rPrevSmellPoint.Next            = rCurrentSmellPoint;
        rCurrentSmellPoint.Next         = null;
        rCurrentSmellPoint.Prev         = rPrevSmellPoint;
        rCurrentSmellPoint.Point        = vPosition;
        rCurrentSmellPoint.CurrentState = CM_SmellPoint.States.STATE_REACHABLE;
        rCurrentSmellPoint.IsConfirmed = true;

        if(fTotalSmellLevel < fSmellLevel)
        {
            if(Debug.isDebugBuild == true && fTotalSmellLevel != CM_SmellPoint.SmellGradeNormal)
            {
                Debug.LogError("CM_PathManager.InitializeSmellPoint: L'odore rimanente non è coerente!");
            }
            fSmellLevel = fTotalSmellLevel;
        }
        rCurrentSmellPoint.SmellGrade = fSmellLevel;
        // Runs after linking, because the feedback check reads the new point's Prev.
        SmellPointCreationFeedback(rCurrentSmellPoint);
        return rCurrentSmellPoint;
    }

    /// <summary>
    /// Returns every non-permanent chained point to the pool. Pooled points marked SavedForRestore
    /// then reload their backup and become reachable again, and the pool is rebuilt from the points
    /// still in repository state.
    /// </summary>
    void RestoreSavedSmellPoints()
    {
        CM_SmellPoint rSmellPoint = m_rFirstSmellPoint;
        while(rSmellPoint != null)
        {
            CM_SmellPoint rPrevSmellPoint = rSmellPoint;
            rSmellPoint = rSmellPoint.Next;
            if(rPrevSmellPoint.IsPermanent == false)
            {
                PushPointInRepository(rPrevSmellPoint);
            }
        }

        // The stack is copied out before rebuilding, since it can't be filtered while it is being
        // enumerated.
        List<CM_SmellPoint> rajSmellPointsToPushBack = new List<CM_SmellPoint>(m_SmellPointsRepository.Count);
        foreach(CM_SmellPoint rSmellPointInRepository in m_SmellPointsRepository)
        {
            if(rSmellPointInRepository.SavedForRestore == true)
            {
                rSmellPointInRepository.RestoreBackupData();
                rSmellPointInRepository.CurrentState = CM_SmellPoint.States.STATE_REACHABLE;
            }
            rajSmellPointsToPushBack.Add(rSmellPointInRepository);
        }
        m_SmellPointsRepository.Clear();
        foreach(CM_SmellPoint rSmellPointInRepository in rajSmellPointsToPushBack)
        {
            if(rSmellPointInRepository.CurrentState == CM_SmellPoint.States.STATE_INREPOSITORY)
            {
                m_SmellPointsRepository.Push(rSmellPointInRepository);
            }
        }

        // Self-assignment only clears the applied flag, so undo state is reapplied to the restored
        // chain on the next drawing update.
        ConsumedSmellActualRatio = m_fConsumedSmellActualRatio;
    }

    /// <summary>
    /// Confirms points from the head onward while a budget covers their grade and unconfirms the
    /// rest. The budget is the smell spent by the chain times the ratio: with four points of grade
    /// 1 and ratio 0.5 it is 2, leaving the last two unconfirmed.
    /// </summary>
    private void CheckUndoRedoAction()
    {
        if(m_bAppliedComsumedSmellActualRatio == false)
        {
            float fAvaiableSmell = (TotalSmellAmount - ActualSmellAmount) * ConsumedSmellActualRatio;
            bool bConfirmed = false;
            bool bUnconfirmed = false;
            for(CM_SmellPoint rSmellPoint = m_rFirstSmellPoint.Next ; rSmellPoint != null ; rSmellPoint = rSmellPoint.Next)
            {
                if(fAvaiableSmell >= rSmellPoint.SmellGrade)
                {
                    if(rSmellPoint.IsConfirmed == false)
                    {
                        bUnconfirmed = true;
                        bConfirmed = false;
                    }
                    rSmellPoint.IsConfirmed = true;
                    fAvaiableSmell -= rSmellPoint.SmellGrade;
                }
                else
                {
                    if(rSmellPoint.IsConfirmed == true)
                    {
                        bConfirmed = true;
                        bUnconfirmed = false;
                    }
                    rSmellPoint.IsConfirmed = false;
                }
            }

            
            // The flags keep only the last change of confirmation: the vacuum sound plays if a
            // point was just unconfirmed, the fast sound if one was confirmed.
            if(bConfirmed == true)
            {
                CM_AudioManager.Instance.PlaySoundAtPointFromRandomGroup(CM_AudioManager.AudioGroups.GROUP_VACUUM, Vector3.zero);
            }
            else if(bUnconfirmed == true)
            {
                CM_AudioManager.Instance.PlaySoundAtPointFromRandomGroup(CM_AudioManager.AudioGroups.GROUP_SMELLFAST, Vector3.zero);
            }

            m_bAppliedComsumedSmellActualRatio = true;
        }
    }

    /// <summary>
    /// Walks the leading confirmed run, collecting points within m_fEmphatizeSize of the touch in
    /// chain order and returning the run's last point as the connection point, the same node
    /// ConnectionPoint finds.
    /// </summary>
    private void FindClosePoints(Vector3 vTouchPoint, out List<CM_SmellPoint> vClosePoints, out CM_SmellPoint rConnectionPoint)
    {
        rConnectionPoint = null;
        vClosePoints = new List<CM_SmellPoint>();

        // Ricerca di tutti i punti in un raggio pari a m_fEmphatizeSize
        CM_SmellPoint rSmellPoint = StartPoint;
        while (rSmellPoint != null && rSmellPoint.IsConfirmed == true )
        {
            if(CM_Utils.PointsAreClose(vTouchPoint, rSmellPoint.Point, m_fEmphatizeSize))			// Tolerance = m_fEmphatizeSize
            {
                vClosePoints.Add(rSmellPoint);
            }

            if(rSmellPoint.Next == null || rSmellPoint.Next.IsConfirmed == false)
            {
                rConnectionPoint = rSmellPoint;
            }
            rSmellPoint = rSmellPoint.Next;
        }
    }

    /// <summary>
    /// Same step count as DrawSmellPoints: distance 2.5 with spacing 1 needs two normal grades, and
    /// any distance under one step costs nothing.
    /// </summary>
    public float GetRequiredSmell( Vector3 vFromPoint, Vector3 vToPoint )
    {
        float fRequiredSmell = 0;

        float fDistance = Vector3.Distance( vToPoint, vFromPoint );

        if ( fDistance < m_fSamplingDistance )
        {
            return fRequiredSmell;
        }

        int nSteps = (int)(fDistance / m_fSamplingDistance);

        fRequiredSmell = nSteps * CM_SmellPoint.SmellGradeNormal;
    
        return fRequiredSmell;
    }

    /// <summary>
    /// The first point marked deletable, and every point after it whatever its state, goes back to
    /// the pool. In a chain H-A-B-C where B is deletable, B and C are pooled and A.Next becomes
    /// null.
    /// </summary>
    private void RemoveDeletable()
    {
        // Cancellazione dei punti segnati come cancellabili
        CM_SmellPoint rSmellPoint = m_rFirstSmellPoint;
        bool bRemove = false;
        while(rSmellPoint != null)
        {
            if(bRemove == false && rSmellPoint.CurrentState == CM_SmellPoint.States.STATE_DELETABLE)
            {
                bRemove = true;
            }

            if(bRemove == true)
            {
                CM_SmellPoint rPoint = rSmellPoint;
                rSmellPoint = rSmellPoint.Next;
                if(rPoint.Prev != null)
                {
                    rPoint.Prev.Next = null;
                }
                if(rPoint.Next != null)
                {
                    rPoint.Next.Prev = null;
                }
                PushPointInRepository(rPoint);
            }
            else
            {
                rSmellPoint = rSmellPoint.Next;
            }
        }
    }

    /// <summary>
    /// Points come back confirmed and unlinked at the parking position, ready for reuse by
    /// InitializeSmellPoint.
    /// </summary>
    private void PushPointInRepository(CM_SmellPoint rSmellPoint)
    {
        rSmellPoint.CurrentState = CM_SmellPoint.States.STATE_INREPOSITORY;
        rSmellPoint.Point = m_vRepositoryPosition;
        rSmellPoint.IsConfirmed = true;
        rSmellPoint.Prev = null;
        rSmellPoint.Next = null;
        m_SmellPointsRepository.Push(rSmellPoint);
    }

    /// <summary>
    /// The tile modifiers work on a copy of the tile data. The new tile properties then reset point
    /// grades, and PathUpdate removes any points that fell below normal.
    /// </summary>
    private void UpdateTileProperties()
    {
        // Copie prima tutti i dati delle tiles in modo da poterci lavorare senza modificarli tutti per ogni SmellPoint (troppo pesante)
        List<CM_WorldTile.ExportData> vWorldTiles = m_rGameLevel.WorldDescriptor.CopyWorldTiles;

        // Applica la TileModification associata ad ogni MechanismState
        foreach(CM_TileModifier rModifier in m_vTileModifiers)
        {
            rModifier.ApplyModificator(vWorldTiles);
        }

        ApplyTilesPropertiesToSmellPoints(vWorldTiles);
        PathUpdate();
    }

    /// <summary>
    /// Each non-permanent point's grade becomes its original grade plus its tile's property. A
    /// point left below the normal grade, such as original 1 with property -0.5 when normal is 1,
    /// is marked deletable; RemoveDeletable then also drops every point after it.
    /// </summary>
    private void ApplyTilesPropertiesToSmellPoints(List<CM_WorldTile.ExportData> vWorldTiles)
    {
        bool bSomeDeleted = false;

        // Le aggiorna per ogni SmellPoint
        for(CM_SmellPoint rSmellPoint = m_rFirstSmellPoint ; rSmellPoint != null ; rSmellPoint = rSmellPoint.Next)
        {
            if(rSmellPoint.IsPermanent == false)
            {
                Vector3 vWorldPosition = rSmellPoint.Point;
                Vector3 vTilePosition = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(vWorldPosition);
                int iTileIndex = m_rGameLevel.WorldDescriptor.CellToVectorIndex(vTilePosition);
                if(iTileIndex >= 0)
                {
                    CM_WorldTile.ExportData cTyleData = vWorldTiles[iTileIndex];
                    rSmellPoint.SmellGrade = rSmellPoint.OriginalSmellGrade + cTyleData.m_expTileProperty;
                }
                
                if(rSmellPoint.SmellGrade < CM_SmellPoint.SmellGradeNormal)
                {
                    rSmellPoint.CurrentState = CM_SmellPoint.States.STATE_DELETABLE;
                    bSomeDeleted = true;
                }
            }
        }

        if(bSomeDeleted == true)
        {
            CM_AudioManager.Instance.PlaySoundAtPointFromRandomGroup(CM_AudioManager.AudioGroups.GROUP_VACUUM, Vector3.zero);     
        }
    }

    public override void SaveCurrentState()
    {
        // Only the last request in the list takes effect, and its Initialize method runs before
        // the base class records the state.
        if(m_vChangeStateRequest.Count > 0)
        {
            // The list is copied before clearing, so the last entry can still be read.
            List<int> rajRequests = new List<int>(m_vChangeStateRequest);
            m_vChangeStateRequest.Clear();
            NextState = rajRequests[rajRequests.Count-1];
                
            if(Debug.isDebugBuild == true && rajRequests.Count > 1)
            {
                Debug.LogWarning("ATTENZIONE " + name + " ha subito più di un cambio di stato nello stesso frame.");
            }
            
            switch((States)NextState)
            {
                case States.STATE_PLAY:
                    InitializePlayState();
                    break;
                case States.STATE_DRAWING:
                    InitializeDrawingState();
                    break;
            }
        }
        base.SaveCurrentState();
    }

    /**
     * Esegue la logica del tipo di oggetto in base al valore del suo stato.
     * Se questo viene modificato deve eseguire la rispettiva funzione di inizializzazione.
     */
    public override void Update()
    {
        // Debug builds only: F1 prints the chain, F11 saves it to file, and F10 reloads it while
        // in drawing state.
        if(Debug.isDebugBuild == true)
        {
            if(Input.GetKeyDown(KeyCode.F1))
            {
                Debug_PrintSmellPointsStatistics();
            }
            if(Input.GetKeyDown(KeyCode.F11))
            {
                SaveToFile();
            }
            if(CurrentState == (int)States.STATE_DRAWING && Input.GetKeyDown(KeyCode.F10))
            {
                LoadFromFile();
            }
        }

        // Once the warned point leaves both the reachable and unreachable states, for example
        // after going back to the pool, the warning is no longer kept alive.
        if(CurrentState == (int)States.STATE_DRAWING && m_rDrawnOnWallSmellPoint != null && (m_rDrawnOnWallSmellPoint.CurrentState == CM_SmellPoint.States.STATE_NOT_REACHABLE || m_rDrawnOnWallSmellPoint.CurrentState == CM_SmellPoint.States.STATE_REACHABLE) == false)
        {
            m_rDrawnOnWallSmellPoint = null;
            m_rDrawOnWallFeedback = null;
        }

        if(m_rDrawOnWallFeedback != null)
        {
            // Scales the warning with camera zoom, so an orthographic size twice the reference
            // doubles its scale.
            float fScaleFactor = m_rGameLevel.CameraManager.MainCamera.orthographicSize / CM_CameraManager.EditCameraReferenceSize;
            m_rDrawOnWallFeedback.PlaneLocalScale = m_rDrawOnWallFeedback.OriginalScale * fScaleFactor;
            m_rDrawOnWallFeedback.Active = true;
            m_rDrawOnWallFeedback.Visible = m_rDrawnOnWallSmellPoint.IsConfirmed && CurrentState == (int)States.STATE_DRAWING;
            m_rDrawOnWallFeedback.KeepAlive();
        }
    }

    /**
     * Esegue la fisica dell'oggetto in base al valore del suo stato.
     * Se questo viene modificato deve eseguire la rispettiva funzione di inizializzazione.
     */
    public override void FixedUpdate()
    {
        // Tile changes are applied before the state update, so drawing and tracing in this step
        // already see the new grades.
        if(MessageHandler.ReceivedMessageWithID(MessageID.MSGID_TILEMODIFIER_CHANGESTATE) != null)
        {
            UpdateTileProperties();
        }

        switch((States)CurrentState)
        {
            case States.STATE_PLAY:
                UpdatePlayState();
                break;
            case States.STATE_DRAWING:
                UpdateDrawingState();
                break;
        }
        base.FixedUpdate();
    }

    public void Reset()
    {
        // Cuts every point after the head, clears all backups so a later restore brings nothing
        // back, and returns to drawing.
        if(m_rFirstSmellPoint.Next != null)
        {
            m_rFirstSmellPoint.Next.CurrentState = CM_SmellPoint.States.STATE_DELETABLE;
        }
        RemoveDeletable();
        
        m_rFirstSmellPoint.CleanBackupData();
        foreach(CM_SmellPoint ptr in m_SmellPointsRepository)
        {
            ptr.CleanBackupData();
        }

        CurrentState = (int)States.STATE_DRAWING;
    }

    private void ResetTouchState()
    {
        m_bConnected        = false;
        m_bTraceLine        = false;
        m_bWantUseBold      = false;
        m_eTouchState       = TouchMode.MODE_NOTOUCH;
    }

    /// <summary>
    /// Uses the first pointer inside the camera viewport whose ray hits the touch plane over a
    /// valid grid cell. The hit is set to the head's z. Bold comes from a finger touch or the HUD
    /// shift button. When no pointer qualifies, the ref positions keep their last values.
    /// </summary>
    private bool DrawingPoint(ref Vector3 vTouchPoint, ref Vector3 vDrawingPoint, out bool bWantUseBold)
    {
        bool bIsDrawing = false;
        bWantUseBold = false;
        if(m_rGameLevel.CanDraw == true)
        {
            CM_PointerInfo[] rajPointers = CM_InputManager.GetPointers();
            if(rajPointers != null)
            {
                for(int i = 0 ; i < rajPointers.Length && bIsDrawing == false ; i++)
                {
                    if(m_rGameLevel.CameraManager.IsPointIntoCameraViewport(rajPointers[i].m_vPosition) == true)
                    {
                        Vector3 vFakePoint = Vector3.zero;
                        Ray rRay = m_rGameLevel.CameraManager.MainCamera.ScreenPointToRay(rajPointers[i].m_vPosition);
                        vFakePoint = CM_Utils.RayPlaneIntersection(m_rTouchPlane, rRay.origin, rRay.direction);
                        vFakePoint.z = m_rFirstSmellPoint.Point.z;
                        
                        if(m_rGameLevel.WorldDescriptor.CellToVectorIndex(m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(vFakePoint)) >= 0)
                        {
                            vTouchPoint = rajPointers[i].m_vPosition;
                            vDrawingPoint = vFakePoint;
                            bWantUseBold = rajPointers[i].m_eSource == CM_PointerInfo.PointerSource.SOURCE_FINGER || m_rGameLevel.LevelHUD.SmellShiftPressed == true;
                            bIsDrawing = true;
                        }
                    }
                }
            }
        }
        return bIsDrawing;
    }

    /// <summary>
    /// Every point of the trail is saved at normal grade; LoadTrail skips the first entry, which
    /// stands for the head.
    /// </summary>
    public void SaveTrail(Vector3[] vPoints)
    {
        m_vReplayData = new List<ReplayData>();
        for(int i = 0 ; i < vPoints.Length ; i++)
        {
            ReplayData rData = new ReplayData();
            rData.m_vPoint = vPoints[i];
            rData.m_fSmellLevel = CM_SmellPoint.SmellGradeNormal;
            m_vReplayData.Add(rData);
        }
    }

    /// <summary>
    /// Saves every chained point, including the head and unconfirmed ones, with its current grade.
    /// </summary>
    public void SaveTrail()
    {
        m_vReplayData = new List<ReplayData>();
        for(CM_SmellPoint rSmellPoint = m_rFirstSmellPoint ; rSmellPoint != null ; rSmellPoint = rSmellPoint.Next)
        {
            ReplayData rData = new ReplayData();
            rData.m_vPoint = rSmellPoint.Point;
            rData.m_fSmellLevel = rSmellPoint.SmellGrade;
            m_vReplayData.Add(rData);
        }
    }

    /// <summary>
    /// Clears the chain and its backups the same way as Reset, then rebuilds the chain from entry 1
    /// on, since entry 0 matches the head. Single.MaxValue as the budget keeps each saved grade
    /// uncapped.
    /// </summary>
    public void LoadTrail()
    {
        if(m_rFirstSmellPoint.Next != null)
        {
            m_rFirstSmellPoint.Next.CurrentState = CM_SmellPoint.States.STATE_DELETABLE;
        }
        RemoveDeletable();
        
        m_rFirstSmellPoint.CleanBackupData();
        foreach(CM_SmellPoint ptr in m_SmellPointsRepository)
        {
            ptr.CleanBackupData();
        }

        CM_SmellPoint rCurrentSmellPoint = m_rFirstSmellPoint;
        if(m_vReplayData != null)
        {
            for(int i = 1 ; i < m_vReplayData.Count ; i++)
            {
                ReplayData rData = m_vReplayData[i];
                rCurrentSmellPoint = InitializeSmellPoint(rCurrentSmellPoint, rData.m_vPoint, Single.MaxValue, rData.m_fSmellLevel);
            }
        }
    }

    /// <summary>
    /// Writes the confirmed count, then four keyed values per chained point prefixed with the
    /// point's Id, and adds each point's x and y at a fixed z to the tutorial file.
    /// </summary>
    private void SaveToFile()
    {        
        CM_FileManager.Instance().WriteFile(CM_FileManager.FileId.FILEID_TRAIL, m_vFileLabelString[(int)FileLabel.FILE_POINTS_COUNT], PointsCount, false );
        CM_FileManager.Instance().WriteFile(CM_FileManager.FileId.FILEID_TUTORIAL_TRAIL, m_vFileLabelString[(int)FileLabel.FILE_POINTS_COUNT], PointsCount, false );
        for(CM_SmellPoint rSmellPoint = m_rFirstSmellPoint ; rSmellPoint != null ; rSmellPoint = rSmellPoint.Next)
        {
            CM_FileManager.Instance().WriteFile(CM_FileManager.FileId.FILEID_TRAIL, rSmellPoint.Id + "_" + m_vFileLabelString[(int)FileLabel.FILE_POINT_X], rSmellPoint.Point.x, true );
            CM_FileManager.Instance().WriteFile(CM_FileManager.FileId.FILEID_TRAIL, rSmellPoint.Id + "_" + m_vFileLabelString[(int)FileLabel.FILE_POINT_Y], rSmellPoint.Point.y, true );
            CM_FileManager.Instance().WriteFile(CM_FileManager.FileId.FILEID_TRAIL, rSmellPoint.Id + "_" + m_vFileLabelString[(int)FileLabel.FILE_POINT_Z], rSmellPoint.Point.z, true );
            CM_FileManager.Instance().WriteFile(CM_FileManager.FileId.FILEID_TRAIL, rSmellPoint.Id + "_" + m_vFileLabelString[(int)FileLabel.FILE_POINT_SMELL], rSmellPoint.SmellGrade, true );
            CM_FileManager.Instance().WriteTutorialFile( rSmellPoint.Point.x, rSmellPoint.Point.y, -0.05f, true );
        }
    }

    /// <summary>
    /// Clears the chain as Reset does, then appends points after the connection point from the
    /// trail file.
    /// </summary>
    private void LoadFromFile()
    {
        if(m_rFirstSmellPoint.Next != null)
        {
            m_rFirstSmellPoint.Next.CurrentState = CM_SmellPoint.States.STATE_DELETABLE;
        }
        RemoveDeletable();
        
        m_rFirstSmellPoint.CleanBackupData();
        foreach(CM_SmellPoint ptr in m_SmellPointsRepository)
        {
            ptr.CleanBackupData();
        }
        
        List<CM_FileManager.KeyValuePair> vFile = CM_FileManager.Instance().ReadFile(CM_FileManager.FileId.FILEID_TRAIL);
        if(vFile.Count > 0)
        {
            int iCount = 0;
            if(vFile[(int)FileLabel.FILE_POINTS_COUNT].m_strKey == m_vFileLabelString[(int)FileLabel.FILE_POINTS_COUNT])
            {
                iCount = (int)vFile[(int)FileLabel.FILE_POINTS_COUNT].m_fValue;
            }
            
            // In the layout SaveToFile writes (the count entry, then four entries per point with
            // the head first), index 5 is the X entry of the first point after the head.
            int iKeyIndex = 5;

            CM_SmellPoint rCurrentSmellPoint = ConnectionPoint;
            for(int i = 1 ; i < iCount ; i++)
            {
                CM_FileManager.KeyValuePair cPointDataX = vFile[iKeyIndex + (int)(FileLabel.FILE_POINT_X - FileLabel.FILE_POINT_X)];
                CM_FileManager.KeyValuePair cPointDataY = vFile[iKeyIndex + (int)(FileLabel.FILE_POINT_Y - FileLabel.FILE_POINT_X)];
                CM_FileManager.KeyValuePair cPointDataZ = vFile[iKeyIndex + (int)(FileLabel.FILE_POINT_Z - FileLabel.FILE_POINT_X)];
                CM_FileManager.KeyValuePair cPointDataSmell = vFile[iKeyIndex + (int)(FileLabel.FILE_POINT_SMELL - FileLabel.FILE_POINT_X)];
                
                Vector3 vPoint = new Vector3(cPointDataX.m_fValue, cPointDataY.m_fValue, cPointDataZ.m_fValue);
                rCurrentSmellPoint = InitializeSmellPoint(rCurrentSmellPoint, vPoint, Single.MaxValue, cPointDataSmell.m_fValue);

                iKeyIndex += 4;// Numero di chiavi
            }
        }
    }

    /// <summary>
    /// Logs each chained point with its neighbours' Ids, state, grade and confirmation, then the
    /// pool's size and Ids.
    /// </summary>
    private void Debug_PrintSmellPointsStatistics()
    {
        Debug.Log("-------------------------- ACTIVE SMELLPOINTS --------------------------");
        int iCount = 0;
        for(CM_SmellPoint rSmellPoint = m_rFirstSmellPoint ; rSmellPoint != null ; rSmellPoint = rSmellPoint.Next)
        {
            CM_SmellPoint rPrev = rSmellPoint.Prev;
            CM_SmellPoint rNext = rSmellPoint.Next;
            if(rPrev != null && rNext != null)
            {
                Debug.Log("[ " + rPrev.Id + " ] <- [ " + rSmellPoint.Id + " ] -> [ " + rNext.Id + " ] State: [ " + rSmellPoint.CurrentState + " ] SmellGrade: " + rSmellPoint.SmellGrade + " Confirmed: " + rSmellPoint.IsConfirmed);
            }
            else if(rPrev == null && rNext != null)
            {
                Debug.Log("[ NOTHING ] <- [ " + rSmellPoint.Id + " ] -> [ " + rNext.Id + " ] State: [ " + rSmellPoint.CurrentState + " ] SmellGrade: " + rSmellPoint.SmellGrade + " Confirmed: " + rSmellPoint.IsConfirmed);
            }
            else if(rPrev != null && rNext == null)
            {
                Debug.Log("[ " + rPrev.Id + " ] <- [ " + rSmellPoint.Id + " ] -> [ NOTHING ] State: [ " + rSmellPoint.CurrentState + " ] SmellGrade: " + rSmellPoint.SmellGrade + " Confirmed: " + rSmellPoint.IsConfirmed);
            }
            else if(rPrev == null && rNext == null)
            {
                Debug.Log("[ NOTHING ] <- [ " + rSmellPoint.Id + " ] -> [ NOTHING ] State: [ " + rSmellPoint.CurrentState + " ] SmellGrade: " + rSmellPoint.SmellGrade + " Confirmed: " + rSmellPoint.IsConfirmed);
            }
            iCount++;
        }
        Debug.Log("Count = " + iCount);
        Debug.Log("\n\n");
        Debug.Log("-------------------------- REPOSITORY --------------------------");
        Debug.Log("Count = " + m_SmellPointsRepository.Count);
        foreach(CM_SmellPoint rSmellPoint in m_SmellPointsRepository)
        {
            Debug.Log(rSmellPoint.Id);
        }
    }
}
