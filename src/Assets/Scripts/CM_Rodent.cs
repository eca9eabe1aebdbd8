using System.Collections.Generic;
using UnityEngine;

public class CM_Rodent:CM_LevelObject
{
	public enum RodentType
	{
		RODTYPE_MOUSE,
		RODTYPE_RAT
	}
	
	private enum States
	{
		STATE_NONE = -1,
		STATE_INTRO,
		STATE_IDLE,
        STATE_SEARCH,
        STATE_FOLLOW,
        STATE_CONFUSED,
        STATE_BRAWL,
        STATE_FINAL,
        STATE_END
	}
	
	public enum FinalStateReason
	{
		REASON_NONE = -1,
        REASON_CAT_BRAWL,
        REASON_RAT_BRAWL,
		REASON_CHEESE
	}
	
	public enum ConfusedStateReason
	{
		REASON_NONE = -1,
		REASON_SMELL_NOT_FOUND,
		REASON_OBSTACLE
	}
	
    //Campi editabili dall'utente
    public RodentType m_eRodentType;
    /// <summary>
    /// The boost is 1 plus this value. For example, 0.25 makes movement 1.25 times faster and
    /// turning take 1 / 1.25 of the time.
    /// </summary>
    public float m_fSpeedIncreaseRate;			//Parametro [0.0f - 1.0f] che determina il guadagno di velocit? quando il topo o il ratto devono velocizzare la corsa
    public float m_fBodyRotationTime;
    public float m_fHeadRotationTime;
    public float m_fBaseSpeed;					//Velocit? alla quale l'oggetto ? sottoposto

    public CM_Utils.DirectionLabels m_eWishedWanderDirection;
    private FinalStateReason m_eFinalStateReason = FinalStateReason.REASON_NONE;
    private ConfusedStateReason m_eConfusedStateReason = ConfusedStateReason.REASON_NONE;


    //Parametri dell'animazione del movimento della testa e del collo
    private float m_fNeckYawRange = 90.0f;
    private float m_fNeckPitchRange = 90.0f;

    
    private int m_iActivationRange;

	private CM_SmellPoint m_rSmellPointToReach;
	private bool m_bFirstPoint = false;
	
	//Parametri di movimento del topo e del ratto
	private Vector3 m_vStartPosition;			//Posizione da cui il topo parte
	private Quaternion m_qStartRotation;        //Rotazione iniziale
	private Quaternion m_qStartHeadRotation;    //Rotazione iniziale della testa
    /// <summary>
    /// This is a sentinel for "no target". UpdateInterpolators and LateUpdate skip movement and
    /// head turning while m_vPointToReach equals it, so states set it to freeze the rodent.
    /// </summary>
    private readonly Vector3 m_vNullPoint = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
    private Vector3 m_vPointToReach = Vector3.zero;	//Prossima posizione centrale raggiungibile
    private Vector3 m_vCurrentPointToReach = Vector3.zero;
    private Vector3 m_vPointToLook = Vector3.zero;
    private Vector3 m_vCurrentPointToLook = Vector3.zero;
    private Vector3 m_vEnemyPosition = Vector3.zero;
    private Quaternion m_qCurrentHeadRotation = Quaternion.identity;
    private Vector3 m_vNeckConstraints = Vector3.zero;
    private float m_fPositionTimestamp;			//Eventuali valori estratti da parte del Timer
    private float m_fBodyTimestamp;
	private CM_Vector3Interpolator m_PositionInterpolator;
	private CM_QuaternionInterpolator m_NeckInterpolator;
	private CM_QuaternionInterpolator m_BodyInterpolator;

	private GameObject m_rPelvisBone;           //Osso del bacino
    private GameObject m_rNeckBone;             //Osso del collo
    private GameObject m_rRodentObject;         //Oggetto contenente topo e ratto
	private GameObject m_rCheeseObject;

	private CM_FeedbackObject m_rConfusedFeedback;
	
    private ParticleSystem m_rBrawlParticles;
    private bool m_bShowBrawlFeedback = false;
	private float m_fEndBrawlTime;

    private CM_WeightedTarget m_rWeightedTarget;
	private int m_iObstacleLayer;			
	
	private CM_Utils.MotionSetId m_eIntroMotionSet = CM_Utils.MotionSetId.MSID_NONE;
    private bool m_bSkipIntro = false;
    private CM_FeedbackObject m_rSmellFoundFeedback;
    private float m_fSmellFeedbackEndTimestamp;
    private float m_fSmellFeedbackLifeLength = 1.0f;
    
	
    /// <summary>
    /// Verifica se la posizione corrente del topo coincide con ild stino predefinito,
    /// quando cio? l'interpolator di posizione attuale ha raggiunto lo stato finale.
    /// </summary>
    /// <returns></returns>
    private bool IsPositionReached()
    {
        return (m_PositionInterpolator != null && m_PositionInterpolator.Finished);
    }
	

	/// <summary>
	/// Verifica se esiste un altro punto del cammino da raggiungere.
	/// </summary>
	/// <returns></returns>
	private bool IsThereAnotherPointToReach()
	{
		// On the first point, this is true even without Prev, because that point is itself the
		// next target.
		return (m_rSmellPointToReach != null && 
		       (m_rSmellPointToReach.Prev != null || m_bFirstPoint));
	}
	
	
	/// <summary>
	/// Property dell'enumeratore m_eFinalStateReason.
	/// Permette sostanzialmente di ottenere lo stato di uscita del Rodent.
	/// </summary>
	public FinalStateReason FinalReason
	{
		get { return m_eFinalStateReason; }
	}

    /// <summary>
    /// Property che notifica se l'oggetto chiamante sar? collezionabile o no.
    /// </summary>
    public override bool LevelObjectActive
    {
        get
        {
            bool bState = false;

            // A hidden model, for example after a brawl, is never active. A rat is otherwise
            // always active. A mouse stops being active once any final reason is set.
            if (m_rRodentObject.activeSelf)
            {
                //Ritorna true se il roditore e' un ratto in tutti i casi, oppure se e' un topo 
                //ma non ha ancora raggiunto un esito finale
                if (m_eRodentType == RodentType.RODTYPE_RAT || m_eFinalStateReason == FinalStateReason.REASON_NONE)
                {
                    bState = true;
                }
            }

            return bState;
        }        
    }

	/// <summary>
	/// Property RO che restituisce se il nodo ? in uno stato terminale, brawl, final
	/// oppure end.
	/// </summary>
	public bool InTerminalState 
	{ 
		get
		{
			bool result = false;
			
			if (CurrentState == (int)States.STATE_BRAWL||
			    CurrentState == (int)States.STATE_FINAL||
			    CurrentState == (int)States.STATE_END)
			{
				result = true;
			}
			
			return result;
		}
	}
	
