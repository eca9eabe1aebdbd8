using System;
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------------------------------------------------------------------
public class CM_SmellParticle
{
#region SMELL SPRITE STATES

    public enum States
    {
        STATE_NONE = -1,
        STATE_POOL,                  // Partcile fermo nel pool dei particles in attesa di attivazione.
        STATE_FOLLOW,               // Particle che segue.
        STATE_FINALIZE              // State nel quale raggiungo il pool.
    };

    // Punto in cui vengono parcheggiati i particles nel pool.
    private static readonly Vector3 m_vPoolPoint = new Vector3( 20.0f, 10.0f, CM_Utils.m_fSmellPointZPos );

    // Distanza massima alla quale i follower influenzano il livello del particle.
    private static readonly float m_fFollowerMaxDistance = 3.0f;

    // Distanza minima alla quale e' possibile far scalare il particle smell.
    private static readonly float m_fFollowerMinDistance = 1.5f;

#endregion

#region PRIVATE FIELDS

    private States m_eCurrentState;
    private States m_eNextState;

    private CM_Level m_rGameLevel;

    /// <summary>
    /// This is a sentinel for "no target": position and color interpolation are skipped while their
    /// target equals it. Rotation uses float.MaxValue the same way.
    /// </summary>
    private Vector3 m_vNullPoint = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);

    private Color m_cStrongSmellColorStart;
    private Color m_cStrongSmellColorEnd;

    private Color m_cWeakSmellColorStart;
    private Color m_cWeakSmellColorEnd;

    // Nodo dello SmellPoint corrente.
    private CM_SmellPoint m_rCurrentSmellPoint;

    // Level dello smell attuale.
    private float m_fCurrentSmellLevel;

    // Dichiarazioni per il posizionamento dello sprite.
    private Vector3 m_vPointToReach;
    private Vector3 m_vCurrentPointToReach;
    private CM_Vector3Interpolator m_PositionInterpolator;

    private Vector3 m_vColorToReach;
    private Vector3 m_vCurrentColorToReach;
    private CM_Vector3Interpolator m_ColorInterpolator;

    // Dichiarazioni per lo scaling dello sprite.
    private CM_DoubleSinInterpolator m_rScaleFloatingInterpolator;
    private float m_fCurrentScaleFactor = 1.0f;
    private float m_fStrongScaleFactor = 1.0f;
    private float m_fMasterScaleFactor = 1.5f;

    // Dichiarazioni per la rotazione dello sprite.
    private float m_fRotationToReach;
    private float m_fCurrentRotationToReach;
    private CM_FloatInterpolator m_RotationInterpolator;

    // Speed del tween lineare che sposta i nodi.
    private float m_fLinearSpeed;
    private float m_fFadeInOutTimeLength;
    private float m_fStartRotation;
    private float m_fRotationSpeed;

    private float m_fCurrentDistanceFromOrigin;

    // Lista dei follower del livello.
    private List<CM_LevelObject> m_vFollowerList;

    private GameObject m_rSpriteContainer;
    private GameObject m_rCurrentSprite;
    private GameObject m_rSpriteWeak;
    private GameObject m_rSpriteStrong;
#endregion

#region PUBLIC ACCESSORS

    private bool Enable
    {
        get
        {
            return m_rSpriteContainer.activeSelf;
        }
        set
        {
            m_rSpriteContainer.SetActive(value);
        }
    }

    /// <summary>
    /// The setter only queues the state and the getter returns the state applied at the last
    /// ChangeState. A read right after a write returns the old state, and of several writes in one
    /// frame the last wins.
    /// </summary>
    public States CurrentState
    {
        get { return m_eCurrentState; }
        set { m_eNextState=value; }
    }

    public string Name
    {
        get { return m_rSpriteContainer.name; } 
    }
#endregion

#region CONSTRUCTION

    public CM_SmellParticle( GameObject rSpriteContainer, CM_Level rGameLevel )
    {
        m_rCurrentSprite=null;
        m_rSpriteContainer = rSpriteContainer;
        m_rSpriteWeak = CM_Utils.FindInChildren(m_rSpriteContainer, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SMELLPARTICLE_SPRITE_WEAK]);
        m_rSpriteStrong = CM_Utils.FindInChildren(m_rSpriteContainer, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SMELLPARTICLE_SPRITE_STRONG]);

        // Inizializzo le dichiarazioni per il posizionamento delle particelle
        // spostamento.
        m_vPointToReach = m_vCurrentPointToReach = m_vNullPoint;
        m_PositionInterpolator = new CM_Vector3Interpolator( CM_IntMethod.InterpolatorType.IT_LINEAR );

        m_vColorToReach = m_vCurrentColorToReach = m_vNullPoint;
        m_ColorInterpolator = new CM_Vector3Interpolator( CM_IntMethod.InterpolatorType.IT_LINEAR );

        // Inizializzo le dichiarazioni per la rotazione delle particelle.
        m_fRotationToReach = m_fCurrentRotationToReach = float.MaxValue;
        m_RotationInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_LINEAR);

        m_rGameLevel = rGameLevel;

        // Comincio senza stato.
        m_eCurrentState = States.STATE_NONE;
    }
