/*
 * Drives four particle emitters that give visual feedback while the player draws or traces a path.
 * Awake creates each emitter from its prefab under the level cosmetics node and stops it at once.
 * A two-state machine handles the rest: FixedUpdate requests ON when the edit phase starts and OFF
 * when the run phase starts, and SaveCurrentState applies the last request and runs that state's
 * initializer. While ON, Update keeps the draw emitters under the pointer, changes which one plays
 * only when the path manager's touch mode changes, and springs the connection emitter toward the
 * current connection point.
 */
using UnityEngine;

public class CM_TouchFeedback : CM_LevelObject
{

    #region PRIVATE_FIELDS
    /// <summary>
    /// Unity's Plane(normal, d) holds the points where dot(normal, p) + d = 0, so with Vector3.back
    /// this is the plane z = CM_Utils.m_fSmellPointZPos.
    /// </summary>
    private Plane m_rDrawPlane;

    private ParticleSystem m_rConnectionEmitter;
    private ParticleSystem m_rDrawWrongEmitter;
    private ParticleSystem m_rDrawRightWeakEmitter;
    private ParticleSystem m_rDrawRightStrongEmitter;

    /// <summary>
    /// The touch mode seen on the previous ON frame, so play and stop calls happen only when the
    /// mode changes.
    /// </summary>
    private CM_PathManager.TouchMode m_etouchMode;

    #endregion

    #region PUBLIC_FIELDS
    public GameObject m_rConnectionEmitterPrefab;
    public GameObject m_rDrawWrongEmitterPrefab;
    public GameObject m_rDrawRightWeakEmitterPrefab;
    public GameObject m_rDrawRightStrongEmitterPrefab;
	#endregion

    #region PUBLIC_TYPES
    /// <summary>
    /// Only STATE_OFF and STATE_ON are handled by the switches below; any other value makes them do
    /// nothing.
    /// </summary>
    public enum States : int
    {
        STATE_NONE = -1,
        STATE_OFF = 0,
        STATE_ON = 1,
        STATE_COUNT = 2,
    }
    #endregion

	#region INHERITED_METHODS