	public override void Awake()
	{
        //Imposta il rodent type nel tipo oggetto corretto
        if (m_eRodentType == RodentType.RODTYPE_MOUSE)
            m_eObjectType = Type.TYPE_MOUSE;
        else if (m_eRodentType == RodentType.RODTYPE_RAT)
            m_eObjectType = Type.TYPE_RAT;

		// m_eObjectType is set before base.Awake runs, so the base sees the rodent's type.
		base.Awake();
		
		m_eFinalStateReason = FinalStateReason.REASON_NONE;

        //Se la wishedWanderDir ? settata uguale a DIR_NONE o a DIR_SOUTH, 
        //il roditore non pu? farsi un giretto nel labirinto e la direzione viene impostata a NONE
		if (m_eWishedWanderDirection == CM_Utils.DirectionLabels.DIR_NONE ||
			m_eWishedWanderDirection == CM_Utils.DirectionLabels.DIR_SOUTH)
		{
			// SOUTH is treated like NONE, so a rodent with either value never wanders.
			m_eWishedWanderDirection = CM_Utils.DirectionLabels.DIR_NONE;
		}
		
		//In base al tipo di roditore si associano il nome degli link necessari
        if (m_eRodentType == RodentType.RODTYPE_MOUSE)
        {
            m_rPelvisBone = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_MOUSE_PELVIS_JOINT]);
            m_rNeckBone = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_MOUSE_NECK_JOINT]);
        }
        else if (m_eRodentType == RodentType.RODTYPE_RAT)
        {
            m_rPelvisBone = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_RAT_PELVIS_JOINT]);
            m_rNeckBone = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_RAT_NECK_JOINT]);
        }

		//Si ottiene il componente particellare e si disattiva per il momento
        GameObject rBrawlObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_RODENT_OBJ_BRAWL]);
		m_rBrawlParticles = rBrawlObject.GetComponent<ParticleSystem>();
		// This writes a shared static value. Every rodent overwrites it with its own particle
		// duration, and BRAWL states read it.
		CM_Utils.m_fRatVSCatBrawlTime = m_rBrawlParticles.duration;
		m_rBrawlParticles.Stop();

        m_PositionInterpolator = new CM_Vector3Interpolator(CM_IntMethod.InterpolatorType.IT_LINEAR);
        m_NeckInterpolator = new CM_QuaternionInterpolator();
        m_BodyInterpolator = new CM_QuaternionInterpolator();

        //Imposta la start position come la posizione del topo e prende la sua orientazione
        m_vStartPosition = transform.position;
		m_qStartRotation = transform.rotation;
		m_qStartHeadRotation = m_rNeckBone.transform.rotation;
        m_qCurrentHeadRotation = m_rNeckBone.transform.rotation;
		// X has no limit. Yaw and pitch are half of each range, so 90 degrees gives plus or minus
		// 45.
		m_vNeckConstraints = new Vector3(float.MaxValue,
			                             m_fNeckYawRange * 0.5f,
			                             m_fNeckPitchRange * 0.5f);

		//Parametri di utilit? del topo e del ratto
		AddProperty(Property.PROP_CAN_USE_BUTTONS);
		AddProperty(Property.PROP_CAT_TARGET);
		AddProperty (Property.PROP_SMELLRESIZER);		//Topo e ratto fanno il resize del path se nel morso di un SmellPoint
		AddProperty(Property.PROP_RODENT_TARGET);
		
        //Prende il gameobject per capire se il roditore sia attivo e settabile
        m_rRodentObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_RODENT_OBJ]);
        m_rCheeseObject = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_GOAL]);

		m_rWeightedTarget = new CM_WeightedTarget(m_rGameLevel.CameraManager, this, m_rGameLevel.FeedbackGenerator);
        // Weights are set per state for each rodent type. The rat's first value is 0 in every
        // state.
        if (m_eRodentType == RodentType.RODTYPE_MOUSE)
        {
            m_rWeightedTarget.AddState((int)States.STATE_SEARCH, 2.0f, 0.0f, 0.0f);
            m_rWeightedTarget.AddState((int)States.STATE_CONFUSED, 1.0f, 2.0f, 2.0f);
            m_rWeightedTarget.AddState((int)States.STATE_FOLLOW, 1.5f, 0.0f, 0.0f);
            m_rWeightedTarget.AddState((int)States.STATE_FINAL, 1.0f, 1.0f, 2.0f);
        }
        else if (m_eRodentType == RodentType.RODTYPE_RAT)
        {
            m_rWeightedTarget.AddState((int)States.STATE_SEARCH, 0.0f, 0.0f, 0.0f);
            m_rWeightedTarget.AddState((int)States.STATE_CONFUSED, 0.0f, 2.0f, 2.0f);
            m_rWeightedTarget.AddState((int)States.STATE_FOLLOW, 0.0f, 1.0f, 1.0f);
            m_rWeightedTarget.AddState((int)States.STATE_FINAL, 0.0f, 0.0f, 0.0f);
        }

		m_iObstacleLayer = CM_Utils.GetLayerMaskFromLayerName(CM_Utils.HitLayer.LAYER_OBSTACLE);
	}
	
	public override void Start()
	{
		base.Start();
		
		//Se e' presente lo scene manager, il topo deve prima eseguire la sua passeggiata
		//di presentazione verso la posizone iniziale.
        if (m_eRodentType == RodentType.RODTYPE_MOUSE)
        {
            // Only the mouse plays an intro, and only when a scene manager object exists.
            GameObject rSceneManager = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
            if (rSceneManager != null)
                CurrentState = (int)States.STATE_INTRO;
            else
                CurrentState = (int)States.STATE_IDLE;
        }
        else if (m_eRodentType == RodentType.RODTYPE_RAT)
        {
            CurrentState = (int)States.STATE_IDLE;
        }

		//Iniziailmente il ratto non punta l'obiettivo
		m_rWeightedTarget.CurrentState = (int)States.STATE_SEARCH;
	}
	
	/// <summary>
	/// Inizializza lo stato introduttivo.
	/// </summary>
	private void InitializeIntroState() 
	{
        int iCurrentWorld = CM_AppDataManager.Instance().CurrentWorld;
        int iCurrentLevel = CM_AppDataManager.Instance().CurrentLevel;

        if (CM_SceneData.m_WorldsLevelsData[iCurrentWorld][iCurrentLevel].m_LevelType == LevelType.TYPE_MAZE)
            m_eIntroMotionSet = CM_Utils.MotionSetId.MSID_MOUSE_BEGIN_MAZE;
        else
            m_eIntroMotionSet = CM_Utils.MotionSetId.MSID_MOUSE_BEGIN;

		m_eLastMotionSet = m_eIntroMotionSet;
		m_rRodentObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[m_eIntroMotionSet],
                                            CM_Utils.m_fAnimationBlendingTime);
	}

    /// <summary>
    /// Update dello stato introduttivo.
    /// </summary>
    private void UpdateIntroState()
    {
        // The intro ends when a touch sets m_bSkipIntro or when the clip stops playing. This
        // method does not change state. It sends the message on every step while the state stays
        // INTRO.
        if (m_bSkipIntro || !m_rRodentObject.animation.IsPlaying(CM_Utils.m_sdictMotionSetNames[m_eIntroMotionSet]))
        {
            m_rMessageHandler.SendMessage(
                m_rGameLevel.MessageHandler,
                new CM_LevelMessage(MessageID.MSGID_RODENT_END_INTRO_STATE, m_rMessageHandler, this));

            m_bSkipIntro = false;
        }
    }


    /// <summary>
    /// Inizializza lo stato idle.
    /// </summary>
    private void InitializeIdleState()
	{
        //Porta il topo alla posizione iniziale
        transform.position = m_vStartPosition;
        // The full start pose, including the head, is restored, so a new run starts from the same
        // place.
        transform.rotation = m_qStartRotation;
        m_rNeckBone.transform.rotation = m_qStartHeadRotation;

        // The reason is cleared, so LevelObjectActive reports the mouse active again.
        m_eFinalStateReason = FinalStateReason.REASON_NONE;

		CM_Utils.MotionSetId eMotionSetLabel = CM_Utils.MotionSetId.MSID_NONE;

		if (m_eRodentType == RodentType.RODTYPE_MOUSE)
		{
			eMotionSetLabel = CM_Utils.MotionSetId.MSID_MOUSE_IDLE;
		}
		else if (m_eRodentType == RodentType.RODTYPE_RAT)
		{
			eMotionSetLabel = CM_Utils.MotionSetId.MSID_RAT_IDLE;
		}
        m_eLastMotionSet = eMotionSetLabel;
        m_rRodentObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[eMotionSetLabel],
                                            CM_Utils.m_fAnimationBlendingTime);

        //Riattiva il roditore
        if (m_rRodentObject != null && !m_rRodentObject.activeSelf)
			m_rRodentObject.SetActive(true);

		//Pulisce dalle particelle
        m_rBrawlParticles.Stop();
        // Clear also removes particles already emitted. Stop alone would leave them visible.
        m_rBrawlParticles.Clear();

        // The confused feedback is hidden and dropped, because Update keeps it alive only while
        // the state is CONFUSED.
        if (m_rConfusedFeedback != null)
        {
            m_rConfusedFeedback.Visible = false;
            m_rConfusedFeedback = null;
        }
    }
	
	/// <summary>
	/// Update del suo stato idle.
	/// </summary>
	private void UpdateIdleState()
	{
        // Going to SEARCH does not end this update. The smell preview below still runs for this
        // step.
        if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null)
        {
            CurrentState = (int)States.STATE_SEARCH;
        }

        CM_SmellPoint rSmellPoint = GetNearestAvailableSmellPoint();
        if (m_eRodentType == RodentType.RODTYPE_MOUSE)
        {
            if (rSmellPoint != null)
            {
                // The mouse shows surprise while a smell point is in range during IDLE. The
                // reference is cleared as soon as none is in range, so Update stops keeping the
                // feedback alive.
                if (m_rSmellFoundFeedback == null)
                    m_rSmellFoundFeedback = m_rGameLevel.FeedbackGenerator.RunFeedback(
                                            CM_FeedbackGenerator.FeedbackName.FEED_RODENT_SURPRISED,
                                            m_rNeckBone);
            }
            else
            {
                m_rSmellFoundFeedback = null;
            }
        }
	}
	
	/// <summary>
	/// Inizializza lo stato di esplorazione.
	/// </summary>
	private void InitializeSearchState()
	{
		//Se il flag ? settato a NONE il topo o il ratto rimangono in idle, diversamente
		//inizia un'esplorazione randomica del cammino percorribile
		if (m_eWishedWanderDirection == CM_Utils.DirectionLabels.DIR_NONE)
		{
			m_eLastMotionSet = CM_Utils.MotionSetId.MSID_NONE;
			if (m_eRodentType == RodentType.RODTYPE_MOUSE)
			{
				m_eLastMotionSet = CM_Utils.MotionSetId.MSID_MOUSE_IDLE;
			}
			else if (m_eRodentType == RodentType.RODTYPE_RAT)
			{
				m_eLastMotionSet = CM_Utils.MotionSetId.MSID_RAT_IDLE;
			}
			m_rRodentObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[m_eLastMotionSet],
                                                CM_Utils.m_fAnimationBlendingTime);
		}
		else
		{
			// Wandering starts with no target. All four points are set to the sentinel so the
			// first SEARCH update picks a new cell.
			m_vPointToReach = m_vCurrentPointToReach = m_vPointToLook = m_vCurrentPointToLook = m_vNullPoint;
			ResetMovementInterpolators();
		}

        // This drops any feedback left over from IDLE.
        m_rSmellFoundFeedback = null;

        //L'obiettivo del roditore ora ? il gatto
        m_rWeightedTarget.CurrentState = (int)States.STATE_SEARCH;
	}
		
	/// <summary>
	/// Update dello stato di esplorazione.
	/// </summary>
	private void UpdateSearchState()
	{
		States eNextState = States.STATE_NONE;
		//Per primo si verifica che il roditore non si trovi sopra il formaggio.		
		if (eNextState == States.STATE_NONE && HasFoundCheese())
		{
			//Nel caso si trovi sopra al formaggio, il roditore termina lo stato corrente e passa nello stato Final.
			m_eFinalStateReason = FinalStateReason.REASON_CHEESE;
			eNextState = States.STATE_FINAL;
		}

		//Cerca il punto di odore raggiungibile piu' vicino da seguire
		if (eNextState == States.STATE_NONE)
		{
			// A smell point in range wins over wandering. This runs after the cheese check, so
			// reaching the cheese always comes first.
			m_rSmellPointToReach = GetNearestAvailableSmellPoint();
			if (m_rSmellPointToReach != null)
            {
                if (m_eRodentType == RodentType.RODTYPE_RAT)
                {
                    m_rSmellFoundFeedback = m_rGameLevel.FeedbackGenerator.RunFeedback(
                                            CM_FeedbackGenerator.FeedbackName.FEED_RODENT_SURPRISED,
                                            m_rNeckBone);

                    // Only the rat's feedback has an end time. Update keeps it alive for
                    // m_fSmellFeedbackLifeLength seconds, 1 second by default.
                    m_fSmellFeedbackEndTimestamp = Time.time + m_fSmellFeedbackLifeLength;
                }
				eNextState = States.STATE_FOLLOW;
            }
		}

		//Nel caso sia impostata una direzione in cui vagare, il roditore si muove
		//cercando di volta in volta una nuova cella libera.
		//Se WishWanderDir e' settato a NONE questo ramo viene saltato.
		if (eNextState == States.STATE_NONE && m_eWishedWanderDirection != CM_Utils.DirectionLabels.DIR_NONE)
		{
			// A new wander point is chosen when the current leg ends or when an obstacle or door
			// now blocks the way to it.
			if (IsPositionReached() ||
				!CheckFreePath(m_vPointToReach, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_OBSTACLE]) ||
				!CheckFreePath(m_vPointToReach, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_DOOR])) 
			{
				GetNewWanderPoint(out m_vPointToReach, out m_vPointToLook);
			}			
            // The look point is kept at pelvis height, whatever Z GetNewWanderPoint gave it.
            m_vPointToLook.z = m_rPelvisBone.transform.position.z;
			
			//Aggiorna in modo appropriato l'animazione in corso
			m_eLastMotionSet = GetMovementAnimationLabelId();			
			if (!m_rRodentObject.animation.IsPlaying(CM_Utils.m_sdictMotionSetNames[m_eLastMotionSet]))
			{
                m_rRodentObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[m_eLastMotionSet],
                                                    CM_Utils.m_fAnimationBlendingTime);
			}			
		}
		//Altrimenti il topo, che non ha una direzione in cui vagare e non sente alcun odore,
		//entra nello stato di confusione.
		else if (eNextState == States.STATE_NONE && m_eRodentType == RodentType.RODTYPE_MOUSE)
		{
			// Only the mouse becomes confused here. A rat with no smell and no wander direction
			// stays in SEARCH and keeps checking every step.
			m_eConfusedStateReason = ConfusedStateReason.REASON_SMELL_NOT_FOUND;
			eNextState = States.STATE_CONFUSED;
		}
        //Il ratto non entra in stato di confusione come il topo

		if (eNextState != States.STATE_NONE)
			CurrentState = (int)eNextState;
	}
	
	/// <summary>
	/// Inizializza il suo stato di follow.
	/// </summary>
	private void InitializeFollowState()
	{
		// Follow starts with no target. m_bFirstPoint makes the first arrival target the found
		// point itself instead of its Prev.
		m_vPointToReach = m_vCurrentPointToReach = m_vPointToLook = m_vCurrentPointToLook = m_vNullPoint;
        m_bFirstPoint = true;

		// The interpolators are reset so the previous leg's movement and turning do not carry
		// over.
		ResetMovementInterpolators();
		
		//L'obiettivo del roditore e' il gatto
		m_rWeightedTarget.CurrentState = (int)States.STATE_FOLLOW;
	}	
			
	/// <summary>
	/// Aggiorna il suo stato di follow.
	/// </summary>
	private void UpdateFollowState()
	{
		States eNextState = States.STATE_NONE;

        //Per primo si verifica che il roditore non si trovi sopra il formaggio.
        if (eNextState == States.STATE_NONE && HasFoundCheese())
        {
            //Nel caso si trovi sopra al formaggio, il roditore termina lo stato corrente e passa nello stato Final.
            m_eFinalStateReason = FinalStateReason.REASON_CHEESE;
            eNextState = States.STATE_FINAL;
        }

		//Si verifica se il punto da raggiungere e' ostruito, altrimenti se il roditore
		//ha raggiunto il punto corrente del cammino
		if (eNextState == States.STATE_NONE)
        {
            // This assumes m_rSmellPointToReach is not null. Every path into FOLLOW sets it to a
            // point found just before.
            if (!CheckFreePath(m_rSmellPointToReach.AdjustedPoint, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_OBSTACLE]) ||
                !CheckFreePath(m_rSmellPointToReach.AdjustedPoint, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_DOOR]))
            {
                m_eConfusedStateReason = ConfusedStateReason.REASON_OBSTACLE;
                eNextState = States.STATE_CONFUSED;
            }
            //Controlla sia se il movimento da un punto ad un altro del path sia terminato	
            else if (IsPositionReached())
			{			
				// C# "&&" binds tighter than "||". The test reads (reachable and both paths free)
				// or (first point and not reachable). So the first point is accepted even when
				// marked not reachable.
				if (IsThereAnotherPointToReach())
				{			
					//Salva il punto iniziale della spezzata se si parte da esso
					CM_SmellPoint prevSP = m_rSmellPointToReach;
					
					//Se non e' il primo punto si passa al successivo del cammino
					if (!m_bFirstPoint)
						m_rSmellPointToReach = m_rSmellPointToReach.Prev;
					
					//Se il punto e' disponibile e raggiungibile lo imposta come nuovo obiettivo
					if (m_rSmellPointToReach.CurrentState == CM_SmellPoint.States.STATE_REACHABLE &&
						CheckFreePath(prevSP.AdjustedPoint,
									  m_rSmellPointToReach.AdjustedPoint,
                                      CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_OBSTACLE]) &&
						CheckFreePath(prevSP.AdjustedPoint,
									  m_rSmellPointToReach.AdjustedPoint,
                                      CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_DOOR])
						||  
						//Oppure se e' il primo punto del cammino
						m_bFirstPoint && m_rSmellPointToReach.CurrentState == CM_SmellPoint.States.STATE_NOT_REACHABLE)
					{ 									
						//Imposta i due punti da raggiungere e da guardare
						m_vPointToReach = m_rSmellPointToReach.AdjustedPoint;
						// The target is kept at the rodent's own Z. The position interpolation
						// then moves only in the plane.
						m_vPointToReach.z = transform.position.z;
						// The rodent looks two points ahead along the chain. Near the end of the
						// chain, it looks one unit past the target along the direction of travel,
						// at pelvis height.
						if (m_rSmellPointToReach.Prev != null && m_rSmellPointToReach.Prev.Prev != null)
							m_vPointToLook = m_rSmellPointToReach.Prev.Prev.Point;
						else
						{
							m_vPointToLook = m_vPointToReach + (m_vPointToReach - transform.position).normalized;
							m_vPointToLook.z = m_rPelvisBone.transform.position.z;
						}
					}

					else
					{
						//Il percorso e' ostruito
                        m_eConfusedStateReason = ConfusedStateReason.REASON_OBSTACLE;
						eNextState = States.STATE_CONFUSED;
					}
					
					// After the first arrival, every later arrival moves one step back through
					// Prev.
					m_bFirstPoint = false;
				}
				else if (!m_rSmellPointToReach.IsPermanent)
				{					
					//Il punto ? l'ultimo non permanente di un percorso: l'odore e' andato perso.
					m_eConfusedStateReason = ConfusedStateReason.REASON_SMELL_NOT_FOUND;
					// The rodent reached the last point. A permanent last point keeps the rodent
					// in FOLLOW. A non-permanent one means the smell is lost.
					eNextState = States.STATE_CONFUSED;
				}		
			}		
		}

		//Notifica l'achievement del topo che corre
		if (m_eRodentType == RodentType.RODTYPE_MOUSE && IsRunning())
		{
			// This is sent on every fixed step while the mouse runs, not once.
			MessageHandler.SendMessage(null, new CM_BaseMessage(
				                           MessageID.MSGID_ACHIEV_MOUSE_IS_RUNNING,
				                           MessageHandler ));
		}
		
		//Aggiorna in modo appropriato l'animazione in corso
		m_eLastMotionSet = GetMovementAnimationLabelId();		
		if (!m_rRodentObject.animation.IsPlaying(CM_Utils.m_sdictMotionSetNames[m_eLastMotionSet]))
		{
            m_rRodentObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[m_eLastMotionSet],
                                                CM_Utils.m_fAnimationBlendingTime);
		}
			
		if (eNextState != States.STATE_NONE)
			CurrentState = (int)eNextState;
	}
	
	/// <summary>
	/// Inizializza il suo stato confused.
	/// </summary>
	private void InitializeConfusedState()
	{
		if (m_eRodentType == RodentType.RODTYPE_MOUSE)
		{
			m_rConfusedFeedback = m_rGameLevel.FeedbackGenerator.RunFeedback(
                                        CM_FeedbackGenerator.FeedbackName.FEED_MOUSE_CONFUSED,
                                        gameObject);
						    
			if (m_eConfusedStateReason == ConfusedStateReason.REASON_OBSTACLE)
			{
				MessageHandler.SendMessage(null, new CM_LevelMessage(
					            MessageID.MSGID_MOUSE_AGAINST_OBSTACLE,
					            MessageHandler, this ));
			}
		}
		
		CM_Utils.MotionSetId eMotionSetLabel = CM_Utils.MotionSetId.MSID_NONE;
		// A lost smell freezes the rodent using the sentinel. An obstacle sets the blocked point
		// as the target, so UpdateInterpolators turns the body toward it.
		if (m_eConfusedStateReason == ConfusedStateReason.REASON_SMELL_NOT_FOUND)
		{
			if (m_eRodentType == RodentType.RODTYPE_MOUSE)
			{
				eMotionSetLabel = CM_Utils.MotionSetId.MSID_MOUSE_IDLE;
			}
			else if (m_eRodentType == RodentType.RODTYPE_RAT)
			{
				eMotionSetLabel = CM_Utils.MotionSetId.MSID_RAT_IDLE;
			}
			
			m_vPointToReach = m_vNullPoint;
		}
		else if (m_eConfusedStateReason == ConfusedStateReason.REASON_OBSTACLE)
		{
			if (m_eRodentType == RodentType.RODTYPE_MOUSE)
			{
				eMotionSetLabel = CM_Utils.MotionSetId.MSID_MOUSE_SEARCH;
			}
			else if (m_eRodentType == RodentType.RODTYPE_RAT)
			{
				eMotionSetLabel = CM_Utils.MotionSetId.MSID_RAT_SEARCH;
			}
			
			// This snaps only the model child to the center of the current cell. The root
			// transform stays where it is.
			m_vPointToReach = m_rSmellPointToReach.AdjustedPoint;
			m_vPointToReach.z = transform.position.z;		
			
			//Risistema il solo topo facendolo cadere perpendicolarmente sul centro della cella corrente
			m_rRodentObject.transform.position = m_rGameLevel.WorldDescriptor.GetCellCenterWorldPositionFromWorldPosition(transform.position);
		}

        m_eLastMotionSet = eMotionSetLabel;
		m_rRodentObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[eMotionSetLabel],
                                            CM_Utils.m_fAnimationBlendingTime);

        //Setta l'obiettivo a default, ovvero al gatto
        m_rWeightedTarget.CurrentState = (int)States.STATE_CONFUSED;
	}
	
	/// <summary>
	/// Aggiorna il suo stato confused.
	/// </summary>
	private void UpdateConfusedState()
	{
		// Coming from FOLLOW, the point is already set. Coming from SEARCH with no smell, it is
		// null, and a new point is looked for on every step.
		if (m_rSmellPointToReach != null)
        {
			if (m_rSmellPointToReach.CurrentState == CM_SmellPoint.States.STATE_REACHABLE &&
                CheckFreePath(m_rSmellPointToReach.AdjustedPoint, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_OBSTACLE]) &&
                CheckFreePath(m_rSmellPointToReach.AdjustedPoint, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_DOOR]))
            {
                CurrentState = (int)States.STATE_FOLLOW;

                //Disattiva il feedback confused
                if (m_rConfusedFeedback != null)
                {
                    m_rConfusedFeedback.Visible = false;
                    m_rConfusedFeedback = null;
                }
            }
            else if (m_rSmellPointToReach.CurrentState == CM_SmellPoint.States.STATE_INREPOSITORY &&
                         m_eWishedWanderDirection != CM_Utils.DirectionLabels.DIR_NONE)
            {
                // The point went back to the repository. The rodent returns to wandering only if
                // it has a direction to wander in.
                CurrentState = (int)States.STATE_SEARCH;
            }
		}
        else
        {
            //Cerca un nuovo punto di odore da raggiungere
            m_rSmellPointToReach = GetNearestAvailableSmellPoint();
            if (m_rSmellPointToReach != null)
            {
                CurrentState = (int)States.STATE_FOLLOW;
            }
        }
	}

    /// <summary>
    /// Inizializza lo stato di combattimento.
    /// </summary>
    private void InitializeBrawlState()
	{
        m_vPointToReach = m_vNullPoint;
        m_rRodentObject.animation.Stop();
        // The brawl lasts as long as the shared particle duration, measured in fixed time.
        m_fEndBrawlTime = Time.fixedTime + CM_Utils.m_fRatVSCatBrawlTime;

        //Disabilita tutto il set del roditore
        m_rRodentObject.SetActive(false);
		
		if (m_bShowBrawlFeedback)
		{
            m_rBrawlParticles.Play();
            // The particles appear halfway between the two brawlers.
            m_rBrawlParticles.gameObject.transform.position = (m_vEnemyPosition + transform.position) * 0.5f;
			CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_BRAWL_GENERIC, m_vEnemyPosition);
		}
		
	}
	
	/// <summary>
	/// Aggiorna il suo stato di combattimento.
	/// </summary>
	void UpdateBrawlState()
	{
        // FINAL is reached only after the full brawl time. The reason set when the brawl started
        // is kept.
        if (GetFixedTime() >= m_fEndBrawlTime)
        {
            CurrentState = (int)States.STATE_FINAL;
        }
	}
	
	/// <summary>
	/// Inizializza il suo stato finale.
	/// </summary>
	private void InitializeFinalState()
	{
        // The sentinel stops all movement and head turning. The final message goes out before any
        // win animation starts.
        m_vPointToReach = m_vNullPoint;
        m_rRodentObject.animation.Stop();

        //Comunica l'avvenuta terminazione
        m_rMessageHandler.SendMessage(
            m_rGameLevel.MessageHandler,
            new CM_LevelMessage(MessageID.MSGID_RODENT_FINAL_STATE, m_rMessageHandler, this));

		//Disattiva il suo modo attuale di puntare l'obiettivo
		m_rWeightedTarget.CurrentState = (int)States.STATE_FINAL;
		
		//Controlla se ha raggiunto positivamente il formaggio
		if (m_eFinalStateReason == FinalStateReason.REASON_CHEESE)
		{
			// The win animation and sound play only for a mouse that reached the cheese.
			if (m_eRodentType == RodentType.RODTYPE_MOUSE)
			{
                //Cambia il move set e segue l'animazione
				m_eLastMotionSet = CM_Utils.MotionSetId.MSID_MOUSE_WIN;
				m_rRodentObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[m_eLastMotionSet],
                                                    CM_Utils.m_fAnimationBlendingTime);
				CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_MOUSE_CHEESE_REACHED,
				                                            transform.position);
			}		
		}
	}

    /// <summary>
    /// Update dello stato finale.
    /// </summary>
    void UpdateFinalState()
	{
	}
	
	/// <summary>
	/// Inizializza lo stato End.
	/// </summary>
	private void InitializeEndState()
	{
        m_vPointToReach = m_vNullPoint;
        m_rRodentObject.animation.Stop();
	}
	
	/// <summary>
	/// Update dello stato end.
	/// </summary>
	void UpdateEndState()
	{
	}
	
	/// <summary>
	/// Determina il punto di smell raggiungibile pi? vicino al rodent.
	/// </summary>
	/// <returns>Lo smellPoint cercato.</returns>
	private CM_SmellPoint GetNearestAvailableSmellPoint()
	{
        // The result is the closest point of the first run of consecutive valid points, not a
        // global minimum. The walk stops at the first point that is farther than the best so far.
        // It also stops at the first invalid point after a valid one.
        CM_SmellPoint rSmellPoint = null;

        float fMinDistance = float.MaxValue;

        //La catena dei punti ? disposta all'indietro
        CM_SmellPoint rCurrentSmellPoint = m_rGameLevel.PathManager.ConnectionPoint;
		// The chain is walked backwards through Prev, starting at the connection point. If there
		// is no connection point, the result is null.
		while (rCurrentSmellPoint != null)
		{
			Vector3 vRodentCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(transform.position);
			Vector3 vSmellPointCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(rCurrentSmellPoint.AdjustedPoint);
			float fDistance = Vector3.Distance(transform.position, rCurrentSmellPoint.AdjustedPoint);
			
			//Controlla che lo smellpoint sia nel raggio di attivazione e che il percorso sia libero
			if (CM_Utils.IsIntoCellRange(vRodentCell,
			                             vSmellPointCell,
			                             m_iActivationRange) &&
				CheckFreePath(rCurrentSmellPoint.AdjustedPoint,
				              CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_WALL_ENABLE]) &&
				CheckFreePath(rCurrentSmellPoint.AdjustedPoint,
				              CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_OBSTACLE])&&
				CheckFreePath(rCurrentSmellPoint.AdjustedPoint,
				              CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_DOOR]))
			{
                //Se la distanza da questo punto ? minore di un'altra precedente..
                if (fDistance <= fMinDistance)
				{
					// With "<=", a tie moves the pick to the later point in the chain. For
					// example, distances 3, 2, 2, 5 pick the second point at 2, then stop at 5.
					fMinDistance = fDistance;
                    rSmellPoint = rCurrentSmellPoint;
					
					rCurrentSmellPoint = rCurrentSmellPoint.Prev;
				}
				else
				{
					break;
				}
			}
			else
			{
				//Se era gia' stato trovato un punto valido, la ricerca termina
				if (rSmellPoint != null)
				{
					break;
				}
				
				rCurrentSmellPoint = rCurrentSmellPoint.Prev;
			}
		}
		return rSmellPoint;
	}	
	
	/// <summary>
	/// Verifica se il roditore ? finito sopra al formaggio.
	/// </summary>
	/// <returns></returns>
	private bool HasFoundCheese()
	{
		bool bFound = false;
		
		if (m_rCheeseObject != null)
		{			
			Vector3 vRodentCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(transform.position);			
			Vector3 vCheeseCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(m_rCheeseObject.transform.position);
			// The cheese is found when the rodent is in the same cell as the cheese, not at the
			// same point. With no goal object in the scene, this is always false.
			if (vRodentCell == vCheeseCell)
			{
				bFound = true;
			}			
		}
		
		return bFound;
	}	
	
	/// <summary>
	/// Determina se ? in corsa.
	/// </summary>
	/// <returns></returns>
	bool IsRunning()
	{
		// Running means following a point with the high smell grade. This drives both the run
		// animation and the speed boost.
		bool bIsRunning = false;
		if (CurrentState == (int)States.STATE_FOLLOW &&
			m_rSmellPointToReach != null &&
			m_rSmellPointToReach.SmellGrade == CM_SmellPoint.SmellGradeHigh)
		{
			bIsRunning = true;		
		}
		
		return bIsRunning;
	}
	
	/// <summary>
	/// Restituisce l'Id dell'animazione da utilizzare.
	/// </summary>
	/// <returns></returns>
	private CM_Utils.MotionSetId GetMovementAnimationLabelId()
	{
		CM_Utils.MotionSetId eMotionSetLabel = CM_Utils.MotionSetId.MSID_NONE;
		
		//Se il gatto sta attaccando, oppure il roditore sta correndo...
		bool bIsAFrightened = (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_CAT_IS_ATTACKING) != null);
		bool bIsArunning = IsRunning();

		//Ottiene la label del movimento in corso da eseguire per il topo o il ratto
		if (m_eRodentType == RodentType.RODTYPE_MOUSE)
		{
			if (!bIsAFrightened)
			{
				if (!bIsArunning)
				{
					eMotionSetLabel = CM_Utils.MotionSetId.MSID_MOUSE_WALK_NORMAL;
				}
				else
				{
					eMotionSetLabel = CM_Utils.MotionSetId.MSID_MOUSE_RUN_NORMAL;
				}
			}
			else
			{
				if (!bIsArunning)
				{
					eMotionSetLabel = CM_Utils.MotionSetId.MSID_MOUSE_WALK_SCARED;
				}
				else
				{
					eMotionSetLabel = CM_Utils.MotionSetId.MSID_MOUSE_RUN_SCARED;
				}
			}
		}
		else if (m_eRodentType == RodentType.RODTYPE_RAT)
		{
            // Outside FOLLOW, a rat stands idle, or walks scared while the cat attacks. A mouse
            // always gets a walk or run clip.
            if (CurrentState == (int)States.STATE_FOLLOW)
            {
    			if (!bIsAFrightened)
    			{
    				if (!bIsArunning)
    				{
    					eMotionSetLabel = CM_Utils.MotionSetId.MSID_RAT_WALK_NORMAL;
    				}
    				else
    				{
    					eMotionSetLabel = CM_Utils.MotionSetId.MSID_RAT_RUN_NORMAL;
    				}
    			}
    			else
    			{
    				if (!bIsArunning)
    				{
    					eMotionSetLabel = CM_Utils.MotionSetId.MSID_RAT_WALK_SCARED;
    				}
    				else
    				{
    					eMotionSetLabel = CM_Utils.MotionSetId.MSID_RAT_RUN_SCARED;
    				}				
    			}
            }
			else
			{
				eMotionSetLabel = (!bIsAFrightened) ? CM_Utils.MotionSetId.MSID_RAT_IDLE :
                                                      CM_Utils.MotionSetId.MSID_RAT_WALK_SCARED;
			}
		}
		
		return eMotionSetLabel;
	}

	/// <summary>
	/// A seconda della direzione di game flow, il topo guarda un punto a destra o a sinistra del suo avanzare.
	/// </summary>
	/// <param name="vNewWanderPointToReach">Il nuovo punto raggiungibile.</param>
	/// <param name="vNewWanderPointToLook">Il nuovo punto da guardare.</param>
	/// <returns></returns>
	private bool GetNewWanderPoint (out Vector3 vNewWanderPointToReach, out Vector3 vNewWanderPointToLook)
	{
		bool bFound = false;
		
		//Memorizza i punti dove il topo dovr? recarsi e dovr? guardare
		vNewWanderPointToReach = Vector3.zero;
		vNewWanderPointToLook = Vector3.zero;
		
		//Cerca la matrice di rotazione corretta in base alla direzione su cui ruotare + oppure -
		Matrix4x4 mRotAngles = Matrix4x4.zero;
		// EAST turns clockwise and WEST turns counter-clockwise. Any other direction leaves the
		// zero matrix. Then a failed first try turns the direction into zero, and the later tries
		// test the rodent's own cell.
		if (m_eWishedWanderDirection == CM_Utils.DirectionLabels.DIR_EAST)
		{
			mRotAngles = CM_Utils.RotMat_HalfPi_Clockwise;
		}
		else if (m_eWishedWanderDirection == CM_Utils.DirectionLabels.DIR_WEST)
		{
			mRotAngles = CM_Utils.RotMat_HalfPi_CounterClockwise;
		}
		
		//Ottiene la direzione corrente a partire dalla rotazione dell'oggetto corrente
		Vector3 vWorldMouseDirection = CM_Utils.Get8DirVectorFromRotation(CM_Utils.RoundAngle(transform.rotation.eulerAngles.z, 90.0f));
		
		Vector3 vCell, vMouseCell;
		vCell = vMouseCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(transform.position);
		// Grid Y is flipped to match the direction vector's axes, and flipped back for each
		// lookup. For example, with direction (1, 0, 0), cell (3, 4, 0) becomes (3, -4, 0), then
		// (4, -4, 0), and is looked up as (4, 4, 0).
		vMouseCell.y = -vMouseCell.y;
		Vector3 vMouseCellFound = vMouseCell;
		
		//Cerca il prossimo punto valido con i nuovi calcoli
		for (int i = 0; i < 4 && !bFound; ++i)
		{			
			//Aggiorna la prossima cella considerando una nuova direzione con la quale vagare
			vMouseCellFound = vMouseCell + vWorldMouseDirection;			
			
			// Up to four directions are tried, each turned 90 degrees from the last, so a dead end
			// can end with the rodent going back the way it came.
			Vector3 vMouseCellFoundToUse = new Vector3(vMouseCellFound.x, -vMouseCellFound.y, vMouseCellFound.z);
		
			//Cerca se il nuovo percorso sia libero da ostacoli
			if (!m_rGameLevel.WorldDescriptor.IsThereAWallBetweenCells(vCell, vMouseCellFoundToUse) &&
				CheckFreePath(m_rGameLevel.WorldDescriptor.GetCellCenterWorldPosition(vMouseCellFoundToUse),
                              CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_OBSTACLE]) &&
                CheckFreePath(m_rGameLevel.WorldDescriptor.GetCellCenterWorldPosition(vMouseCellFoundToUse),
                              CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_DOOR]))
			{				
				vNewWanderPointToReach = m_rGameLevel.WorldDescriptor.GetCellCenterWorldPosition(vMouseCellFoundToUse); 
				vNewWanderPointToReach.z = transform.position.z; 
				
				// The look point is two units past the new cell center in the chosen direction.
				vNewWanderPointToLook =  vNewWanderPointToReach + vWorldMouseDirection * 2.0f;	
				vNewWanderPointToLook.z = m_rPelvisBone.transform.position.z;	
				
				bFound = true;
			}
			else
			{
				//Ruota il vettore della corretta quantit? mediante la matrice di rotazione precedentemente calcolata
				vWorldMouseDirection = mRotAngles.MultiplyVector(vWorldMouseDirection);
			}
		}
		
		// On failure, both outputs stay at Vector3.zero.
		return bFound;
	}

	/// <summary>
	/// Controlla se il percorso dal punto attuale fino alla soglia ? libero.
	/// </summary>
	/// <param name="vPointToReach"></param>
	/// <param name="strTag"></param>
	/// <returns></returns>
	public bool CheckFreePath(Vector3 vPointToReach, string strTag)
	{
		return CheckFreePath (transform.position, vPointToReach, strTag);
	}	

	/// <summary>
	/// Controlla se il percorso da un punto all'altro ? libero.
	/// </summary>
	/// <param name="vFrom"></param>
	/// <param name="vTo"></param>
	/// <param name="strTag"></param>
	/// <returns></returns>
	private bool CheckFreePath(Vector3 vFrom, Vector3 vTo, string strTag)
	{
		// Both ends are moved to the same Z before the test. This lets points taken at rodent
		// height and at pelvis height be compared in one plane.
		bool bClear = true;
		
	    //Forza i punti da controllare ad avere tutti la coordinata Z uguale
	    vFrom.z = vTo.z = -0.25f;
	
	    // The path counts as blocked only when CheckFirstHitFromPoints reports a hit for this tag
	    // on the obstacle layer. Each call checks one tag, so callers chain one call per tag.
	    if (CM_Utils.CheckFirstHitFromPoints(vFrom, vTo, strTag, m_iObstacleLayer))
	    {
	        bClear = false;
	    }
	
	    return bClear;
	}	

    /// <summary>
    /// Resetta gli interpolatori.	
    /// </summary>
	private void ResetMovementInterpolators()
	{		
		m_PositionInterpolator.SetInterpolationValues(Vector3.zero, Vector3.zero, 0.0f, 0.0f, CM_IntMethod.Options.OPT_NONE);
		m_NeckInterpolator.SetInterpolationValues(Quaternion.identity, Quaternion.identity, 0.0f, 0.0f);
		m_BodyInterpolator.SetInterpolationValues(Quaternion.identity, Quaternion.identity, 0.0f, 0.0f);		
	}
	
	/// <summary>
	/// Restituisce la distanza generale dal punto di origine del cammino.
	/// </summary>
	/// <returns></returns>
	public float GetTotalDistanceFromPathOrigin()
	{
		// This is the distance of the current smell point from the path origin plus the distance
		// left on the current leg.
		return (CM_Utils.GetDistanceFromOrigin(m_rSmellPointToReach) +
                Vector3.Distance(m_vCurrentPointToReach, transform.position));
	}
	/// <summary>
	/// Update predefinito di Unity.
	/// UPDATE DI MOVIMENTO!!!!
	/// </summary>
	public override void FixedUpdate()
	{	
		//Se il roditore non e' in idle gestisce i messaggi ricevuti;
		//se e' stata cambiata modalit? a MessageID.MSGID_GAME_START_EDIT_PHASE torna in idle
		if (CurrentState != (int)States.STATE_IDLE)
		{
			// Messages are read only outside IDLE. In IDLE, UpdateIdleState reads START_RUN_PHASE
			// itself. All the checks below may queue states in the same step, and SaveCurrentState
			// picks the winner. EDIT_PHASE, which gives IDLE, wins over a brawl.
			if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
			{
				CurrentState = (int)States.STATE_IDLE;
			}

			//Se arriva il gatto fa brawl
			if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_CAT_BRAWL) != null)
			{
				// Cat brawl always shows the feedback, and the cat's position is used as the enemy
				// position for the particles and the sound.
				m_bShowBrawlFeedback = true;
				m_eFinalStateReason = FinalStateReason.REASON_CAT_BRAWL;
				CM_LevelMessage rMessageToHandle = (CM_LevelMessage)MessageHandler.ReceivedMessageWithID(MessageID.MSGID_CAT_BRAWL);
                m_vEnemyPosition = rMessageToHandle.m_rLevelObject.transform.position;
				
				CurrentState = (int)States.STATE_BRAWL;
			}

            //Rallenta il topo per un breve periodo di tempo
            if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_SLOWDOWN) != null &&
                (m_eRodentType == RodentType.RODTYPE_RAT ||
                 (m_eRodentType == RodentType.RODTYPE_MOUSE && m_eFinalStateReason != FinalStateReason.REASON_CHEESE)))
            {
                // A mouse that reached the cheese is never slowed, so its win animation keeps full
                // speed. Without the message, the ratio goes back to 1 on every step.
                m_fAnimationSpeedRatio = CM_Utils.m_fAnimationSlowdownSpeedRatio;
            }
            else
            {
                m_fAnimationSpeedRatio = 1.0f;
            }
            
            //Fase finale del gioco
            if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_FINAL_PHASE) != null)
            {
                CurrentState = (int)States.STATE_END;
            }

            if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_RODENT_BRAWL_MASTER) != null ||
                MessageHandler.ReceivedMessageWithID(MessageID.MSGID_RODENT_BRAWL_SLAVE) != null)
            {
                if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_RODENT_BRAWL_MASTER) != null)
                {
                    m_bShowBrawlFeedback = true;
                    // The master uses its own position as the enemy position, so the particles
                    // appear at (p + p) * 0.5 = p. The slave shows nothing, so the brawl effect
                    // plays once.
                    m_vEnemyPosition = transform.position;
                }
                else
                {
                    m_bShowBrawlFeedback = false;
                }
                
                // Only the mouse records losing to a rat. A rat keeps whatever reason it already
                // had.
                if (m_eRodentType == RodentType.RODTYPE_MOUSE)
                {
                    m_eFinalStateReason = FinalStateReason.REASON_RAT_BRAWL;
                }
                
                CurrentState = (int)States.STATE_BRAWL;
            }			
		}
		
		//Esegue le moviemntazioni in base agli stati
		switch ((States)CurrentState)
		{
		case States.STATE_INTRO:
			UpdateIntroState();
			break;
			
		case States.STATE_IDLE:
			UpdateIdleState();
			break;
			
		case States.STATE_SEARCH:
			UpdateSearchState();
			break;
		
		case States.STATE_FOLLOW:
			UpdateFollowState();
			break;
			
		case States.STATE_CONFUSED:
			UpdateConfusedState();
			break;
			
		case States.STATE_BRAWL:
			UpdateBrawlState();
			break;
		
		case States.STATE_FINAL:
			UpdateFinalState();
			break;
			
		case States.STATE_END:
			UpdateEndState();
			break;
			
		}
		
		//Resetta il local position a zero per evitare derive, in ogni stato
		//tranne CONFUSED che ? quello che scambia il modello, altrimenti in ogni
		//stato deve avere posizione relativa nulla
		if (CurrentState != (int)States.STATE_CONFUSED)
		{
			// CONFUSED moves the model child onto the cell center. Zeroing its local position
			// there would undo that.
			m_rRodentObject.transform.localPosition = Vector3.zero;
		}
		
		// This runs after the state update, so a target set this step starts moving in the same
		// step.
		UpdateInterpolators();
		
		//Esegue l'aggiornamento della classe base
		base.FixedUpdate();
	}
	
	/// <summary>
	/// Update predefinito di Unity.
	/// UPDATE DEI VALORI!!!!
	/// </summary>
	public override void Update()
    {
        //Update degli stati
        switch ((States)CurrentState)
        {
            case States.STATE_INTRO:
                // Touching only sets a flag. The intro ends on the next fixed step, in
                // UpdateIntroState.
                if (CM_InputManager.IsTouching)
                {
                    m_bSkipIntro = true;
                }
                break;

            case States.STATE_IDLE:
                break;

            case States.STATE_SEARCH:
                break;

            case States.STATE_FOLLOW:
                break;

            case States.STATE_CONFUSED:
                if (m_rConfusedFeedback != null)
                    m_rConfusedFeedback.KeepAlive();
                break;

            case States.STATE_BRAWL:
                break;

            case States.STATE_FINAL:
                break;

            case States.STATE_END:
                break;
        }

        //Update dell'animazione
        string strAnim;
        // Speed is written, and the clip crossfaded again, only when the ratio changes, so the
        // clip is not restarted every frame.
        if (CM_Utils.m_sdictMotionSetNames.TryGetValue(m_eLastMotionSet, out strAnim) &&
            m_rRodentObject.animation[strAnim].speed != m_fAnimationSpeedRatio)
        {
            m_rRodentObject.animation[strAnim].speed = m_fAnimationSpeedRatio;
            m_rRodentObject.animation.CrossFade(strAnim, CM_Utils.m_fAnimationBlendingTime);
        }

        if (m_rSmellFoundFeedback != null)
        {
            if (m_eRodentType == RodentType.RODTYPE_RAT)
            {
                // The rat's feedback lasts for a fixed time. The mouse's feedback lasts as long as
                // UpdateIdleState keeps the reference.
                if (Time.time < m_fSmellFeedbackEndTimestamp)
                {
                    m_rSmellFoundFeedback.KeepAlive();
                }
                else
                {
                    m_rSmellFoundFeedback = null;
                    m_fSmellFeedbackEndTimestamp = 0.0f;
                }
            }
            else
            {
                m_rSmellFoundFeedback.KeepAlive();
            }
        }

        base.Update();
    }
	
	/// <summary>
	/// Esegue l'interpolazione del movimento.
	/// </summary>
	public void UpdateInterpolators() 
	{				
		bool bProceed = false;
		float fSpeedModifier = 1.0f;

		//Esegue un jump nei metodi di update se accade una delle seguenti condizioni
		switch ((States)CurrentState) 
		{
		case States.STATE_INTRO:
		case States.STATE_IDLE:
		case States.STATE_BRAWL:
		case States.STATE_FINAL:
		case States.STATE_END:
		default:
			bProceed = false;
			break;

		case States.STATE_CONFUSED:						
			bProceed = false;							//Se ? confuso non si sposta

            //In caso di ostacolo ruota soltanto il corpo verso il punto da raggiungere
            if (m_eConfusedStateReason == ConfusedStateReason.REASON_OBSTACLE)
            {
                // When confused by an obstacle, the rodent only turns to face the blocked smell
                // point and does not move. The modifier stays 1 here.
                if (!CM_Utils.PointsAreClose(m_vPointToReach, m_vCurrentPointToReach, 0.1f))
                {
                    m_fBodyTimestamp = Time.fixedTime;
                    m_vCurrentPointToReach = m_vPointToReach;

                    CM_Utils.StartDirectionInterpolation(
                        transform,
                        transform.right,
                        -transform.forward,
                        m_vCurrentPointToReach - transform.position,
                        Vector3.back,
                        m_fBodyRotationTime / fSpeedModifier,
                        true,
                        m_fBodyTimestamp,
                        m_BodyInterpolator);
                }

                if (!m_BodyInterpolator.Finished)
                {
                    // The timestamp is moved forward after each delta, so the next delta covers
                    // only one step.
                    m_BodyInterpolator.UpdateDelta((Time.fixedTime - m_fBodyTimestamp) * m_fAnimationSpeedRatio);
                    m_fBodyTimestamp = Time.fixedTime;
                }
                transform.rotation = m_BodyInterpolator.CurrentValue;
            }
			break;

		case States.STATE_SEARCH:						//Se ? in search state esegue gli aggiornamenti del movimento
			// In SEARCH, movement needs a wander direction and a real target. FOLLOW needs only a
			// real target.
			if (m_eWishedWanderDirection != CM_Utils.DirectionLabels.DIR_NONE &&
				m_vPointToReach != m_vNullPoint)
			{
				bProceed = true;
			}
			break;

		case States.STATE_FOLLOW:						//Idem come sopra
			if (m_vPointToReach != m_vNullPoint)
			{
				bProceed = true;
				// This assumes a smell point is set in FOLLOW. The modifier range depends on
				// m_fSpeedIncreaseRate, from 1.0 up to 2.0.
				if (m_rSmellPointToReach.SmellGrade == CM_SmellPoint.SmellGradeHigh)
				{
					fSpeedModifier += m_fSpeedIncreaseRate;				
				}
			}
			break;

		}		

		if (bProceed) 
		{
			// A new leg starts only when the target moves more than 0.1 units. Otherwise the
			// interpolation would restart, and stall, on every step.
			if (!CM_Utils.PointsAreClose(m_vPointToReach, m_vCurrentPointToReach, 0.1f))
			{
				m_vCurrentPointToReach = m_vPointToReach;
				
				m_fPositionTimestamp = Time.fixedTime;
				m_fBodyTimestamp = Time.fixedTime;

				// Speed and turn time both scale with the modifier. For example, base speed 2 with
				// rate 0.5 gives 2 * 1.5 = 3, and a body turn time of 0.6 becomes 0.6 / 1.5 = 0.4.
				CM_Utils.StartVector3Interpolation(
						transform.position,
						m_vCurrentPointToReach,
						m_fBaseSpeed * fSpeedModifier,
						m_fPositionTimestamp,
						m_PositionInterpolator);

				CM_Utils.StartDirectionInterpolation(
                        transform,
                        transform.right,
                        -transform.forward,
						m_vCurrentPointToReach - transform.position,
						Vector3.back,
						m_fBodyRotationTime / fSpeedModifier,
						true,
						m_fBodyTimestamp,
						m_BodyInterpolator);
			}
		
			if (!m_PositionInterpolator.Finished)
			{
				// Elapsed time is scaled by the animation speed ratio, so a slowdown also slows
				// movement and turning.
				m_PositionInterpolator.UpdateDelta((Time.fixedTime - m_fPositionTimestamp) * m_fAnimationSpeedRatio);				
				m_fPositionTimestamp = Time.fixedTime;
			}
			
			//Aggiorna l'interpolazione della rotazione del corpo
			if (!m_BodyInterpolator.Finished)
			{
				m_BodyInterpolator.UpdateDelta((Time.fixedTime - m_fBodyTimestamp) * m_fAnimationSpeedRatio);
				m_fBodyTimestamp = Time.fixedTime;
			}
			
			transform.position = m_PositionInterpolator.CurrentValue;
			
            transform.rotation = m_BodyInterpolator.CurrentValue;
		}
	}
	
	/// <summary>
	/// Aggiorna i suoi interpolatori successivamente all'FSM.
	/// Rispettando il frame rate il metodo viene eseguito di volta in volta per far muovere la testa del topo ratto.
	/// </summary>
	public void LateUpdate() 
	{						
		float fSpeedModifier = 1.0f;
		bool bProceed = false;
		
		//Esegue un jump nei metodi di update se accade uno degli stati
		switch ((States)CurrentState) 
		{
		case States.STATE_INTRO:
		case States.STATE_IDLE:
		case States.STATE_CONFUSED:
		case States.STATE_BRAWL:
		case States.STATE_FINAL:
		case States.STATE_END:
		default:
			bProceed = false;
			break;
			
		case States.STATE_SEARCH:						//Se ? in search state esegue gli aggiornamenti della testa
			if (m_eWishedWanderDirection != CM_Utils.DirectionLabels.DIR_NONE &&
				m_vPointToReach != m_vNullPoint)
			{
				bProceed = true;
			}
			break;
			
		case States.STATE_FOLLOW:						//Idem come sopra
			if (m_vPointToReach != m_vNullPoint)
			{
				bProceed = true;
				if (m_rSmellPointToReach.SmellGrade == CM_SmellPoint.SmellGradeHigh)
				{
					fSpeedModifier += m_fSpeedIncreaseRate;
				}
			}
			break;
		}
		
		if (bProceed)
		{
            // The head is retargeted only when the look point moves more than 0.1 units.
            if (!CM_Utils.PointsAreClose(m_vPointToLook, m_vCurrentPointToLook, 0.1f))
			{
				// The head pose saved at the end of the last LateUpdate is restored first. The new
				// direction is then worked out from that pose, not from the pose the animation
				// applied this frame.
				m_rNeckBone.transform.rotation = m_qCurrentHeadRotation; 
				
				m_vCurrentPointToLook = m_vPointToLook;
				CM_Utils.StartDirectionInterpolation(
						m_rNeckBone.transform,
						-m_rNeckBone.transform.right,
						m_rNeckBone.transform.up,
						m_vCurrentPointToLook - m_rNeckBone.transform.position, 
						Vector3.back,
						m_fHeadRotationTime / fSpeedModifier,
						true,
						Time.time,
						m_NeckInterpolator);
			}
		}
		
		// The neck rotation is saved every frame, in every state, so the next retarget starts from
		// the latest pose.
		m_qCurrentHeadRotation = m_rNeckBone.transform.rotation;
	}
	
	/// <summary>
	/// Salva lo stato attulae.
	/// </summary>
	public override void SaveCurrentState()
	{
        //Siccome pu capitare che ci siano cambi di stato multipli nello stesso frame, ci sono
        //alcune considerazioni da fare:
        //1) IDLE e poi FINAL sovrascrivono tutti i precedenti
        //2) Gli altri vengono spazzati via, e viene preso solo l'ultimo della lista m_vChangeStateRequest.

        if (m_vChangeStateRequest.Count > 0)
        {
            // Several state requests can arrive in one frame. They are copied and the queue is
            // cleared, so each request is used once. IDLE wins over everything, then FINAL, then
            // the last request. For example, [FOLLOW, CONFUSED, FINAL] gives FINAL, [SEARCH, IDLE,
            // BRAWL] gives IDLE, and [FOLLOW, CONFUSED] gives CONFUSED.
            List<int> vRequests = new List<int>(m_vChangeStateRequest);
            m_vChangeStateRequest.Clear();
            
            bool bIdleIn = false;
            bool bFinalIn = false;
            foreach (int rReq in vRequests)
            {
                if (rReq == (int)States.STATE_IDLE)
                    bIdleIn = true;
                else if (rReq == (int)States.STATE_FINAL)
                    bFinalIn = true;
            }

            if (bIdleIn)
            {
                NextState = (int)States.STATE_IDLE;
            }
            else if (bFinalIn)
            {
                NextState = (int)States.STATE_FINAL;
            }
            else
            {
                // Without IDLE or FINAL, only the latest request counts. Earlier ones are dropped
                // without running their initializers.
                NextState = vRequests[vRequests.Count - 1];

                if (UnityEngine.Debug.isDebugBuild && vRequests.Count > 1)
                    UnityEngine.Debug.LogWarning("ATTENZIONE " + name + " ha subito pi? di un cambio di stato nello stesso frame.");
            }
            
            // Only the winning state runs its Initialize method. Setup that a dropped request
            // would have done, such as a feedback or a target point, never happens.
            switch ((States)NextState)
    		{
    		case States.STATE_INTRO:
    			InitializeIntroState();
    			break;
    			
    		case States.STATE_IDLE:
    			InitializeIdleState();
    			break;
    			
    		case States.STATE_SEARCH:
    			InitializeSearchState();
    			break;
    			
    		case States.STATE_FOLLOW:
    			InitializeFollowState();
    			break;

    		case States.STATE_CONFUSED:
    			InitializeConfusedState();
    			break;
    			
    		case States.STATE_BRAWL:
    			InitializeBrawlState();
    			break;
    			
    		case States.STATE_FINAL:
    			InitializeFinalState();
    			break;
    			
    		case States.STATE_END:
    			InitializeEndState();
    			break;
    		}
        }

        base.SaveCurrentState();
	}
}