#endregion

#region PUBLIC METHODS

    /// <summary>
    /// Must run before the particle reaches STATE_FOLLOW, because UpdateFollowState iterates
    /// m_vFollowerList.
    /// </summary>
    public void InitializeCreation()
    {
        // Recupero il riferimento alla lista dei follower nel livello.
        m_vFollowerList = m_rGameLevel.GetLevelObjectsWithProperty(CM_LevelObject.Property.PROP_SMELLRESIZER);
        CurrentState = States.STATE_POOL;
    }

    /// <summary>
    /// Negative speed, fade and rotation speed become 0, and a non-positive strong scale becomes 1.
    /// A rotation speed of 0 makes the rotation end time infinite.
    /// </summary>
    public void InitializeParticle(
        CM_SmellPoint rStartSmellPoint,
        float fLinearSpeed,
        float fFadeInOutTimeLength,
        float fStrongScaleFactor,
        float fStartRotation,
        float fRotationSpeed,
        CM_DoubleSinInterpolator rScaleFloatingInterpolator,
        Color cStrongSmellColorStart,
        Color cStrongSmellColorEnd,
        Color cWeakSmellColorStart,
        Color cWeakSmellColorEnd)
    {
        m_rCurrentSmellPoint=rStartSmellPoint;

        // Setto la velocita'.
        m_fLinearSpeed = fLinearSpeed > 0 ? fLinearSpeed : 0;
        m_fFadeInOutTimeLength = fFadeInOutTimeLength > 0 ? fFadeInOutTimeLength : 0 ;
        m_fStrongScaleFactor = fStrongScaleFactor > 0 ? fStrongScaleFactor : 1.0f;

        // Setto l'angola di rotazione e la velocit??.
        m_fStartRotation = fStartRotation;
        m_fRotationSpeed = fRotationSpeed > 0 ? fRotationSpeed : 0;

        // Setto l'interpolatore di floating del particle.
        m_rScaleFloatingInterpolator = rScaleFloatingInterpolator;
        
        // Setto gli smell color global.
        m_cStrongSmellColorStart = cStrongSmellColorStart;
        m_cStrongSmellColorEnd = cStrongSmellColorEnd;

        m_cWeakSmellColorStart = cWeakSmellColorStart;
        m_cWeakSmellColorEnd = cWeakSmellColorEnd;

        CurrentState = States.STATE_FOLLOW;
    }
#endregion

#region STATE: POOL
    // Devo spostare lo sprite all' interno del pool e assicurarmi che 
    // nessuna variabile influenzi l'operazione.
    private void InitializePoolState()
    {
        m_rCurrentSprite=null;

        // Sposto l'elemento nel punto di pool.
        m_rSpriteContainer.transform.position = m_vPoolPoint;

        // Blocco ogni tipo di movimento.
        m_vPointToReach = m_vCurrentPointToReach = m_vNullPoint;
        m_PositionInterpolator.SetInterpolationValues(m_vNullPoint, m_vNullPoint, 0, 0,
            CM_IntMethod.Options.OPT_NONE);

        m_vColorToReach = m_vCurrentColorToReach = m_vNullPoint;
        m_ColorInterpolator.SetInterpolationValues(m_vNullPoint, m_vNullPoint, 0, 0
            , CM_IntMethod.Options.OPT_NONE);

        m_fRotationToReach = m_fCurrentRotationToReach = float.MaxValue;
        m_RotationInterpolator.SetInterpolationValues(0, 0, 0, 0, 
            CM_IntMethod.Options.OPT_NONE);

        // Avviso il path painter che il particle torna nel pool.
        m_rGameLevel.PathPainter.MoveSmellParticleIntoPool();

        Enable = false;
    }

    // Resto fermo all'interno del pool.
    private void UpdatePoolState()
    {
    }
#endregion