	public override void Awake()
    {
        m_eObjectType = Type.TYPE_TOUCH_FEEDBACK;

        // create particles under the cosmetics node
        GameObject rInstancedObject = null;
        // The cosmetics node must exist when Awake runs, and each prefab must carry a
        // ParticleSystem, or the parenting and Stop calls below fail.
        GameObject rCosmeticsNode = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_COSMETICS_NODE]);
        rInstancedObject = Instantiate(m_rConnectionEmitterPrefab) as GameObject;
        rInstancedObject.transform.parent = rCosmeticsNode.transform;
        rInstancedObject.name = "ConnectionPointEmitter"; m_rConnectionEmitter = rInstancedObject.GetComponent<ParticleSystem>();
        m_rConnectionEmitter.Stop();
        rInstancedObject = Instantiate(m_rDrawWrongEmitterPrefab) as GameObject;
        rInstancedObject.transform.parent = rCosmeticsNode.transform;
        rInstancedObject.name = "DrawWrongEmitter"; m_rDrawWrongEmitter = rInstancedObject.GetComponent<ParticleSystem>();
        m_rDrawWrongEmitter.Stop();
        rInstancedObject = Instantiate(m_rDrawRightWeakEmitterPrefab) as GameObject;
        rInstancedObject.transform.parent = rCosmeticsNode.transform;
        rInstancedObject.name = "DrawRightWeakEmitter"; m_rDrawRightWeakEmitter = rInstancedObject.GetComponent<ParticleSystem>();
        m_rDrawRightWeakEmitter.Stop();
        rInstancedObject = Instantiate(m_rDrawRightStrongEmitterPrefab) as GameObject;
        rInstancedObject.transform.parent = rCosmeticsNode.transform;
        rInstancedObject.name = "DrawRightStrongEmitter"; m_rDrawRightStrongEmitter = rInstancedObject.GetComponent<ParticleSystem>();
        m_rDrawRightStrongEmitter.Stop();

        // draw plane
        m_rDrawPlane = new Plane(Vector3.back, CM_Utils.m_fSmellPointZPos);

		base.Awake();
    }

    public override void Start()
    {
        base.Start();

        CurrentState = (int)States.STATE_OFF;
    }

    #endregion

    #region PRIVATE_METHODS
    /// <summary>
    /// Clear as well as Stop removes particles still alive, so no trails stay on screen after
    /// feedback turns off.
    /// </summary>
    private void InitializeOffState()
    {
        m_rConnectionEmitter.Stop();
        m_rConnectionEmitter.Clear();

        m_rDrawWrongEmitter.Stop();
        m_rDrawWrongEmitter.Clear();

        m_rDrawRightWeakEmitter.Stop();
        m_rDrawRightWeakEmitter.Clear();

        m_rDrawRightStrongEmitter.Stop();
        m_rDrawRightStrongEmitter.Clear();
    }

    private void UpdateOffState()
    { }

    private void InitializeOnState()
    {
        // Snapping to the connection point on entry means the spring in UpdateOnState starts at
        // its target instead of gliding in from an old position.
        m_rConnectionEmitter.transform.position = m_rGameLevel.PathManager.ConnectionPoint.Point;
    }

    private void UpdateOnState()
    {
        // Read once per frame so the transition checks and the stored mode use the same value.
        CM_PathManager.TouchMode eCurrentTouchMode = m_rGameLevel.PathManager.TouchState;

        // position emitters
        Ray rCameraRay = m_rGameLevel.CameraManager.MainCamera.ScreenPointToRay(CM_InputManager.PointerPosition);
        // The draw emitters sit where the pointer's camera ray meets the draw plane, so they
        // follow the pointer at a fixed depth.
        Vector3 rSmellPointPos = CM_Utils.RayPlaneIntersection(m_rDrawPlane, rCameraRay.origin, rCameraRay.direction);
        m_rDrawWrongEmitter.transform.position = rSmellPointPos;
        m_rDrawRightStrongEmitter.transform.position = rSmellPointPos;
        m_rDrawRightWeakEmitter.transform.position = rSmellPointPos;

        // only update states if touch mode changes
        if (m_etouchMode != eCurrentTouchMode)
        {
            // Wrong and empty modes share one response, the wrong emitter plus an 8-particle burst
            // at the connection point; since this runs only on a mode change, the burst fires once
            // per transition, not every frame.
            if (eCurrentTouchMode == CM_PathManager.TouchMode.MODE_DRAWING_WRONG
                ||  eCurrentTouchMode == CM_PathManager.TouchMode.MODE_TRACING_WRONG
                ||  eCurrentTouchMode == CM_PathManager.TouchMode.MODE_DRAWING_EMPTY
                ||  eCurrentTouchMode == CM_PathManager.TouchMode.MODE_TRACING_EMPTY)
            {
                m_rDrawRightStrongEmitter.Stop();
                m_rDrawRightWeakEmitter.Stop();
                m_rDrawWrongEmitter.Play();

                // play connection point emitter burst
                m_rConnectionEmitter.Emit(8);
            }
            else if (eCurrentTouchMode == CM_PathManager.TouchMode.MODE_DRAWING_RIGHT
                    ||  eCurrentTouchMode == CM_PathManager.TouchMode.MODE_TRACING_RIGHT)
            {
                m_rDrawWrongEmitter.Stop();
                m_rDrawRightStrongEmitter.Stop();
                m_rDrawRightWeakEmitter.Stop();
                
                // The strong emitter needs BoldLine and tracing right. For example, BoldLine true
                // with MODE_DRAWING_RIGHT still plays the weak emitter.
                if (m_rGameLevel.PathManager.BoldLine
                    && eCurrentTouchMode != CM_PathManager.TouchMode.MODE_DRAWING_RIGHT)
                {
                    m_rDrawRightStrongEmitter.Play();
                }
                else
                {
                    m_rDrawRightWeakEmitter.Play();
                }
            }
            else if (eCurrentTouchMode == CM_PathManager.TouchMode.MODE_NOTOUCH)
            {
                // Stop without Clear lets existing particles fade out; the connection emitter is
                // left to the code below and keeps playing.
                m_rDrawWrongEmitter.Stop();
                m_rDrawRightWeakEmitter.Stop();
                m_rDrawRightStrongEmitter.Stop();
            }
        }

        // store current touchmode
        m_etouchMode = eCurrentTouchMode;

        // position connection emitter
        m_rConnectionEmitter.transform.position = CM_Utils.SpringInterpolationVector(m_rConnectionEmitter.transform.position, m_rGameLevel.PathManager.ConnectionPoint.Point, 0.05f, 1.0f);

        // don't play connection point emitter when drawing to it
        if (eCurrentTouchMode == CM_PathManager.TouchMode.MODE_DRAWING_RIGHT)
        {
            // While drawing right toward the connection point, its emitter is stopped and cleared
            // so its particles vanish at once; in any other mode it is restarted if it is idle.
            if (m_rConnectionEmitter.isPlaying)
            {
                m_rConnectionEmitter.Stop();
                m_rConnectionEmitter.Clear();
            }
        }
        else
        {
            if (!m_rConnectionEmitter.isPlaying)
            {
                m_rConnectionEmitter.Play();
            }
        }
    }

    #endregion

    #region INHERITED_METHODS

    public override void Update()
    {
        // Per-frame visuals for the current state; the OFF handler is empty, so only ON does work
        // here.
        switch ((States)CurrentState)
        {
            case States.STATE_OFF: { UpdateOffState();  } break;

            case States.STATE_ON: { UpdateOnState(); } break;
        }

        base.Update();
    }

    public override void FixedUpdate()
    {
        switch ((States)CurrentState)
        {
            case States.STATE_OFF:
                {
                    // Each state checks only for the message that leaves it: edit-phase start
                    // turns feedback on, and run-phase start turns it off.
                    if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
                    {
                        CurrentState = (int)States.STATE_ON;
                    }
                }
                break;

            case States.STATE_ON:
                {
                    if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null)
                    {
                        CurrentState = (int)States.STATE_OFF;
                    }
                }
                break;
        }

        base.Update();
    }

    public override void SaveCurrentState()
    {
        // get last state requested for next frame
        if (m_vChangeStateRequest.Count > 0)
        {
            // Only the last request in a frame counts. For example, requests [ON, OFF] give
            // NextState OFF, so only InitializeOffState runs, with a warning in debug builds.
            NextState = m_vChangeStateRequest[m_vChangeStateRequest.Count - 1];

            if (Debug.isDebugBuild && m_vChangeStateRequest.Count > 1)
            {
                Debug.LogWarning("ATTENZIONE " + name + " ha subito piu di un cambio di stato nello stesso frame.");
            }
            // Cleared so the same requests are not applied again on the next frame.
            m_vChangeStateRequest.Clear();

            // The chosen state's initializer runs here, before base.SaveCurrentState.
            switch ((States)NextState)
            {
                case States.STATE_OFF: { InitializeOffState(); } break;

                case States.STATE_ON: { InitializeOnState(); } break;
            }
        }

        base.SaveCurrentState();
    }
    #endregion
}
