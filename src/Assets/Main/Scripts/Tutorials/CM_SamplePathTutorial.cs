/*
 * Runs a path-drawing tutorial. It checks the player's drawn path against ordered groups of tile
 * cells, and while idle it animates a pen or finger feedback along a sequence of world points.
 * States change in two steps: ChangeState, called at the top of FixedUpdate, promotes the pending
 * NextState to the current state and runs that state's Initialize method, and the matching Update
 * method then runs in the same FixedUpdate. The per-frame Update only animates the pen, and only
 * in the idle state while UpdateIdleState has set m_bCanAnimateLine, so the two update loops
 * communicate through that flag. IsPathValid and IsSmellValid both walk the level's chain of
 * confirmed smell points and compare it with the tile groups. NextState is public, so states can
 * also be requested from outside.
 */
using UnityEngine;
using System.Collections.Generic;

public class CM_SamplePathTutorial
{
    private CM_Level m_rGameLevel;

    /// <summary>
    /// Ordered groups of grid cells: group j lists the cells that count as step j, and a valid path
    /// visits the groups in index order, starting from group 0.
    /// </summary>
    private Vector3[][] m_vTileSequence;
    /// <summary>
    /// World positions the pen demo moves through, in order; when m_bDrawPoints is set, one hidden
    /// marker node is created at each of them.
    /// </summary>
    private Vector3[] m_vPointsSequence;
    private List<GameObject> m_vPointsObjects;
    /// <summary>
    /// Makes IsSmellValid require SmellGradeHigh instead of SmellGradeNormal, and lets the pen demo
    /// start whatever the current path status is.
    /// </summary>
    private bool m_bPathMustBeStrong;
    /// <summary>
    /// Pen positions are projected onto this plane; with normal Vector3.back and distance -10 its
    /// points satisfy -z - 10 = 0, that is z = -10.
    /// </summary>
    private Plane m_rDrawPlane;

    private CM_FeedbackObject m_rPenFeedback;
    /// <summary>
    /// Start time of the current pause, shared by the START_PAUSE and END pen states; both wait
    /// m_fPenPauseTimeLength seconds from it.
    /// </summary>
    private float m_fPenPauseStartTimestamp;
    private CM_Vector3Interpolator m_rPenPositionInterpolator;

    /// <summary>
    /// When set, the pen starts at the path manager's connection point and continues from the
    /// nearest sequence point rather than from the first one.
    /// </summary>
    private bool m_bPointerFromConnection;
    /// <summary>
    /// Written by UpdateIdleState inside FixedUpdate and read by Update, so the pen only animates
    /// while the player is neither drawing nor sliding the smell bar.
    /// </summary>
    private bool m_bCanAnimateLine;

    private CM_FeedbackGenerator.FeedbackName m_eFeedbackName;

    public enum States
    {
        /// <summary>
        /// As a next state, STATE_NONE means no change is pending; as a current state, neither
        /// update switch handles it.
        /// </summary>
        STATE_NONE = -1,
        STATE_OFF,
        STATE_IDLE,
        STATE_DRAWING,
        STATE_VALIDATE,

        STATE_COUNT,
    }
    /// <summary>
    /// Starts with no current state; the constructor queues STATE_OFF, so the first ChangeState
    /// runs InitializeOffState.
    /// </summary>
    private States m_eCurrentState = States.STATE_NONE;
    private States m_eNextState = States.STATE_NONE;

    /// <summary>
    /// Pen cycle: START places the feedback, START_PAUSE waits, MOVEMENT walks the points, and END
    /// waits and then loops back to START.
    /// </summary>
    public enum PenStates
    {
        STATE_NONE = -1,
        STATE_START,
        STATE_START_PAUSE,
        STATE_MOVEMENT,
        STATE_END,

        STATE_COUNT,
    }
    private PenStates m_ePenState = PenStates.STATE_NONE;
    private readonly float m_fPenPauseTimeLength = 0.5f;
    /// <summary>
    /// Index of the point the pen is heading to; it is -1 before the first move, so the first
    /// increment selects point 0.
    /// </summary>
    private int m_iCurrentPointSequence = -1;
    /// <summary>
    /// Passed to every StartVector3Interpolation call for the pen; only InitializePath changes it
    /// after construction.
    /// </summary>
    private float m_fPenSpeed = 10.0f;

    private bool m_bDrawPoints = true;