#region STATE: FOLLOW

    // Mi preparo a seguire uno smell point, impostando la variabile puntatore della lista suddetta.
    private void InitializeFollowState()
    {
        // Inizializzo il primo punto a cui muovermi facendo il check sui null pointer necessario.
        // E' importante far partire il particle dal punto corretto.
        if( m_rCurrentSmellPoint != null )
        {
            // Muovo lo sprite sul primo punto di smell.
            m_rSpriteContainer.transform.position = m_rCurrentSmellPoint.Point;
            m_rSpriteContainer.transform.localScale = Vector3.zero;

            Color cColorToSet = Color.black;

            // Only a grade exactly equal to SmellGradeHigh selects the strong sprite; every other
            // grade uses the weak one.
            if( m_rCurrentSmellPoint.SmellGrade == CM_SmellPoint.SmellGradeHigh )
            {
                cColorToSet = GetColorFromRange(m_cStrongSmellColorStart, m_cStrongSmellColorEnd);

                m_rSpriteWeak.SetActive(false);
                m_rSpriteStrong.SetActive(true);

                m_rCurrentSprite = m_rSpriteStrong;
                m_fCurrentScaleFactor = m_fStrongScaleFactor;
            }
            else
            {
                cColorToSet = GetColorFromRange(m_cWeakSmellColorStart, m_cWeakSmellColorEnd);

                m_rSpriteWeak.SetActive(true);
                m_rSpriteStrong.SetActive(false);

                m_rCurrentSprite = m_rSpriteWeak;
                m_fCurrentScaleFactor = 1.0f;
            }

            m_rCurrentSprite.transform.renderer.material.color = cColorToSet;

            // Setto il livello corrente di smell.
            m_fCurrentSmellLevel = m_rCurrentSmellPoint.SmellGrade;

            // After the pool reset, the current rotation target is float.MaxValue, so this 0
            // always differs from it and restarts the spin loop.
            m_fRotationToReach = 0;

            Enable = true;
        }
        else if( Debug.isDebugBuild)
        {
            Debug.LogError(m_rSpriteContainer.name + " non ha uno smellpoint di partenza!");
        }
    }

    // Seguo la catena degli smell point.
    private void UpdateFollowState()
    {
        // Se l'interpolazione del punto corrente e' finita passo al successivo.
        CM_SmellPoint rOldSmellPoint = m_rCurrentSmellPoint;

        // Particles travel along Prev links toward the start. At the first point,
        // ReachNewSmellPoint nulls the pointer and the pool is requested.
        if (m_PositionInterpolator != null && 
            m_PositionInterpolator.Finished && !ReachNewSmellPoint())
        {
            CurrentState = States.STATE_POOL;
        }

        if( m_rCurrentSmellPoint != null )
        {
            // Se e' cambiato lo smell point o il suo livello aggiorno sprite e colore.
            if (rOldSmellPoint.Id != m_rCurrentSmellPoint.Id ||
                m_fCurrentSmellLevel != m_rCurrentSmellPoint.SmellGrade)
            {
                // Costruzione dei colori.
                Color cColorToSet = Color.black;

                GameObject rOldSprite = m_rCurrentSprite;

                if (m_rCurrentSmellPoint.SmellGrade == CM_SmellPoint.SmellGradeHigh)
                {
                    cColorToSet = GetColorFromRange(m_cStrongSmellColorStart, m_cStrongSmellColorEnd);

                    m_rSpriteWeak.SetActive(false);
                    m_rSpriteStrong.SetActive(true);

                    m_rCurrentSprite = m_rSpriteStrong;

                    m_fCurrentScaleFactor = m_fStrongScaleFactor;
                }
                else
                {
                    cColorToSet = GetColorFromRange(m_cWeakSmellColorStart, m_cWeakSmellColorEnd);

                    m_rSpriteWeak.SetActive(true);
                    m_rSpriteStrong.SetActive(false);

                    m_rCurrentSprite = m_rSpriteWeak;

                    m_fCurrentScaleFactor = 1.0f;
                }

                m_vColorToReach = new Vector3(cColorToSet.r, cColorToSet.g, cColorToSet.b);

                // On a sprite swap, the new sprite inherits the visible color so the fade starts
                // from it rather than from a stale color.
                if (rOldSprite.GetInstanceID() != m_rCurrentSprite.GetInstanceID())
                {
                    m_rCurrentSprite.renderer.material.color = rOldSprite.renderer.material.color;
                }

                // Setto il livello corrente di smell.
                m_fCurrentSmellLevel = m_rCurrentSmellPoint.SmellGrade;
            }
        }

        // Gestisco il ridimensionamento delle particelle.
        // Per far cio' devo controllare il punto corrente ed il punto successivo.
        if (m_rCurrentSmellPoint != null && m_rCurrentSmellPoint.Next != null)
        {
            // The factor is 1 at the current point and grows toward the strong factor at Next's
            // distance. With a strong factor of 1.5 and the sprite halfway, it is 1.25.
            if (m_rCurrentSmellPoint.Next.SmellGrade > m_rCurrentSmellPoint.SmellGrade ||
                m_rCurrentSmellPoint.Next.SmellGrade < m_rCurrentSmellPoint.SmellGrade)
            {
                // Calcolo la distanza tra il punto di inizio corrente ed il punto di fine successivo.
                float fCurrentDistance = Vector3.Distance(m_rCurrentSprite.transform.position,
                    m_rCurrentSmellPoint.Point);
                float fReachDistance = Vector3.Distance(m_rCurrentSmellPoint.Next.Point,
                    m_rCurrentSmellPoint.Point);

                // Mi calcolo la percentuale puntuale.
                m_fCurrentScaleFactor = 1.0f + (m_fStrongScaleFactor - 1.0f) * (fCurrentDistance / fReachDistance);
            }
        }

        // Scala il particle in base alla distanza di questo dai follower
        // in questione.
        m_fMasterScaleFactor = 1.0f;
        float fCurrentValue=float.MaxValue;

        // Uses the nearest active follower, measured in XY only by replacing its Z with the
        // particle's. With none within 3 units, the factor stays 1.
        foreach( CM_LevelObject rFollower in m_vFollowerList )
        {
            if( rFollower.LevelObjectActive )
            {
                float fFollowerCurrentDistance = Vector3.Distance( 
                    new Vector3( rFollower.gameObject.transform.position.x, rFollower.gameObject.transform.position.y, m_rSpriteContainer.transform.position.z ),
                    m_rSpriteContainer.transform.position );
                
                if( fFollowerCurrentDistance < m_fFollowerMaxDistance )
                {
                    // Limito la distanza al valore minimo consentito.
                    if( fFollowerCurrentDistance < m_fFollowerMinDistance )
                        fFollowerCurrentDistance = m_fFollowerMinDistance;

                    float fFollowerScaleFactor = fFollowerCurrentDistance / m_fFollowerMaxDistance;

                    if( fFollowerScaleFactor < fCurrentValue )
                        fCurrentValue= fFollowerScaleFactor;
                }
            }
        }

        if( fCurrentValue != float.MaxValue )
            m_fMasterScaleFactor = fCurrentValue;

        // Se lo smell point non e' piu' valido finalizzo il particle.
        if( m_rCurrentSmellPoint != null )
        {
            // This request is applied next frame. It cannot clash with the pool request above,
            // which only happens when the pointer became null.
            if( m_rCurrentSmellPoint.CurrentState == CM_SmellPoint.States.STATE_INREPOSITORY ||
                m_rCurrentSmellPoint.CurrentState == CM_SmellPoint.States.STATE_DELETABLE ||
                !m_rCurrentSmellPoint.IsConfirmed )
            {
                CurrentState = States.STATE_FINALIZE;
            }
        }
    }
