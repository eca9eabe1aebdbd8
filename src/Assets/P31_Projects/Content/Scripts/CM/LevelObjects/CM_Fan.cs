/*
 * Runs a fan as a tile modifier with idle, on and off states. FixedUpdate polls incoming messages
 * and requests state changes, and SaveCurrentState applies the queued requests by calling the
 * matching Initialize method before the base class runs. While the fan is on, ApplyModificator
 * walks a straight line of cells in the fan's facing direction and lowers each cell's tile value.
 * The length of that line comes from raycasts in GetActualLength, and DrawParticles uses the same
 * length to place the dust and wind particles. Update keeps the LEDs and the looping sound in step
 * with the state and the playing animation clip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class CM_Fan : CM_TileModifier
{
    /// <summary>
    /// Subtracted from m_expTileProperty of every cell covered by the running fan in
    /// ApplyModificator.
    /// </summary>
    private readonly float m_fMalusToSet = 2.0f;
    private GameObject m_rFanObject;
    private GameObject m_rLedOnObject;
    private GameObject m_rLedOffObject;
    private ParticleSystem m_rDustParticles;
    private ParticleSystem m_rWindParticles;

    /// <summary>
    /// Set by InitializeIdleState once the end pose is already shown. The next InitializeOnState or
    /// InitializeOffState then skips its transition clip and clears the flag.
    /// </summary>
    private bool m_bFromInit;

    /// <summary>
    /// Looping sound chosen in Awake by clip name; it stays null if no attached AudioSource carries
    /// that clip.
    /// </summary>
    private AudioSource m_rOnLoop;

    /// <summary>
    /// Drives the LED blink in idle. A CurrentValue of 1 lights the on LED and a value of 0 lights
    /// the off LED.
    /// </summary>
    private CM_FloatInterpolator m_rBlinkInterpolator;


    //fan length from 0 to m_iFanLengthAction
    public int m_iFanLengthAction = 2;

    /// <summary>
    /// m_iCurrentLength holds the first reach measured outside idle. m_bLengthChanged is raised the
    /// first time a later measurement differs, and InitializeOnState then sends the fan-changed
    /// achievement message.
    /// </summary>
    private bool m_bLengthInitialized;
    private bool m_bLengthChanged;
    private int m_iCurrentLength;

    /// <summary>
    /// Button colour this fan answers to. It picks the LED pair and the base shown in Awake, and
    /// the message ids built by CM_Button.GetMessageId.
    /// </summary>
    public CM_Button.Channel m_eChannel = CM_Button.Channel.CHANNEL_NONE;

    public enum States
    {
        STATE_NONE = -1,
        STATE_IDLE = 0,
        STATE_ON,
        STATE_OFF
    };
    /// <summary>
    /// State entered when the run phase starts, and also the pose InitializeIdleState shows. With
    /// STATE_NONE the request is -1, which matches no case in FixedUpdate or SaveCurrentState.
    /// </summary>
    public States m_eInitState = States.STATE_NONE;

    public override void Awake()
    {
        m_eObjectType = CM_LevelObject.Type.TYPE_FAN;
        base.Awake();

        AddProperty(Property.PROP_SMELLRESIZER);

        m_rFanObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_OBJ]);

        // Every LED and base variant is hidden first, so that only the set matching m_eChannel is
        // switched back on below.
        CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED1_ON_OBJ]).SetActive(false);
        CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED1_OFF_OBJ]).SetActive(false);
        CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED2_ON_OBJ]).SetActive(false);
        CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED2_OFF_OBJ]).SetActive(false);
        CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED3_ON_OBJ]).SetActive(false);
        CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED3_OFF_OBJ]).SetActive(false);

        CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_BASE] + "1").SetActive(false);
        CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_BASE] + "2").SetActive(false);
        CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_BASE] + "3").SetActive(false);

        switch (m_eChannel)
        {
            case CM_Button.Channel.CHANNEL_RED:
                m_rLedOnObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED1_ON_OBJ]);
                m_rLedOffObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED1_OFF_OBJ]);
                CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_BASE] + "1").SetActive(true);
                break;
            case CM_Button.Channel.CHANNEL_GREEN:
                m_rLedOnObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED2_ON_OBJ]);
                m_rLedOffObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED2_OFF_OBJ]);
                CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_BASE] + "2").SetActive(true);
                break;
            case CM_Button.Channel.CHANNEL_BLUE:
                m_rLedOnObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED3_ON_OBJ]);
                m_rLedOffObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED3_OFF_OBJ]);
                CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_BASE] + "3").SetActive(true);
                break;
            // With no channel the antenna is hidden and both LED references stay null; Update
            // checks for null before using them.
            default:
                CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_ANTENNA]).SetActive(false);
                break;
        }

        // If several sources carry the fan-on clip, the last one in the array is kept.
        AudioSource[] arsSource = GetComponents<AudioSource>();
        for (int i = 0; i < arsSource.Length; i++)
        {
            if (arsSource[i].clip.name == CM_Utils.m_sdictSoundNames[CM_Utils.SFXId.SFX_FAN_ON])
            {
                m_rOnLoop = arsSource[i];
            }
        }

        m_rBlinkInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_BLINK_AND_PAUSE);

        // Both particle children need a ParticleSystem, because the state methods stop and play
        // them without null checks.
        GameObject goDustParticles = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_DUST_PARTICLES_OBJ]);
        GameObject goWindParticles = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_WIND_PARTICLES_OBJ]);
        m_rDustParticles = goDustParticles.GetComponent<ParticleSystem>();
        m_rWindParticles = goWindParticles.GetComponent<ParticleSystem>();
    }

    public override void Start()
    {
        base.Start();

        // Every fan starts idle whatever m_eInitState holds; the configured state is entered only
        // when the run-phase message arrives.
        CurrentState = (int)States.STATE_IDLE;
    }

    /// <summary>
    /// Called only from SaveCurrentState. It shows the on or off pose at once by setting the clip's
    /// time to its length, which skips the transition, and it sets the collider to match that pose.
    /// </summary>
    private void InitializeIdleState()
    {
        if (m_eInitState == States.STATE_ON)
        {
            m_rFanObject.animation.Play(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_ON]);
            m_rFanObject.animation[CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_ON]].time = m_rFanObject.animation[CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_ON]].length;
            m_rFanObject.animation.Stop(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_ON]);
            collider.enabled = true;
        }
        else if (m_eInitState == States.STATE_OFF)
        {
            m_rFanObject.animation.Play(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_OFF]);
            m_rFanObject.animation[CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_OFF]].time = m_rFanObject.animation[CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_OFF]].length;
            collider.enabled = false;
        }

        

        // Idle is still and silent: both particle systems and the loop sound stop.
        m_rDustParticles.Stop();
        m_rWindParticles.Stop();

        m_rOnLoop.Stop();
        this.m_bFromInit = true;
    }

    private void UpdateIdleState()
    {
        // Run-phase start sends the fan to its configured start state.
        if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null)
        {
            CurrentState = (int)m_eInitState;
        }
        else if (m_rMessageHandler.ReceivedMessageWithID(CM_Button.GetMessageId(m_eChannel, true)) != null)
        {
            // A press on this fan's channel while idle starts a 0-to-1 blink lasting 0.75 seconds
            // of fixed time.
            this.m_rBlinkInterpolator.SetInterpolationValues(0.0f, 1.0f, Time.fixedTime, Time.fixedTime + 0.75f, CM_IntMethod.Options.OPT_NONE);
        }
        // Only fans with a channel have LED references, so the check on m_eChannel keeps the null
        // LEDs from being touched.
        if ((this.m_eChannel != CM_Button.Channel.CHANNEL_NONE) && (this.m_rBlinkInterpolator != null))
        {
            if (!this.m_rBlinkInterpolator.Finished)
            {
                this.m_rBlinkInterpolator.Update(Time.fixedTime);
            }
            // Values strictly between 0 and 1 leave the LEDs unchanged, so only the two ends of
            // the blink switch them.
            if (this.m_rBlinkInterpolator.CurrentValue >= 1.0f)
            {
                if (!this.m_rLedOnObject.activeSelf)
                {
                    this.m_rLedOnObject.SetActive(true);
                }
                if (this.m_rLedOffObject.activeSelf)
                {
                    this.m_rLedOffObject.SetActive(false);
                }
            }
            else if (this.m_rBlinkInterpolator.CurrentValue <= 0.0f)
            {
                if (!this.m_rLedOffObject.activeSelf)
                {
                    this.m_rLedOffObject.SetActive(true);
                }
                if (this.m_rLedOnObject.activeSelf)
                {
                    this.m_rLedOnObject.SetActive(false);
                }
            }
        }
    }

    private void InitializeOffState()
    {

        collider.enabled = false;

        // Plays the go-off clip unless the fan comes straight from idle. In both cases the still
        // off clip is queued with zero blending, so it follows at once.
        if (!m_bFromInit)
        {
            m_rFanObject.animation.Play(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_GO_OFF]);
        }
        m_rFanObject.animation.CrossFadeQueued(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_OFF], CM_Utils.m_fAnimationBlendingTime_Zero);

        m_bFromInit = false;

        m_rDustParticles.Stop();
        m_rWindParticles.Stop();

        m_rOnLoop.Stop();


        // Tells the path manager that this modifier changed state, passing this object inside the
        // message.
        MessageHandler.SendMessage(m_rGameLevel.PathManager.MessageHandler, new CM_LevelMessage(MessageID.MSGID_TILEMODIFIER_CHANGESTATE, MessageHandler, this));
    }

    private void UpdateOffState()
    {
        // The same button message with the false flag toggles the fan: here it turns the fan on,
        // and UpdateOnState turns it off.
        if (m_rMessageHandler.ReceivedMessageWithID(CM_Button.GetMessageId(m_eChannel, false)) != null)
        {
            CurrentState = (int)States.STATE_ON;
        }

        // Edit phase returns the fan to idle, which redraws the m_eInitState pose.
        if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
        {
            CurrentState = (int)States.STATE_IDLE;
        }
    }

    private void InitializeOnState()
    {
        collider.enabled = true;
        // Same pattern as InitializeOffState: the go-on clip plays unless the fan comes from idle,
        // then the on loop clip is queued.
        if (!m_bFromInit)
        {
            m_rFanObject.animation.Play(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_GO_ON]);
        }
        m_rFanObject.animation.CrossFadeQueued(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_ON], CM_Utils.m_fAnimationBlendingTime_Zero);

        m_bFromInit = false;

        MessageHandler.SendMessage(m_rGameLevel.PathManager.MessageHandler, new CM_LevelMessage(MessageID.MSGID_TILEMODIFIER_CHANGESTATE, MessageHandler, this));

        // Sent with a null target, and only after ApplyModificator has seen the reach change.
        if (m_bLengthChanged)
        {
            MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_FAN_CHANGED, MessageHandler));
        }
    }

    private void UpdateOnState()
    {
        if (m_rMessageHandler.ReceivedMessageWithID(CM_Button.GetMessageId(m_eChannel, false)) != null)
        {
            CurrentState = (int)States.STATE_OFF;

            m_rOnLoop.Stop();
        }

        // Both the edit phase and the final phase end the running state.
        if ((MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
            || (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_FINAL_PHASE) != null))
        {
            CurrentState = (int)States.STATE_IDLE;

            m_rOnLoop.Stop();
        }

        // Particles are repositioned on every fixed step while the fan is on.
        DrawParticles();
    }

    /// <summary>
    /// Outside idle, this measures the reach so that a change can be recorded even while the fan is
    /// off. Only the on state modifies tiles: it steps from the fan's own cell along its facing
    /// direction and subtracts m_fMalusToSet from each cell it visits.
    /// </summary>
    public override void ApplyModificator(List<CM_WorldTile.ExportData> i_worldtile)
    {
        if (CurrentState != (int)States.STATE_IDLE)
        {
            int currentLenght = GetActualLength();

            if (!m_bLengthInitialized)
            {
                m_iCurrentLength = currentLenght;
                m_bLengthInitialized = true;
            }

            // Only the first change is recorded; after m_bLengthChanged is set, m_iCurrentLength
            // keeps that value.
            if ((currentLenght != m_iCurrentLength) && !m_bLengthChanged)
            {
                m_bLengthChanged = true;
                m_iCurrentLength = currentLenght;
            }

            if (CurrentState == (int)States.STATE_ON)
            {
                Vector3 vCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(transform.position);

                // The y component is negated before stepping through cells. GetActualLength does
                // the same, so both methods walk the same cells.
                Vector3 vCellVersor = CM_Utils.Get8DirVectorFromRotation(transform.rotation.eulerAngles.z);
                vCellVersor.y *= -1;

                Vector3 vTempCell = vCell;
                // The loop bound is inclusive, so a reach of 2 visits the fan cell and the two
                // cells ahead, and each of those three loses 2.0.
                for (int i = 0; i <= currentLenght; i++)
                {
                    int index = m_rGameLevel.WorldDescriptor.CellToVectorIndex(vTempCell);

                    // Cells off the grid give a negative index and are skipped, but the walk
                    // continues past them.
                    if (index >= 0)
                    {
                        CM_WorldTile.ExportData dat = i_worldtile[index];
                        dat.m_expTileProperty -= m_fMalusToSet;
                        i_worldtile[index] = dat;
                    }

                    vTempCell += vCellVersor;
                }
            }

        }
    }

    /// <summary>
    /// Counts the free cells ahead, up to m_iFanLengthAction. Each step casts from the fan's cell
    /// centre to the next target cell, at z -0.25, and stops at the first ray that hits an
    /// obstacle, door or enabled-wall tag on the obstacle layer. The result is 0 when the
    /// neighbouring cell is blocked.
    /// </summary>
    private int GetActualLength()
    {
        int actualLength = 0;
        Vector3 vFromCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(transform.position);
        Vector3 vFromCellVersor = CM_Utils.Get8DirVectorFromRotation(transform.rotation.eulerAngles.z);
        vFromCellVersor.y *= -1;

        Vector3 vToCell = vFromCell + vFromCellVersor;
        // Example: with m_iFanLengthAction 2, a clear first cell and a wall before the second, the
        // first check passes and the second breaks, so the method returns 1.
        for (int i = 0; i < m_iFanLengthAction; i++)
        {//extends fan length until hits an obstacle, wall or door
            // v1 never moves, so each later ray starts at the fan and spans every cell checked so
            // far.
            Vector3 v1 = m_rGameLevel.WorldDescriptor.GetCellCenterWorldPosition(vFromCell);
            v1.z = -0.25f;
            Vector3 v2 = m_rGameLevel.WorldDescriptor.GetCellCenterWorldPosition(vToCell);
            v2.z = -0.25f;

            if (CM_Utils.CheckFirstHitFromPoints(v1, v2, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_OBSTACLE], CM_Utils.GetLayerMaskFromLayerName(CM_Utils.HitLayer.LAYER_OBSTACLE))
                || CM_Utils.CheckFirstHitFromPoints(v1, v2, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_DOOR], CM_Utils.GetLayerMaskFromLayerName(CM_Utils.HitLayer.LAYER_OBSTACLE))
                || CM_Utils.CheckFirstHitFromPoints(v1, v2, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_WALL_ENABLE], CM_Utils.GetLayerMaskFromLayerName(CM_Utils.HitLayer.LAYER_OBSTACLE)))
            {
                break;
            }
            actualLength++;
            vToCell += vFromCellVersor;
        }
        return actualLength;
    }

    /// <summary>
    /// Runs only while the on loop clip plays. It moves the dust particles to the end of the reach
    /// and scales their lifetime with the reach.
    /// </summary>
    private void DrawParticles()
    {
        if (m_rFanObject.animation.IsPlaying(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_ON]))
        {
            int actualLenght = GetActualLength();
            float offset = 0.0f;
            float magnitude = 0.0f;
            // Reaches outside 0 to 3 leave both offset and lifetime at 0.
            switch (actualLenght)
            {
                case 0:
                    offset = 0.5f;
                    magnitude = 0.05f;
                    break;
                case 1:
                    offset = CM_WorldDescriptor.CellSize.x * 0.5f;
                    magnitude = 0.3f;
                    break;
                case 2:
                    offset = CM_WorldDescriptor.CellSize.x * 0.5f;
                    magnitude = 0.6f;
                    break;
                case 3:
                    offset = CM_WorldDescriptor.CellSize.x * 0.5f;
                    magnitude = 0.8f;
                    break;
            }
            // Example: with CellSize.x of 1 and a reach of 2, the dust sits 2.5 units along the
            // fan's right axis with a lifetime of 0.6. Its z is kept from the particle object.
            Vector3 particlespos = transform.position + transform.right * (CM_WorldDescriptor.CellSize.x * actualLenght + offset);
            particlespos.z = m_rDustParticles.gameObject.transform.position.z;
            m_rDustParticles.gameObject.transform.position = particlespos;
            m_rDustParticles.startLifetime = magnitude;

            // The dust system's isPlaying decides for both systems: they start once the reach is
            // above 0 and stop when it drops to 0.
            if (!m_rDustParticles.isPlaying)
            {
                if (actualLenght > 0)
                {
                    m_rDustParticles.Play();
                    m_rWindParticles.Play();
                }
            }
            else
            {
                if (actualLenght == 0)
                {
                    m_rDustParticles.Stop();
                    m_rWindParticles.Stop();
                }
            }
        }
    }

    int GetFrameIndex(CM_Button.Channel eChannel)
    {
        // Maps red, green and blue to 0, 2 and 4, and any other channel to -1.
        int idx = -1;
        switch (eChannel)
        {
            case CM_Button.Channel.CHANNEL_RED:
                idx = 0;
                break;
            case CM_Button.Channel.CHANNEL_GREEN:
                idx = 2;
                break;
            case CM_Button.Channel.CHANNEL_BLUE:
                idx = 4;
                break;
            default:
                break;
        }
        return idx;
    }

    public override void FixedUpdate()
    {
        // Polls messages for the current state. Changes requested here take effect in
        // SaveCurrentState.
        switch ((States)CurrentState)
        {
            case States.STATE_IDLE:
                {
                    UpdateIdleState();
                }
                break;
            case States.STATE_ON:
                {
                    UpdateOnState();
                }
                break;
            case States.STATE_OFF:
                {
                    UpdateOffState();
                }
                break;
            default:
                break;
        }

        base.FixedUpdate();
    }

    public override void Update()
    {
        // Outside idle, the on LED is lit while a transition clip plays and the off LED is lit
        // otherwise.
        if ((CurrentState != (int)States.STATE_IDLE) &&
            (m_rLedOnObject != null) && (m_rLedOffObject != null))
        {
            if (m_rFanObject.animation.IsPlaying(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_GO_ON])
                || m_rFanObject.animation.IsPlaying(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_GO_OFF]))
            {
                if (!m_rLedOnObject.activeSelf)
                {
                    m_rLedOnObject.SetActive(true);
                }
                if (m_rLedOffObject.activeSelf)
                {
                    m_rLedOffObject.SetActive(false);
                }
            }
            else
            {
                if (m_rLedOnObject.activeSelf)
                {
                    m_rLedOnObject.SetActive(false);
                }
                if (!m_rLedOffObject.activeSelf)
                {
                    m_rLedOffObject.SetActive(true);
                }
            }
        }

        if (CurrentState == (int)States.STATE_ON)
        {
            // The loop sound plays only at a time scale of exactly 1, and not during the go-on
            // clip; any other time scale stops it.
            if (Time.timeScale == 1.0f)
            {
                if ((m_rOnLoop != null) && !m_rOnLoop.isPlaying
                    && !m_rFanObject.animation.IsPlaying(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_GO_ON]))
                {
                    m_rOnLoop.Play();
                }
            }
            else
            {
                if ((m_rOnLoop != null) && m_rOnLoop.isPlaying)
                {
                    m_rOnLoop.Stop();
                }
            }
        }

        base.Update();
    }

    public override void SaveCurrentState()
    {
        // Requests are copied and the list is cleared before any Initialize method runs, so the
        // list starts empty afterwards.
        if (m_vChangeStateRequest.Count > 0)
        {
            List<int> changeStateClone = new List<int>(m_vChangeStateRequest);

            m_vChangeStateRequest.Clear();

            bool bHasServedEditPhase = false;
            foreach (int req in changeStateClone)
            {
                // Any request for the on state wins over the others in the same batch.
                if (req == (int)States.STATE_ON)
                {
                    bHasServedEditPhase = true;
                }
            }

            if (bHasServedEditPhase == true)
            {
                NextState = (int)States.STATE_ON;
            }
            else
            {
                // Otherwise the last request wins. Debug builds log a warning when more than one
                // request arrived.
                NextState = changeStateClone[changeStateClone.Count - 1];

                if (Debug.isDebugBuild && changeStateClone.Count > 1)
                {
                    Debug.LogWarning("ATTENZIONE " + this.name + " ha subito più di un cambio di stato nello stesso frame.");
                }
            }
            switch ((States)NextState)
            {
                case States.STATE_IDLE:
                    {
                        InitializeIdleState();
                    }
                    break;
                case States.STATE_ON:
                    {
                        InitializeOnState();
                    }
                    break;
                case States.STATE_OFF:
                    {
                        InitializeOffState();
                    }
                    break;
                default:
                    break;
            }
        }

        // The base class runs after the new state's Initialize method.
        base.SaveCurrentState();
    }
}