    /// <summary>
    /// Stores the path data, queues STATE_OFF and, when bDrawPoints is set, builds the marker
    /// nodes; in that case vPointsSequence must be non-null, because its length sizes the node
    /// list.
    /// </summary>
    public CM_SamplePathTutorial(CM_Level rGameLevel, Vector3[][] vTilesSequence, Vector3[] vPointsSequence, bool bPathMustBeStrong, bool bDrawPoints, CM_FeedbackGenerator.FeedbackName eFeedbackName, bool bPointerFromConnection)
    {
        //set params
        m_eCurrentState = States.STATE_NONE;
        m_eNextState = States.STATE_OFF;
        m_rGameLevel = rGameLevel;
        m_vTileSequence = vTilesSequence;
        m_vPointsSequence = vPointsSequence;
        m_bDrawPoints = bDrawPoints;
        m_bPathMustBeStrong = bPathMustBeStrong;
        m_eFeedbackName = eFeedbackName;
        m_bPointerFromConnection = bPointerFromConnection;

        //store the nodes
        if (m_bDrawPoints)
        {
            // Parent object that groups the marker nodes; it is created even when the point
            // sequence is empty.
            GameObject rTutorialNode = new GameObject(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_TUTORIAL_NODE]);
            m_vPointsObjects = new List<GameObject>(m_vPointsSequence.Length);
            for(int iSeq = 0; iSeq < m_vPointsSequence.Length; ++iSeq)
            {
                GameObject rNode = Object.Instantiate(m_rGameLevel.PathManager.m_rSmellPointPrefab) as GameObject;
                rNode.name = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SMELLPOINTS_NAME] + iSeq; 
                rNode.transform.parent = rTutorialNode.transform;
                rNode.transform.position = m_vPointsSequence[iSeq];
                // The first node faces the goal object, which is found by name, and each later
                // node faces the point before it.
                Vector3 lookAtTarget = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_GOAL]).transform.position;
                if (iSeq > 0)
                {
                    lookAtTarget = m_vPointsSequence[iSeq - 1];
                }
                // Left-multiplying applies the look rotation towards the target on top of the
                // prefab's own orientation.
                rNode.transform.rotation = CM_Utils.LookAtRotationQuaternion(rNode.transform.right, -rNode.transform.forward,lookAtTarget - m_vPointsSequence[iSeq], Vector3.back) * rNode.transform.rotation;
                // Nodes stay hidden until InitializeIdleState activates them.
                rNode.SetActive(false);
                m_vPointsObjects.Add(rNode);
            }
        }
        //set draw plane
        m_rDrawPlane = new Plane(Vector3.back, -10.0f);

        //set pen
        m_ePenState = PenStates.STATE_NONE;
        m_rPenFeedback = null;
        // The pen moves between two points by linear interpolation.
        m_rPenPositionInterpolator = new CM_Vector3Interpolator(CM_IntMethod.InterpolatorType.IT_LINEAR);
    }

    public States CurrentState { get { return m_eCurrentState; } }
    /// <summary>
    /// Any value other than STATE_NONE schedules a transition for the next ChangeState; setting it
    /// twice before then keeps only the second value.
    /// </summary>
    public States NextState { get { return m_eNextState; } set { m_eNextState = value; } }  

    /// <summary>
    /// Swaps in new tile and point sequences and a new pen speed, and rebuilds the marker nodes the
    /// way the constructor does; the tutorial state and pen phase are left untouched.
    /// </summary>
    public void InitializePath(Vector3[][] vNewTilesSequence, Vector3[] vNewPointsSequence, bool bDrawPoints, float fPenSpeed)
    {
        m_vTileSequence = vNewTilesSequence;
        m_vPointsSequence = vNewPointsSequence;
        m_bDrawPoints = bDrawPoints;
        m_fPenSpeed = fPenSpeed;
        // Markers from the earlier sequence are destroyed first, so the list ends up holding only
        // the new sequence's nodes.
        if (m_vPointsObjects != null)
        {
            for (int i = 0; i < m_vPointsObjects.Count; ++i)
            {
                Object.Destroy(m_vPointsObjects[i]);
            }
            m_vPointsObjects.Clear();
        }
        // The rebuilt nodes start inactive, so if the tutorial is already idle they stay hidden
        // until idle is entered again.
        if (m_bDrawPoints)
        {
            GameObject rTutorialNode = new GameObject(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_TUTORIAL_NODE]);
            m_vPointsObjects = new List<GameObject>(m_vPointsSequence.Length);
            for (int iSeq = 0; iSeq < m_vPointsSequence.Length; ++iSeq)
            {
                GameObject rNode = Object.Instantiate(m_rGameLevel.PathManager.m_rSmellPointPrefab) as GameObject;
                rNode.name = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SMELLPOINTS_NAME] + iSeq;
                rNode.transform.parent = rTutorialNode.transform;
                rNode.transform.position = m_vPointsSequence[iSeq];
                Vector3 lookAtTarget = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_GOAL]).transform.position;
                if (iSeq > 0)
                {
                    lookAtTarget = m_vPointsSequence[iSeq - 1];
                }
                rNode.transform.rotation = CM_Utils.LookAtRotationQuaternion(rNode.transform.right, -rNode.transform.forward, lookAtTarget - m_vPointsSequence[iSeq], Vector3.back) * rNode.transform.rotation;
                rNode.SetActive(false);
                m_vPointsObjects.Add(rNode);
            }
        }
    }

    private void InitializeOffState()
    {
        if (m_vPointsObjects != null)
        {
            foreach (GameObject rNode in m_vPointsObjects)
            {
                rNode.SetActive(false);
            }
        }
    }

    private void UpdateOffState()
    {

    }

    /// <summary>
    /// Restarts the pen cycle from START and shows the markers; animation stays off until
    /// UpdateIdleState confirms that the player is not drawing.
    /// </summary>
    private void InitializeIdleState()
    {
        m_ePenState = PenStates.STATE_START;
        if (m_vPointsObjects != null)
        {
            foreach (GameObject rNode in m_vPointsObjects)
            {
                rNode.SetActive(true);
            }
        }
        m_bCanAnimateLine = false;
    }

    private void UpdateIdleState()
    {
        // Leaves idle when the player starts drawing or slides the smell bar, but only if there
        // are tile groups to check against.
        if ((m_rGameLevel.PathManager.TouchState == CM_PathManager.TouchMode.MODE_DRAWING_RIGHT ||
            m_rGameLevel.LevelHUD.SmellBarIsSliding) &&
            m_vTileSequence != null && m_vTileSequence.GetLength(0) > 0)
        {
            NextState = States.STATE_DRAWING;
            // Dropping the reference stops Update from calling KeepAlive on the current feedback.
            m_rPenFeedback = null;
            m_bCanAnimateLine = false;
        }
        else
        {
            m_bCanAnimateLine = true;
        }
    }

    private void InitializeDrawingState()
    {
        
    }

    private void UpdateDrawingState()
    {
        // Moves to STATE_VALIDATE in the first FixedUpdate in which the input manager reports no
        // touch.
        if (!CM_InputManager.IsTouching)
        {
            NextState = States.STATE_VALIDATE;
        }
    }

    /// <summary>
    /// Validate has no behaviour of its own; the tutorial stays in it until NextState is set.
    /// </summary>
    private void InitializeValidateState()
    {
    }

    private void UpdateValidateState()
    {
    }

    /// <summary>
    /// PATH_VALID and PATH_TO_VALIDATE let a check continue; PATH_NOT_VALID ends the loop in
    /// IsPathValid.
    /// </summary>
    public bool ContinueValidation(CheckPath ePathStatus)
    {
        return ePathStatus == CheckPath.PATH_VALID ||
               ePathStatus == CheckPath.PATH_TO_VALIDATE;
    }

    /// <summary>
    /// PATH_TO_VALIDATE means the path is consistent so far but has not yet ended in the last tile
    /// group.
    /// </summary>
    public enum CheckPath
    {
        PATH_NOT_VALID,
        PATH_VALID,
        PATH_TO_VALIDATE,
    }
    /// <summary>
    /// Maps each confirmed smell point from StartPoint to a grid cell and records the tile-group
    /// index of each run of cells, then checks that these indices never skip or go back. Points
    /// before the first one that lands on a group-0 cell are ignored. m_vTileSequence needs at
    /// least one group, because group 0 is read directly.
    /// </summary>
    public CheckPath IsPathValid()
    {
        bool bStarted = false;
        List<int> iTilesType = new List<int>(0);
        for (CM_SmellPoint rCurrent = m_rGameLevel.PathManager.StartPoint;
             rCurrent != null && rCurrent.IsConfirmed;
             rCurrent = rCurrent.Next)
        {
           Vector3 vCurrentTile = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(rCurrent.Point);

           if (!bStarted)
           {
               for (int i = 0; i < m_vTileSequence[0].Length && !bStarted; ++i)
               {
                   if (vCurrentTile == m_vTileSequence[0][i])
                   {
                       bStarted = true;
                   }
               }
           }
           
           if (bStarted)
           {
               int iCurrentTileType = -1;
               // Takes the lowest group index that contains the cell, or -1 if no group does; a -1
               // always fails the order check below, because the cursor is never negative.
               for (int j = 0; j < m_vTileSequence.GetLength(0) && iCurrentTileType == -1; ++j)
               {
                   for (int i = 0; i < m_vTileSequence[j].Length && iCurrentTileType == -1; ++i)
                   {
                       if (vCurrentTile == m_vTileSequence[j][i])
                       {
                           iCurrentTileType = j;
                       }
                   }
               }
               // Consecutive points in the same group collapse into one entry, so groups 0,0,1,1,2
               // are recorded as 0,1,2.
               if (iTilesType.Count == 0 ||
                   iTilesType[iTilesType.Count - 1] != iCurrentTileType)
               {
                    iTilesType.Add(iCurrentTileType);
               }
           }
        }

        // With no recorded entries, for example when no point has reached group 0, the loop does
        // not run and the result stays PATH_TO_VALIDATE.
        CheckPath ePathStatus = CheckPath.PATH_TO_VALIDATE;
        int iCursor = 0;
        // Each entry must equal the cursor or the next group. With three groups, 0,1,2 becomes
        // PATH_VALID, 0,1 stays PATH_TO_VALIDATE, and 0,2 or 0,1,0 become PATH_NOT_VALID.
        for (int i = 0; i < iTilesType.Count && ContinueValidation(ePathStatus); ++i)
        {
            int iCurrentTile = iTilesType[i];
            if (iCurrentTile == iCursor)
            {
                ePathStatus = CheckPath.PATH_TO_VALIDATE;
            }
            else if (iCurrentTile == iCursor + 1)
            {
                ++iCursor;
                ePathStatus = CheckPath.PATH_TO_VALIDATE;
            }
            else
            {
                ePathStatus = CheckPath.PATH_NOT_VALID;
            }

            // Only the last entry can promote the result, so the path counts as complete only if
            // it ends in the final group.
            if (ContinueValidation(ePathStatus) && i == iTilesType.Count - 1 && iTilesType[i] == m_vTileSequence.GetLength(0) - 1)
            {
                ePathStatus = CheckPath.PATH_VALID;
            }
        }
        // The path manager's own check overrides everything: if it rejects the path, the result is
        // PATH_NOT_VALID whatever the group order.
        if (!m_rGameLevel.PathManager.IsPathValid)
        {
            ePathStatus = CheckPath.PATH_NOT_VALID;
        }
        return ePathStatus;
    }

    /// <summary>
    /// Requires every tile group to contain at least one cell visited by a confirmed smell point
    /// whose grade exactly equals the expected grade, and stops at the first group that fails. The
    /// order of visits is not checked here, and with no groups the result is true.
    /// </summary>
    public bool IsSmellValid()
    {
        bool bValid = true;

        float fExpectedSmell = CM_SmellPoint.SmellGradeNormal;
        if(m_bPathMustBeStrong)
        {
            fExpectedSmell = CM_SmellPoint.SmellGradeHigh;
        }

        for (int i = 0; i < m_vTileSequence.GetLength(0) && bValid; ++i)
        {
            bValid = false;
            for (int j = 0; j < m_vTileSequence[i].Length && !bValid; ++j)
            {
                // The whole confirmed chain is walked again for each cell, so the cost grows with
                // groups times cells times points.
                for (CM_SmellPoint rCurrent = m_rGameLevel.PathManager.StartPoint;
                     rCurrent != null && rCurrent.IsConfirmed;
                     rCurrent = rCurrent.Next)
                {
                    Vector3 vCurrentTile = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(rCurrent.Point);
                    if(vCurrentTile == m_vTileSequence[i][j] &&
                       rCurrent.SmellGrade == fExpectedSmell)
                    {
                        bValid = true;
                        break;
                    }
                }
            }
        }

        return bValid;
    }

    /// <summary>
    /// Applies any pending state first, so a state requested in one tick is initialised and then
    /// updated at the start of the next tick.
    /// </summary>
    public void FixedUpdate()
    {
        ChangeState();

        switch (CurrentState)
        {
            case States.STATE_OFF: UpdateOffState(); break;
            case States.STATE_IDLE: UpdateIdleState(); break;
            case States.STATE_DRAWING: UpdateDrawingState(); break;
            case States.STATE_VALIDATE: UpdateValidateState(); break;
            default: break;
        }

    }

    public void Update()
    {
        switch (CurrentState)
        {
            case States.STATE_IDLE:
                if (m_bCanAnimateLine)
                {
                    switch (m_ePenState)
                    {
                        case PenStates.STATE_START:
                            // A strong-path tutorial always starts the demo; otherwise the demo
                            // starts only while the drawn path is still in progress, and this
                            // check repeats every frame until it passes.
                            if (m_bPathMustBeStrong || (!m_bPathMustBeStrong && IsPathValid() == CheckPath.PATH_TO_VALIDATE))
                            {
                                m_rPenFeedback = m_rGameLevel.FeedbackGenerator.RunFeedback(m_eFeedbackName);

                                Camera rCurrentCamera = m_rGameLevel.CameraManager.MainCamera;
                                Vector3 vFirstPoint = Vector3.zero;
                                // Converting the world point to screen space and casting a camera
                                // ray back onto the z = -10 plane puts the pen where the point
                                // appears on screen, whatever the point's own depth.
                                if (m_bPointerFromConnection)
                                {
                                    vFirstPoint = rCurrentCamera.WorldToScreenPoint(m_rGameLevel.PathManager.ConnectionPoint.Point);
                                }
                                else
                                {
                                    vFirstPoint = rCurrentCamera.WorldToScreenPoint(m_vPointsSequence[0]);
                                }
                                
                                Ray rMouseRay = rCurrentCamera.ScreenPointToRay(vFirstPoint);
                                m_rPenFeedback.transform.position = CM_Utils.RayPlaneIntersection(m_rDrawPlane, rMouseRay.origin, rMouseRay.direction);
                                m_fPenPauseStartTimestamp = Time.time;
                                m_ePenState = PenStates.STATE_START_PAUSE;
                            }
                            break;

                        case PenStates.STATE_START_PAUSE:
                            if (Time.time - m_fPenPauseStartTimestamp >= m_fPenPauseTimeLength)
                            {
                                if (m_bPointerFromConnection)
                                {
                                    // The pen continues from the sequence point nearest the
                                    // connection point; for this comparison the connection point's
                                    // z is set to -0.05.
                                    Vector3 vConnectionPoint = m_rGameLevel.PathManager.ConnectionPoint.Point;
                                    vConnectionPoint.z = -0.05f;
                                    float fMinDistance = float.MaxValue;
                                    for (int iPoint = 0; iPoint < m_vPointsSequence.Length; ++iPoint)
                                    {
                                        float fCurrentDistance = Vector3.Distance(m_vPointsSequence[iPoint], vConnectionPoint);
                                        if (fCurrentDistance < fMinDistance)
                                        {
                                            fMinDistance = fCurrentDistance;
                                            m_iCurrentPointSequence = iPoint;
                                        }
                                    }
                                    // Stepping back from the last point leaves MOVEMENT one move
                                    // to make, because it increments the index before it moves.
                                    if (m_iCurrentPointSequence == m_vPointsSequence.Length - 1 &&
                                        m_vPointsSequence.Length > 0)
                                    {
                                        --m_iCurrentPointSequence; //need to calculate look rotation
                                    }
                                }
                                else
                                {
                                    // MOVEMENT's first increment then targets point 0.
                                    m_iCurrentPointSequence = -1;
                                }
                                // A zero-to-zero interpolation replaces the previous one; MOVEMENT
                                // advances to the next point only once the interpolator reports
                                // Finished.
                                CM_Utils.StartVector3Interpolation(Vector3.zero, Vector3.zero, m_fPenSpeed, Time.time, m_rPenPositionInterpolator);
                                m_ePenState = PenStates.STATE_MOVEMENT;
                            }
                            break;

                        case PenStates.STATE_MOVEMENT:
                            bool bUpdatePosition = true;
                            // Each finished segment starts the next one, from the pen's current
                            // position to the next point's projection on the draw plane, at
                            // m_fPenSpeed.
                            if (m_rPenPositionInterpolator.Finished)
                            {
                                ++m_iCurrentPointSequence;
                                if (m_iCurrentPointSequence < m_vPointsSequence.Length)
                                {
                                    Camera rCurrentCamera = m_rGameLevel.CameraManager.MainCamera;
                                    Vector3 vPoint = rCurrentCamera.WorldToScreenPoint(m_vPointsSequence[m_iCurrentPointSequence]);
                                    Ray rMouseRay = rCurrentCamera.ScreenPointToRay(vPoint);
                                    Vector3 vProjectedPoint = CM_Utils.RayPlaneIntersection(m_rDrawPlane, rMouseRay.origin, rMouseRay.direction);

                                    CM_Utils.StartVector3Interpolation(m_rPenFeedback.transform.position, vProjectedPoint, m_fPenSpeed, Time.time, m_rPenPositionInterpolator);
                                }
                                else
                                {
                                    // After the last point, the position update is skipped for
                                    // this frame, so the pen stays where it ended rather than
                                    // reading the newly started interpolation.
                                    CM_Utils.StartVector3Interpolation(Vector3.zero, Vector3.zero, m_fPenSpeed, Time.time, m_rPenPositionInterpolator);
                                    m_fPenPauseStartTimestamp = Time.time;
                                    m_ePenState = PenStates.STATE_END;
                                    bUpdatePosition = false;
                                }
                            }
                            if (bUpdatePosition && m_rPenPositionInterpolator != null)
                            {
                                m_rPenPositionInterpolator.Update(Time.time);
                                m_rPenFeedback.transform.position = m_rPenPositionInterpolator.CurrentValue;
                            }
                            break;

                        case PenStates.STATE_END:
                            // After the same pause length, the reference is dropped and the cycle
                            // returns to START, which runs a new feedback.
                            if (Time.time - m_fPenPauseStartTimestamp >= m_fPenPauseTimeLength)
                            {
                                m_rPenFeedback = null;
                                m_ePenState = PenStates.STATE_START;
                            }
                            break;

                        default: break;
                    }

                    if (m_rPenFeedback != null)
                    {
                        // Scales by the camera's orthographic size over the edit reference size;
                        // for example 10 / 5 doubles OriginalScale, so the feedback keeps its
                        // on-screen size as the camera zooms.
                        float fScale = m_rGameLevel.CameraManager.MainCamera.orthographicSize / CM_CameraManager.EditCameraReferenceSize;
                        m_rPenFeedback.PlaneLocalScale = m_rPenFeedback.OriginalScale * fScale;

                        float fSign = 1.0f;
                        if (m_eFeedbackName == CM_FeedbackGenerator.FeedbackName.FEED_FINGER)
                        {
                            fSign = -1.0f;
                        }

                        // Shifts the plane by half its scaled size. In landscape a finger with
                        // PlaneLocalScale (2,1,4) gets (1,-2); in portrait the same scale gives
                        // (-2,-1), with the x and z halves swapped and negated.
                        Vector3 vPlanePosition = Vector3.zero;
                        if (CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT)
                        {
                            vPlanePosition.x = -(m_rPenFeedback.PlaneLocalScale.z * 0.5f);
                            vPlanePosition.y = -(m_rPenFeedback.PlaneLocalScale.x * 0.5f);
                        }
                        else
                        {
                            vPlanePosition.x = (m_rPenFeedback.PlaneLocalScale.x * 0.5f);
                            vPlanePosition.y = fSign * (m_rPenFeedback.PlaneLocalScale.z * 0.5f);
                        }
                        m_rPenFeedback.PlaneLocalPosition = vPlanePosition;
                        // Called every frame while the reference is held.
                        m_rPenFeedback.KeepAlive();
                    }
                }
                break; 
            default:
                break;
        }
    }

    /// <summary>
    /// Applies a pending state and runs its initializer once; it does nothing while NextState is
    /// STATE_NONE.
    /// </summary>
    public void ChangeState()
    {
        if(NextState != States.STATE_NONE)
        {
            m_eCurrentState = m_eNextState;
            m_eNextState = States.STATE_NONE;
           
            switch (CurrentState)
            {
                case States.STATE_OFF: InitializeOffState(); break;
                case States.STATE_IDLE: InitializeIdleState(); break;
                case States.STATE_DRAWING: InitializeDrawingState(); break;
                case States.STATE_VALIDATE: InitializeValidateState(); break;
                default: break;
            }

            // Clearing the request again means that a state requested from inside an Initialize
            // method would be dropped.
            NextState = States.STATE_NONE;
        }
    }
}