#endregion

#region STATE: FINALIZE

    /// <summary>
    /// FINALIZE forces the target scale to 0. UpdateFinalizeState requests the pool once the spring
    /// has shrunk the sprite to about zero.
    /// </summary>
    private void InitializeFinalizeState()
    {
        // Resetto la possibili variabili di influenza.
        m_rScaleFloatingInterpolator = null;
    }

    private void UpdateFinalizeState()
    {
        if( Mathf.Approximately( m_rSpriteContainer.transform.localScale.x, 0.0f ) )
        {
            CurrentState = States.STATE_POOL;
        }
    }
#endregion

#region UTILS
    // Aggiorno tutti i parametri per una nuova interpolazione.
    private bool ReachNewSmellPoint()
    {
        bool bResult = false;

        if( m_rCurrentSmellPoint.Prev != null )
        {
            // Avanzo il puntatore sullo smell point corrente ed inizializzo dunque una nuova interpolazione.
            m_rCurrentSmellPoint = m_rCurrentSmellPoint.Prev;

            // Inizializzo la distanza dall'origine con il valore dello smellpoint
            // della lista enchained.
            m_fCurrentDistanceFromOrigin = CM_Utils.GetDistanceFromOrigin( m_rCurrentSmellPoint );
            
            // Aggiorno il punto a cui devo arrivare.
            m_vPointToReach = m_rCurrentSmellPoint.Point;
            
            if( m_rCurrentSmellPoint.IsPermanent )
            {
                // From here until the next InitializeParticle, no floating offset is added to the
                // scale.
                m_rScaleFloatingInterpolator = null;
            }

            bResult = true;
        }
        else
        {
            // Resetto il puntatore.
            m_rCurrentSmellPoint = null;
        }

        return bResult;
    }

    // Recupero un colore casuale da un range definito.
    private Color GetColorFromRange( Color cRangeStart, Color cRangeEnd )
    {
        Vector3 vColorRangeStart = new Vector3( cRangeStart.r, cRangeStart.g, cRangeStart.b );
        Vector3 vColorRangeEnd = new Vector3( cRangeEnd.r, cRangeEnd.g, cRangeEnd.b );

        Vector3 vColorRange = vColorRangeEnd - vColorRangeStart;
        Vector3 vTmpColor = vColorRangeStart + UnityEngine.Random.Range( 0.0f, vColorRange.magnitude ) * vColorRange.normalized;

        return (new Color( vTmpColor.x, vTmpColor.y, vTmpColor.z, 1.0f ));
    }
