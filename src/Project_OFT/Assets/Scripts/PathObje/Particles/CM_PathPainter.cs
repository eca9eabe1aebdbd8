/*
 * Emits pooled smell particles along the level's smell-point path and recycles them once they
 * finish. Awake fills a stack of inactive particles, sized from the path's total smell amount.
 * Each Update does three things in order. It first moves particles that have reached their pool
 * state out of the active list. In the run state, it then compares the path's connection point
 * with the one seen last frame and emits particles at new points or at a fixed interval. Last, it
 * updates every pooled and active particle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------------------------------------------------------------------
public class CM_PathPainter : CM_LevelObject
{
#region PRIVATE ENUMS

    private enum States
    {
        STATE_NONE = -1,
        STATE_RUN,
    };

#endregion

#region PUBLIC FIELDS

    /// <summary>
    /// Seconds between emissions while the connection point stays put. Start multiplies it by the
    /// grid size ratio, so the inspector value holds for a ratio of 1.
    /// </summary>
    public float m_fTimeBetweenParticles = 1.0f;

    public float m_fAverageColorFadeTimeLength = 1.0f;

    public GameObject m_rParticlePrefab;

    public float m_fStrongScaleFactor = 1.5f;

    public float m_fMaxShiftScale = 1.0f;

    public float m_fStartRotation;

    public float m_fRotationSpeed = 1.0f;

    public float m_fAverageSpeed = 1.0f;

    /// <summary>
    /// Each particle picks a random color on the segment between a start and end color: the strong
    /// pair for high-grade points, the weak pair for any other grade.
    /// </summary>
    public Color m_cStrongSmellColorStart;
    public Color m_cStrongSmellColorEnd;

    public Color m_cWeakSmellColorStart;
    public Color m_cWeakSmellColorEnd;

#endregion

#region PRIVATE FIELDS

    private Stack<CM_SmellParticle> m_sParticlesPool;

    private List<CM_SmellParticle> m_vActiveParticles;

    private float m_fLastParticleTimestamp;

    /// <summary>
    /// Connection point seen on the previous run-state frame, used to tell whether the path has
    /// grown.
    /// </summary>
    private CM_SmellPoint m_rLastSmellPoint;

    private float m_fPeriodScaleA = 1.0f;
    private float m_fPeriodScaleB = 1.0f;
    private float m_fAmplitudeScaleA = 1.0f;
    private float m_fAmplitudeScaleB = 1.0f;
    private float m_fPhaseScaleA;
    private float m_fPhaseScaleB;
    private float m_fPhaseSpeedScaleA = 1.0f;
    private float m_fPhaseSpeedScaleB = 1.0f;

    /// <summary>
    /// One instance is handed by reference to every emitted particle, and each particle calls
    /// Update on this same object with its own distance from the origin.
    /// </summary>
    private CM_DoubleSinInterpolator m_FloatingScaleInterpolator;

    /// <summary>
    /// Set by MoveSmellParticleIntoPool whenever a particle enters its pool state; it tells
    /// CleanActive to re-sort the active list.
    /// </summary>
    private bool m_bDirt;

#endregion

#region MONO

    public override void Awake()
    {
        m_eObjectType = Type.TYPE_PATH_PAINTER;

        base.Awake();

        // Two particles per normal-grade unit of total smell, rounded down: a total of 7 with a
        // normal grade of 2 gives floor(3.5) * 2 = 6. A result of 0 leaves the pool empty, so
        // every emission creates a new particle.
        int iPoolSize = Mathf.FloorToInt(m_rGameLevel.PathManager.TotalSmellAmount / CM_SmellPoint.SmellGradeNormal) * 2;

        // Crea l'insieme iniziale dei particles.
        m_sParticlesPool = new Stack<CM_SmellParticle>(iPoolSize);

        // Crea una lista vuota per mantenere gli elementi attivi.
        m_vActiveParticles = new List<CM_SmellParticle>(iPoolSize);

        // Parent of every particle. GetParticleFromPool finds it again by this same label, so no
        // other object may share the name.
        GameObject rSmellParticleNode = new GameObject(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SMELLPARTICLES_NODE]);
        for (int i = 0; i < iPoolSize; ++i)
        {
            AddToPool(CreateNewParticle(rSmellParticleNode.transform, i));
        }

        // Inizializzo l'interpolatore per lo shift dello scale dei particles.
        m_FloatingScaleInterpolator = new CM_DoubleSinInterpolator();
    }

    public override void Start()
    {
        base.Start();

        // Adatto i parametri alla dimensione corrente della griglia.
        m_fTimeBetweenParticles *= m_rGameLevel.WorldDescriptor.GetCurrentGridSizeRatio();
        m_fMaxShiftScale *= m_rGameLevel.WorldDescriptor.GetCurrentGridSizeRatio();

        m_FloatingScaleInterpolator.SetInterpolationValues(
            m_fMaxShiftScale,
            m_fAmplitudeScaleA,
            m_fAmplitudeScaleB,
            m_fPeriodScaleA,
            m_fPeriodScaleB,
            m_fPhaseScaleA,
            m_fPhaseScaleB,
            m_fPhaseSpeedScaleA,
            m_fPhaseSpeedScaleB,
            false);

        // With float.MinValue, the first periodic check in UpdateRunState passes at once.
        m_fLastParticleTimestamp = float.MinValue;

        // Imposto tutti i particles come allocati.
        foreach (CM_SmellParticle tParticle in m_sParticlesPool)
        {
            tParticle.InitializeCreation();
        }

        CurrentState = (int)States.STATE_RUN;
    }

    // Salva lo stato corrente.
    public override void SaveCurrentState()
    {
        // Several requests in one frame collapse to the last one, and the earlier ones are
        // discarded.
        if (m_vChangeStateRequest.Count > 0)
        {
            NextState = m_vChangeStateRequest[m_vChangeStateRequest.Count - 1];

            if (Debug.isDebugBuild)
            {
                if (m_vChangeStateRequest.Count > 1)
                    Debug.LogWarning("ATTENZIONE " + name + " ha subito pi?? di un cambio di stato nello stesso frame.");
            }
            m_vChangeStateRequest.Clear();

            switch ((States)NextState)
            {
                case States.STATE_RUN:
                    {
                        InitializeRunState();
                        break;
                    }
                default:
                    break;
            }
        }

        base.SaveCurrentState();
    }

    public override void Update()
    {
        // Must run before emission. A particle popped this frame still reports its pool state
        // until its Update applies the queued follow state, so cleaning after emission would send
        // it straight back to the pool.
        CleanActive();

        switch ((States)CurrentState)
        {
            case States.STATE_RUN:
                {
                    UpdateRunState();
                    break;
                }
            default:
                break;
        }

        // Pooled particles are updated too, so queued changes such as the pool state set at
        // creation take effect and the particles get hidden and parked.
        foreach (CM_SmellParticle rParticle in m_sParticlesPool)
            rParticle.Update();

        // A particle that reaches its pool state here only sets m_bDirt, so this list is never
        // modified while it is being enumerated.
        foreach (CM_SmellParticle rParticle in m_vActiveParticles)
            rParticle.Update();

        if (Input.GetKeyDown(KeyCode.F3))
            Debug.Log("Particles in pool: " + m_sParticlesPool.Count +
                " - Active particles: " + m_vActiveParticles.Count);

        base.Update();
    }
#endregion

#region RUN

    private void InitializeRunState()
    {
        // Starting from the start point means the first non-start connection point is treated as a
        // forward extension from it.
        m_rLastSmellPoint = m_rGameLevel.PathManager.StartPoint;
    }

    private void UpdateRunState()
    {
        CM_SmellPoint rCurrentSmellPoint = m_rGameLevel.PathManager.ConnectionPoint;

        if (rCurrentSmellPoint != m_rGameLevel.PathManager.StartPoint)
        {
            // The connection point changed, so walk Prev links from the new point to see whether
            // the old point is one of its ancestors.
            if (m_rLastSmellPoint.GetHashCode() != rCurrentSmellPoint.GetHashCode())
            {
                bool bBackTrack = false;
                CM_SmellPoint rTmp = rCurrentSmellPoint;
                while (rTmp != null && !bBackTrack)
                {
                    if (rTmp.GetHashCode() == m_rLastSmellPoint.GetHashCode())
                    {
                        bBackTrack = true;
                    }
                    else
                    {
                        rTmp = rTmp.Prev;
                    }
                }

                // Emits at the new point and at every point back to the old one, excluding it:
                // with old point P3 and new P5, it emits at P5 and P4. If the old point was not
                // found, for example because the path was cut back, nothing is emitted.
                if (bBackTrack)
                {
                    for (CM_SmellPoint i = rCurrentSmellPoint; i != null && i != m_rLastSmellPoint; i = i.Prev)
                    {
                        EmitParticle(i);
                        m_fLastParticleTimestamp = Time.time;
                    }
                }
            }
            else
            {
                // Emetto un nuovo particle a intervalli regolari.
                if (Time.time >= m_fLastParticleTimestamp + m_fTimeBetweenParticles)
                {
                    EmitParticle(rCurrentSmellPoint);
                    m_fLastParticleTimestamp = Time.time;
                }
            }
        }
        else
        {
            // While on the start point nothing is emitted, and the reset makes the next periodic
            // check pass immediately.
            m_fLastParticleTimestamp = float.MinValue;
        }

        m_rLastSmellPoint = rCurrentSmellPoint;
    }
#endregion

#region EMITTER

    /// <summary>
    /// Pops or creates a particle, passes it this painter's settings and queues it to follow Prev
    /// links from the given point. It appears when its Update applies the follow state.
    /// </summary>
    public void EmitParticle(CM_SmellPoint rStartPoint)
    {
        CM_SmellParticle rSmellParticle = GetParticleFromPool();

        rSmellParticle.InitializeParticle(
            rStartPoint,
            m_fAverageSpeed,
            m_fAverageColorFadeTimeLength,
            m_fStrongScaleFactor,
            m_fStartRotation,
            m_fRotationSpeed,
            m_FloatingScaleInterpolator,
            m_cStrongSmellColorStart,
            m_cStrongSmellColorEnd,
            m_cWeakSmellColorStart,
            m_cWeakSmellColorEnd);

        // The particle is now inside the active particles list.
        AddToActive(rSmellParticle);
    }
#endregion

#region POOL

    private CM_SmellParticle GetParticleFromPool()
    {
        CM_SmellParticle rSmellParticle = null;

        if (m_sParticlesPool.Count > 0)
        {
            rSmellParticle = m_sParticlesPool.Pop();
        }
        else
        {
            // The pool is empty, so a new particle is made here; it later joins the pool through
            // CleanActive, and the pool grows to the peak demand.
            GameObject rSmellParticleNode = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SMELLPARTICLES_NODE]);
            rSmellParticle =
                CreateNewParticle(rSmellParticleNode.transform, m_sParticlesPool.Count + m_vActiveParticles.Count);
            // Loads the follower list; the pool state it queues is overwritten by the follow state
            // that EmitParticle queues right after.
            rSmellParticle.InitializeCreation();

            if (Debug.isDebugBuild)
                Debug.LogWarning("CM_PathPainter.GetParticleFromPool: Non ci sono piu' SmellParticle nel pool, ne creo uno nuovo...");
        }

        return rSmellParticle;
    }

    private void AddToActive(CM_SmellParticle rSmellParticle)
    {
        m_vActiveParticles.Add(rSmellParticle);
    }

    private void AddToPool(CM_SmellParticle rSmellParticle)
    {
        m_sParticlesPool.Push(rSmellParticle);
    }

    private void CleanActive()
    {
        if (m_bDirt)
        {
            // Mi basta cancellare direttamente i nuovi particles inattivi dai particles
            // attivi e ricrearmi una nuova lista.
            List<CM_SmellParticle> vNewActiveList = new List<CM_SmellParticle>(m_vActiveParticles);

            m_vActiveParticles.Clear();

            foreach (CM_SmellParticle tParticle in vNewActiveList)
            {
                if (tParticle.CurrentState == CM_SmellParticle.States.STATE_FOLLOW ||
                    tParticle.CurrentState == CM_SmellParticle.States.STATE_FINALIZE)
                {
                    AddToActive(tParticle);
                }
                else
                {
                    AddToPool(tParticle);
                }
            }
            vNewActiveList.Clear();

            m_bDirt = false;
        }
    }
#endregion

#region UTILS

    private CM_SmellParticle CreateNewParticle(Transform rParent, int iCounter)
    {
        GameObject rCurrentSpriteObject = Instantiate(m_rParticlePrefab) as GameObject;
        rCurrentSpriteObject.name = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SMELLPARTICLE_NAME] + iCounter;
        rCurrentSpriteObject.transform.parent = rParent;

        // The wrapper looks up weak and strong sprite children by label, so it expects the prefab
        // to contain them.
        return new CM_SmellParticle(rCurrentSpriteObject, m_rGameLevel);
    }

    public void MoveSmellParticleIntoPool()
    {
        // Only sets a flag; the actual move happens in CleanActive at the start of the next
        // Update.
        m_bDirt = true;
    }
#endregion
}