#endregion

#region UPDATE

    public void Update()
    {
        // Applico il cambio di stato richiesto.
        ChangeState();

        bool bPerformInterpolation = false;

        m_fMasterScaleFactor = 1.0f;

        switch( CurrentState )
        {
            case States.STATE_POOL:
                {
                    UpdatePoolState();
                    break;
                }
            case States.STATE_FOLLOW:
                {
                    UpdateFollowState();
                    bPerformInterpolation = true;
                    break;
                }
            case States.STATE_FINALIZE:
                {
                    UpdateFinalizeState();
                    bPerformInterpolation=true;
                    break;
                }
            default: break;
        }

        if( bPerformInterpolation )
            UpdateInterpolations();
    }

    // Faccio questa funzione per comodita'. Venendo chiamata di frequente e' ancora
    // supportabile ma va ad aggiungere un paio di controlli.
    private void UpdateInterpolations()
    {
        // Stays 0 while the particle is not moving, and that value is fed to the floating
        // interpolator.
        float fDistanceFromOrigin = 0.0f;

        // Eseguo il posizionamento del particle sullo smell point corrente e del
        // suo successivo.
        if ( m_vPointToReach != m_vNullPoint )
        {
            // Verifica del nuovo interpolatore.
            if ( ! CM_Utils.PointsAreClose(m_vPointToReach, m_vCurrentPointToReach, 0.1f)) 
            {
                m_vCurrentPointToReach = m_vPointToReach;
	            CM_Utils.StartVector3Interpolation( 
                    m_rSpriteContainer.transform.position,
                    m_vCurrentPointToReach,
                    m_fLinearSpeed,
                    Time.time,
                    m_PositionInterpolator);
            }

            // Verifica update used.
            if( ! m_PositionInterpolator.Finished )
            {
                m_PositionInterpolator.Update(Time.time);
                m_rSpriteContainer.transform.position = m_PositionInterpolator.CurrentValue;
                // The current point's distance from origin plus the remaining distance to it, so
                // the floating scale follows path distance rather than time.
                fDistanceFromOrigin = m_fCurrentDistanceFromOrigin + 
                    Vector3.Distance(m_vPointToReach, m_rSpriteContainer.transform.position);
            }
        }

        // Oriento lo sprite verso la camera.
        Camera rCamera = m_rGameLevel.CameraManager.MainCamera;
        if (rCamera != null)
        {
            Quaternion quatResult = CM_Utils.LookAtRotationQuaternion(-m_rSpriteContainer.transform.forward,
                m_rSpriteContainer.transform.up,
                rCamera.transform.position - m_rSpriteContainer.transform.position,
                Vector3.up);
            m_rSpriteContainer.transform.rotation = quatResult * m_rSpriteContainer.transform.rotation;
        }
        else if( Debug.isDebugBuild )
        {
            Debug.LogError(m_rSpriteContainer.name + " - CM_SmellParticle.UpdateInterpolations: Non riesco a trovare la MainCamera!");
        }

        // Interpolazione di due colori.
        if( m_vColorToReach != m_vNullPoint )
        {
            // Verifica del nuovo interpolatore.
            if( !CM_Utils.PointsAreClose( m_vColorToReach, m_vCurrentColorToReach, 0.1f ) )
            {
                m_vCurrentColorToReach = m_vColorToReach;

                Vector3 vCurrentColorPoint = new Vector3( 
                    m_rCurrentSprite.transform.renderer.material.color.r,
                    m_rCurrentSprite.transform.renderer.material.color.g,
                    m_rCurrentSprite.transform.renderer.material.color.b );

                CM_Utils.StartVector3Interpolation( 
                    vCurrentColorPoint,
                    m_vCurrentColorToReach,
                    m_fFadeInOutTimeLength,
                    Time.time,
                    m_ColorInterpolator );
            }

            // Verifica update used.
            if( !m_ColorInterpolator.Finished )
            {
                m_ColorInterpolator.Update(Time.time);
                Color cColorInterpolation = new Color(m_ColorInterpolator.CurrentValue.x, 
                    m_ColorInterpolator.CurrentValue.y,
                    m_ColorInterpolator.CurrentValue.z,
                    m_rCurrentSprite.transform.renderer.material.color.a);
                m_rCurrentSprite.transform.renderer.material.color = cColorInterpolation;
            }
        }

        // Calcolo la scala del particle.
        float fScaleValue = 0.4f;
        // The target scale is 0 at the chain's first point and while finalizing. Otherwise it is
        // 0.4 plus the floating offset.
        if( (m_rCurrentSmellPoint != null && m_rCurrentSmellPoint.Prev == null) ||
            CurrentState == States.STATE_FINALIZE )
        {
            fScaleValue = 0.0f;
        }
        else if( m_rScaleFloatingInterpolator != null )
        {
            m_rScaleFloatingInterpolator.Update( fDistanceFromOrigin, false );
            fScaleValue += m_rScaleFloatingInterpolator.CurrentValue;
        }

        // The follower factor only ever shrinks the scale. For example, 0.4 + 0.1 floating, with a
        // master factor of 0.5 and a scale factor of 1.5, gives 0.375.
        if( fScaleValue > 0.0f )
        {
            if( m_fMasterScaleFactor < 1.0f )
                fScaleValue *= m_fMasterScaleFactor;

            fScaleValue *= m_fCurrentScaleFactor;
        }

        // The spring eases toward the target, so FINALIZE waits for this value to settle near
        // zero.
        m_rSpriteContainer.transform.localScale = Vector3.one *
            CM_Utils.SpringInterpolationFloat( m_rSpriteContainer.transform.localScale.x, fScaleValue, 0.2f, Time.deltaTime );

        // Interpolazione della rotazione.
        if( m_fRotationToReach < float.MaxValue )
        {
            // Verifica del nuovo interpolatore.
            if( m_fRotationToReach != m_fCurrentRotationToReach )
            {
                m_fCurrentRotationToReach = m_fRotationToReach;

                const float fRotationLength = 360.0f;
                // One full turn takes 360 / m_fRotationSpeed seconds and loops. A speed of 90
                // gives 4 seconds per turn.
                float fLerpTimeRotation = Time.time + (fRotationLength / m_fRotationSpeed);

                m_RotationInterpolator.SetInterpolationValues( m_fStartRotation, m_fStartRotation + fRotationLength,
                    Time.time, fLerpTimeRotation, CM_IntMethod.Options.OPT_LOOP);
            }

            m_RotationInterpolator.Update(Time.time);

            // Rotazione sull' asse z. Assumo che la camera sia a 90?? rispetto al piano di gioco.
            Vector3 vLocalRotation = m_rSpriteContainer.transform.localRotation.eulerAngles;
            vLocalRotation.z = m_RotationInterpolator.CurrentValue;
            m_rSpriteContainer.transform.localRotation = Quaternion.Euler(vLocalRotation);
        }
    }
#endregion

    // Cambio di stato.
    public void ChangeState()
    {
        // The init method runs once per applied request, so setting the same state again re-runs
        // its setup.
        if (m_eNextState != States.STATE_NONE)
        {
            m_eCurrentState = m_eNextState;
            m_eNextState = States.STATE_NONE;

            switch ( m_eCurrentState )
            {
                case States.STATE_POOL:
                    {
                        InitializePoolState();
                        break;
                    }
                case States.STATE_FOLLOW:
                    {
                        InitializeFollowState();
                        break;
                    }
                case States.STATE_FINALIZE:
                    {
                        InitializeFinalizeState();
                        break;
                    }
                default: break;
            }
        }
    }
}
