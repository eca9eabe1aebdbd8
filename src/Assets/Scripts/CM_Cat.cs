/*
 * Drives a cat level object through a per-step state machine. It sleeps at its start pose until
 * the run phase begins, then watches cat targets on the cell grid and becomes alert when one is
 * within alert range. It jumps and stomps on a target in attack range, is teleported beside a
 * barking dog, and hides during a brawl before ending. FixedUpdate handles phase messages and
 * calls the Update method for the current state; those assign CurrentState, and SaveCurrentState
 * resolves the pending requests in m_vChangeStateRequest into NextState and runs the matching
 * Initialize method. Most movement and turning goes through m_vPointToReach and m_vPointToLook,
 * which UpdateInterpolation springs toward, with m_vNullPoint meaning no goal.
 */
using UnityEngine;
using System.Collections.Generic;

/*! 
\brief 
Classe di controllo del gatto della sezione
*/
public class CM_Cat : CM_LevelObject
{
	/*!
      enum di gestione degli stati del gatto  
   	*/
	public enum States
	{
		STATE_NONE = -1,
		STATE_IDLE = 0,
		STATE_REST,
		STATE_ALERT,
		STATE_ATTACK,
		STATE_BARKINGDOG,
		STATE_BRAWL,
		STATE_END,

		STATE_COUNT
	}



	#region Public instance fields
	/// <summary>
	/// Seconds between a target first entering attack range and the jump; UpdateAlertState sets
	/// m_fAlertEndTime from it only when m_bAttacking turns true, not on every frame.
	/// </summary>
	public float m_AlertTimeLength = 1.0f; //Attenzione: NON cambiare man mano
	/// <summary>
	/// Spring time that UpdateInterpolation passes to SpringInterpolationVector while moving toward
	/// m_vPointToReach, so it sets how fast the jump travels.
	/// </summary>
	public float m_AttackTime = 0.05f;
	/// <summary>
	/// Spring time for turning toward m_vPointToLook in UpdateInterpolation.
	/// </summary>
	public float m_BodyRotationTime = 1.0f; //Attenzione: NON cambiare man mano
	/// <summary>
	/// Subtracted from the stomp window in InitializeAttackState; a positive value makes the attack
	/// end sooner after the stomp starts.
	/// </summary>
	public float m_TestJump_DiffTimeLength = 0;
	/// <summary>
	/// Cell ranges given to CM_Utils.IsIntoCellRange. Attack range is tested first, so a target in
	/// attack range is never also put in the alert list.
	/// </summary>
	public int m_AlertCellRange = 3;
	public int m_AttackCellRange = 1;
	#endregion


	#region Private instance fields
	/// <summary>
	/// Sentinel for "no goal": UpdateInterpolation compares both goal points against it and then
	/// only tracks the current transform.
	/// </summary>
	private readonly Vector3 m_vNullPoint = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
	private float m_fAlertEndTime;
	private float m_fJumpEndTime;
	private float m_fAttackEndTime;
	private Vector3 m_vPointToReach = Vector3.zero;
	private Vector3 m_vCurrentPointToReach = Vector3.zero;
	/// <summary>
	/// Besides a remembered target position, two values act as markers. Vector3.zero means the jump
	/// lands on the target's live position and ends in a brawl. Vector3.one marks an attack whose
	/// target became inactive, so the stomp ends in REST.
	/// </summary>
	private Vector3 m_vLastTargetPosition = Vector3.zero;
	private Vector3 m_vPointToLook = Vector3.zero;
	private Vector3 m_vCurrentPointToLook = Vector3.zero;
	/// <summary>
	/// True from idle entry until the first rest update, so the first rest after idle keeps the
	/// idle motion instead of playing the awake one.
	/// </summary>
	private bool m_bSleeping = false;
	/// <summary>
	/// Set while the chosen target is in attack range, so the alert timer is not restarted on every
	/// frame.
	/// </summary>
	private bool m_bAttacking = false;
	/// <summary>
	/// Seconds that the confused feedback is kept alive after a target is lost.
	/// </summary>
	private float m_fLostTargetLifeLength = 1.0f;

	private List<CM_LevelObject> m_vTargetList;
	private CM_LevelObject m_rChosenTarget;
	/// <summary>
	/// Dog that caused the current repositioning; instance IDs are compared against it so the cat
	/// only moves again when a different dog barks.
	/// </summary>
	private CM_LevelObject m_rBadDogObject;
	private Vector3 m_vStartPosition;
	private Quaternion m_vStartRotation;
	private GameObject m_rCatObject;
	private float m_fEndBrawlTime;
	private CM_WeightedTarget m_rWeightedTarget;
	private ParticleSystem m_rJumpEmitter;
	private ParticleSystem m_rStompEmitter;
	private CM_FeedbackObject m_rLostTargetFeedback;
	/// <summary>
	/// Time.time deadline until which Update keeps m_rLostTargetFeedback alive.
	/// </summary>
	private float m_fLostTargetEndTimestamp;
	#endregion

	// Public accessors
	#region Public instance accessors
	public CM_LevelObject TargetEnemy
	{
		get { return m_rChosenTarget; }
	}
	#endregion

	// UNITY BEHAVIOUR
	#region UnityBehaviour
	public override void Awake()
	{
		//Costanti
		m_eObjectType = CM_LevelObject.Type.TYPE_CAT;

		base.Awake();

		//Property
		AddProperty(Property.PROP_DOG_TARGET);
		AddProperty(Property.PROP_SMELLRESIZER);

		//Caricamenti
		m_vStartPosition = transform.position;
		m_vStartRotation = transform.rotation;
		m_rCatObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_CAT_OBJ]);
		m_rJumpEmitter = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_CAT_JUMP_EMITTER]).GetComponent<ParticleSystem>();
		m_rStompEmitter = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_CAT_STOMP_EMITTER]).GetComponent<ParticleSystem>();
		m_rWeightedTarget = new CM_WeightedTarget(m_rGameLevel.CameraManager, this, m_rGameLevel.FeedbackGenerator);
		// Every cat state except IDLE gets its own three weights. Each Initialize method switches
		// m_rWeightedTarget to the same state id.
		m_rWeightedTarget.AddState((int)States.STATE_REST, 0f, 0f, 0f);
		m_rWeightedTarget.AddState((int)States.STATE_ALERT, 0.3f, 0f, 0f);
		m_rWeightedTarget.AddState((int)States.STATE_ATTACK, 0.0f, 2f, 1f);
		m_rWeightedTarget.AddState((int)States.STATE_BARKINGDOG, 0.5f, 2f, 1f);
		m_rWeightedTarget.AddState((int)States.STATE_BRAWL, 0.0f, 1f, 1f);
		m_rWeightedTarget.AddState((int)States.STATE_END, 0.0f, 0f, 0f);
	}

	public override void Start()
	{
		base.Start();
		// The list is fetched once. FindBestTarget walks it on every frame and skips entries whose
		// LevelObjectActive is false.
		m_vTargetList = m_rGameLevel.GetLevelObjectsWithProperty(Property.PROP_CAT_TARGET);
		CurrentState = (int)States.STATE_IDLE;
		// The weighted target starts in REST even though the cat itself starts in IDLE.
		m_rWeightedTarget.CurrentState = (int)States.STATE_REST;
	}
	#endregion

	// Private methods
	#region Private instance methods
	private void InitializeIdleState()
	{
		// Undoes brawl and end: it shows the model hidden by InitializeBrawlState and re-enables
		// the collider disabled by InitializeEndState, then restores the pose saved in Awake.
		if (m_rCatObject != null && m_rCatObject.activeSelf == false)
		{
			m_rCatObject.SetActive(true);
		}
		if (collider.enabled == false)
		{
			collider.enabled = true;
		}
		transform.position = m_vStartPosition;
		transform.rotation = m_vStartRotation;
		// Clearing both goals keeps UpdateInterpolation from pulling the cat away from the
		// restored start pose.
		m_vPointToReach = m_vPointToLook = m_vNullPoint;
		m_eLastMotionSet = CM_Utils.MotionSetId.MSID_CAT_IDLE;
		m_rCatObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[m_eLastMotionSet], CM_Utils.m_fAnimationBlendingTime);
		// Cleared so particles from the previous run do not remain on screen.
		m_rJumpEmitter.Clear();
		m_rStompEmitter.Clear();
		m_bSleeping = true;
	}

	private void UpdateIdleState()
	{
		// While idle, FixedUpdate skips the phase-message checks, so only the run-phase start
		// message leaves this state.
		CM_BaseMessage rMessage = m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE);
		if (rMessage != null)
		{
			CurrentState = (int)States.STATE_REST;
		}
	}

	private void InitializeRestState()
	{
		m_vPointToReach = m_vPointToLook = m_vNullPoint;
		// After an idle entry m_bSleeping is still true, so the idle motion keeps playing.
		// UpdateRestState clears the flag, so later rest entries play the awake motion.
		if (m_bSleeping == false)
		{
			m_eLastMotionSet = CM_Utils.MotionSetId.MSID_CAT_IDLE_AWAKE;
			m_rCatObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[m_eLastMotionSet], CM_Utils.m_fAnimationBlendingTime);
		}
		m_rWeightedTarget.CurrentState = (int)States.STATE_REST;
	}

	private void UpdateRestState()
	{
		CM_LevelObject rTarget = FindBestTarget(null);
		if (rTarget != null)
		{
			CurrentState = (int)States.STATE_ALERT;
		}
		// Checked after the target, so with both in one frame BARKINGDOG is requested last, and
		// SaveCurrentState would prefer it in any case.
		bool bBarking = IsDogBarkingAtMe();
		if (bBarking == true)
		{
			CurrentState = (int)States.STATE_BARKINGDOG;
		}
		m_bSleeping = false;
	}

	private void InitializeAlertState()
	{
		m_vPointToLook = m_vPointToReach = m_vNullPoint;
		// The reaction plays only if a target is still found on entry. m_rChosenTarget is cleared
		// so the first UpdateAlertState treats the found target as new, without the target-changed
		// replay.
		CM_LevelObject rTarget = FindBestTarget(null);
		if (rTarget != null)
		{
			m_rCatObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_CAT_SCARED], CM_Utils.m_fAnimationBlendingTime_Zero);
			m_rCatObject.animation.CrossFadeQueued(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_CAT_IDLE_ALERT], CM_Utils.m_fAnimationBlendingTime);
			m_eLastMotionSet = CM_Utils.MotionSetId.MSID_CAT_IDLE_ALERT;
			m_rWeightedTarget.CurrentState = (int)States.STATE_ALERT;
			m_bAttacking = false;
			m_rChosenTarget = null;
		}
	}

	private void UpdateAlertState()
	{
		// Passing the chosen target lets FindBestTarget keep it while it stays in range.
		CM_LevelObject rTarget = FindBestTarget(m_rChosenTarget);
		if (rTarget != null)
		{
			bool bTargetIntoAttackRange = TargetIntoAttackRange(rTarget);
			if (bTargetIntoAttackRange == true)
			{
				if (m_bAttacking == false)
				{
					// Example: with m_AlertTimeLength 1.0 and fixedTime 10.0, the jump starts at
					// 11.0 or later. If the same target then leaves attack range but stays chosen,
					// m_bAttacking stays true and the jump aims at m_vLastTargetPosition.
					m_fAlertEndTime = Time.fixedTime + m_AlertTimeLength;
				}
				m_bAttacking = true;
				m_vLastTargetPosition = rTarget.transform.position;
				m_vPointToLook = m_vLastTargetPosition;
				// The look point is flattened to the cat's own z, so turning stays in its plane.
				m_vPointToLook.z = transform.position.z;
				// Checked so the attack clip is not restarted on every frame.
				if (m_rCatObject.animation.IsPlaying(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_CAT_ATTACK]) == false)
				{
					m_rCatObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_CAT_ATTACK], CM_Utils.m_fAnimationBlendingTime);
					m_eLastMotionSet = CM_Utils.MotionSetId.MSID_CAT_ATTACK;
				}
			}
			else if (m_rChosenTarget != null && m_rChosenTarget.GetInstanceID() != rTarget.GetInstanceID())
			{
				// A different target outside attack range cancels the pending attack and replays
				// the scared reaction.
				m_bAttacking = false;
				m_rCatObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_CAT_SCARED], CM_Utils.m_fAnimationBlendingTime_Zero);
				m_rCatObject.animation.CrossFadeQueued(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_CAT_IDLE_ALERT], CM_Utils.m_fAnimationBlendingTime);
				m_eLastMotionSet = CM_Utils.MotionSetId.MSID_CAT_IDLE_ALERT;
			}
			m_rChosenTarget = rTarget;
			// Sent to the chosen target on every alert frame, not only once.
			MessageHandler.SendMessage(m_rChosenTarget.MessageHandler, new CM_LevelMessage(MessageID.MSGID_CAT_IS_ATTACKING, MessageHandler, this));
			if (m_bAttacking == true && GetFixedTime() >= m_fAlertEndTime)
			{
					// If the target is still in range at jump time, the zero marker makes the jump
					// land on its live position and lead to a brawl. Otherwise the jump goes to
					// the remembered position and the stomp ends in REST.
					if (TargetIntoAttackRange(m_rChosenTarget) == true)
					{
						m_vLastTargetPosition = Vector3.zero;
					}
				m_rJumpEmitter.Play();
				CurrentState = (int)States.STATE_ATTACK;
			}
		}
		else
		{
			// Target lost: the confused feedback is attached to the neck joint, and Update keeps
			// it alive for m_fLostTargetLifeLength seconds.
			GameObject rNeckJoint = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_CAT_NECK_JOINT]);
			m_rLostTargetFeedback = m_rGameLevel.FeedbackGenerator.RunFeedback(CM_FeedbackGenerator.FeedbackName.FEED_CAT_CONFUSED, rNeckJoint);
			m_fLostTargetEndTimestamp = Time.time + m_fLostTargetLifeLength;
			CurrentState = (int)States.STATE_REST;
		}
		// Checked last so that barking overrides any state requested above.
		bool bBarking = IsDogBarkingAtMe();
		if (bBarking == true)
		{
			CurrentState = (int)States.STATE_BARKINGDOG;
		}
	}

	private void InitializeAttackState()
	{
		if (m_rChosenTarget != null)
		{			
			// GetAttackCellWorldPosition snaps the goal to a cell center; z is kept at the cat's
			// own depth.
			m_vPointToReach = GetAttackCellWorldPosition(m_rChosenTarget);
			m_vPointToReach.z = transform.position.z;
			Vector3 vPointToReachDir = (m_vPointToReach - transform.position).normalized;
			// The look point is two units past the landing spot along the jump direction. The cat
			// faces along the jump, and the look vector does not collapse to zero once it lands.
			m_vPointToLook = m_vPointToReach + vPointToReachDir*2;
			m_eLastMotionSet = CM_Utils.MotionSetId.MSID_CAT_JUMP;
			m_rCatObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[m_eLastMotionSet], CM_Utils.m_fAnimationBlendingTime);
			float fJumpLength = m_rCatObject.animation[CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_CAT_JUMP]].length;
			float fStompLength = m_rCatObject.animation[CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_CAT_STOMP]].length;
			// Example: a 1.0 s jump clip and a 0.8 s stomp clip with a diff of 0 give jump end at
			// t+0.6 and attack end at t+1.0.
			m_fJumpEndTime = Time.fixedTime + (fJumpLength - 0.4f);
			m_fAttackEndTime = m_fJumpEndTime + (fStompLength - 0.4f - m_TestJump_DiffTimeLength);
			m_rWeightedTarget.CurrentState = (int)States.STATE_ATTACK;
		}
		else if (Debug.isDebugBuild)
		{
			// In a debug build a missing target logs a warning and pauses the editor; otherwise
			// nothing is set up.
			Debug.LogWarning("CM_Cat.InitializeAttackState: non c'è nessun target!");
			Debug.Break();
		}
	}
	
	private void UpdateAttackState()
	{
		// Barking preempts the attack at any moment, even mid-jump.
		bool bBarking = IsDogBarkingAtMe();
		if (bBarking == true)
		{
			CurrentState = (int)States.STATE_BARKINGDOG;
		}
		else
		{
			if (m_rChosenTarget != null)
			{
				MessageHandler.SendMessage(m_rChosenTarget.MessageHandler, new CM_LevelMessage(MessageID.MSGID_CAT_IS_ATTACKING, MessageHandler, this));
			}
			// With the zero marker, SLOWDOWN goes to the target on every attack frame. FixedUpdate
			// shows that a receiver of this message switches to the slowdown animation ratio for
			// that step.
			if (m_vLastTargetPosition == Vector3.zero)
			{
				MessageHandler.SendMessage(m_rChosenTarget.MessageHandler, new CM_LevelMessage(MessageID.MSGID_SLOWDOWN, MessageHandler, this));
			}
			if (GetFixedTime() >= m_fJumpEndTime)
			{
				m_eLastMotionSet = CM_Utils.MotionSetId.MSID_CAT_STOMP;
				m_rCatObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[m_eLastMotionSet], CM_Utils.m_fAnimationBlendingTime_Zero);
				// Set to MaxValue so the switch to the stomp clip happens only once.
				m_fJumpEndTime = float.MaxValue;
			}
			if (GetFixedTime() >= m_fAttackEndTime)
			{
				m_rStompEmitter.Play();
				// A target that became inactive gets the Vector3.one marker, so no brawl starts.
				if (m_rChosenTarget.LevelObjectActive == false)
				{
					m_vLastTargetPosition = Vector3.one;
				}
				if (m_vLastTargetPosition == Vector3.zero)
				{
					CurrentState = (int)States.STATE_BRAWL;
					// Brawls are announced to the target; against a rat an achievement message is
					// also sent.
					MessageHandler.SendMessage(m_rChosenTarget.MessageHandler, new CM_LevelMessage(MessageID.MSGID_CAT_BRAWL, MessageHandler, this));
					if (m_rChosenTarget.ObjectType == CM_LevelObject.Type.TYPE_RAT)
					{
						//messaggio achievement
						MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_CAT_RAT_BRAWL, MessageHandler));
					}
				}
				else
				{
					CurrentState = (int)States.STATE_REST;
				}
			}
		}
	}

	private void InitializeBarkingDogState()
	{
		m_vPointToLook = m_vPointToReach = m_vNullPoint;
		// Clearing the remembered dog makes the first barking update reposition the cat even if
		// the same dog barked before.
		m_rBadDogObject = null;
		m_rCatObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_CAT_SCARED], CM_Utils.m_fAnimationBlendingTime_Zero);
		m_rCatObject.animation.CrossFadeQueued(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_CAT_FUUU], CM_Utils.m_fAnimationBlendingTime);
		m_eLastMotionSet = CM_Utils.MotionSetId.MSID_CAT_FUUU;
		m_rWeightedTarget.CurrentState = (int)States.STATE_BARKINGDOG;
	}

	private void UpdateBarkingDogState()
	{
		CM_LevelObject rDogObject = null;
		Vector3 vHitPosition = Vector3.zero;
		IsDogBarkingAtMe(out rDogObject, out vHitPosition);
		// With no barking message on this step the state ends, so it lasts only while the message
		// keeps arriving.
		if (rDogObject == null)
		{
			m_rBadDogObject = null;
			CurrentState = (int)States.STATE_REST;
		}
		else if (m_rBadDogObject == null || m_rBadDogObject.GetInstanceID() != rDogObject.GetInstanceID())
		{
			m_rBadDogObject = rDogObject;
			Vector3 vDestPosition = Vector3.zero;
			Vector3 vHitCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(vHitPosition);
			Vector3 vDogCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(m_rBadDogObject.transform.position);
			// Compares cell coordinates: a distance of 1 or less means the same or a side-adjacent
			// cell, while a diagonal neighbour at about 1.41 is not. Example: hit cell (4,2) and
			// dog cell (5,2) give distance 1, so the cat goes two cell widths along the dog's
			// right axis. Hit cell (7,2) puts it on that cell's center.
			if (Vector3.Distance(vHitCell, vDogCell) <= 1)
			{
				Vector3 vDogObjPos = m_rBadDogObject.transform.position;
				Vector3 vDogObjForward = m_rBadDogObject.transform.right;
				Vector2 vec2CellSize = CM_WorldDescriptor.CellSize;
				vDestPosition = vDogObjPos + vDogObjForward * vec2CellSize.x * 2;
				vDestPosition = m_rGameLevel.WorldDescriptor.GetCellCenterWorldPositionFromWorldPosition(vDestPosition);
			}
			else
			{
				vDestPosition = m_rGameLevel.WorldDescriptor.GetCellCenterWorldPosition(vHitCell);
			}
			transform.position = vDestPosition;
			// Faces the dog at once, without interpolation. The goals are cleared so
			// UpdateInterpolation does not drag the cat back.
			transform.rotation = CM_Utils.LookAtRotationQuaternion(transform.right, -transform.forward, m_rBadDogObject.transform.position - transform.position, Vector3.back) * transform.rotation;
			m_vPointToReach = m_vPointToLook = m_vNullPoint;
		}
	}

	private void InitializeBrawlState()
	{
		m_vPointToReach = m_vPointToLook = m_vNullPoint;
		// The model is hidden for the shared brawl duration from CM_Utils.
		m_fEndBrawlTime = Time.fixedTime + CM_Utils.m_fRatVSCatBrawlTime;
		m_rCatObject.SetActive(false);
		m_rWeightedTarget.CurrentState = (int)States.STATE_BRAWL;
	}

	private void UpdateBrawlState()
	{
		if (GetFixedTime() >= m_fEndBrawlTime)
		{
			CurrentState = (int)States.STATE_END;
		}
	}

	private void InitializeEndState()
	{
		m_vPointToReach = m_vPointToLook = m_vNullPoint;
		// Animation and collider stay off until InitializeIdleState. UpdateEndState does nothing,
		// so only the edit-phase message in FixedUpdate leads out, to IDLE.
		m_rCatObject.animation.Stop();
		collider.enabled = false;
		m_rWeightedTarget.CurrentState = (int)States.STATE_END;
	}

	private void UpdateEndState()
	{
	}

	/// <summary>
	/// Picks a target in four tiers. First the previous target if it is a rat in attack range. Then
	/// a target in attack range, then the previous target if it is in alert range (of any type),
	/// then a target in alert range. Null means nothing active is within alert range.
	/// </summary>
	private CM_LevelObject FindBestTarget(CM_LevelObject rAttackRangeTarget)
	{
		CM_LevelObject rBestTarget = null;

		Vector3 vMyCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(transform.position);
		bool bAttackRangeTargetIntoAttackRange = false;
		bool bAttackRangeTargetIntoAlertRange = false;
		List<CM_LevelObject> vIntoAttackRangeTargetList = new List<CM_LevelObject>(0);
		List<CM_LevelObject> vIntoAlertRangeTargetList = new List<CM_LevelObject>(0);

		// Splits active targets by cell range; a target outside alert range is dropped.
		foreach (CM_LevelObject rTarget in m_vTargetList)
		{
			if (rTarget.LevelObjectActive == true)
			{
				Vector3 vTargetCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(rTarget.transform.position);

				if (CM_Utils.IsIntoCellRange(vMyCell, vTargetCell, m_AttackCellRange) == true)
				{
					vIntoAttackRangeTargetList.Add(rTarget);
					if (rAttackRangeTarget != null && rAttackRangeTarget.GetInstanceID() == rTarget.GetInstanceID())
					{
						bAttackRangeTargetIntoAttackRange = true;
					}
				}
				else if (CM_Utils.IsIntoCellRange(vMyCell, vTargetCell, m_AlertCellRange) == true)
				{
					vIntoAlertRangeTargetList.Add(rTarget);
					if (rAttackRangeTarget != null && rAttackRangeTarget.GetInstanceID() == rTarget.GetInstanceID())
					{
						bAttackRangeTargetIntoAlertRange = true;
					}
				}
			}
		}

		if (rBestTarget == null && bAttackRangeTargetIntoAttackRange == true && rAttackRangeTarget.ObjectType == CM_LevelObject.Type.TYPE_RAT)
		{
			rBestTarget = rAttackRangeTarget;
		}

		//Cerco se c'è un topo nel range di attacco
		if (rBestTarget == null)
		{
			// Stops at the first rat; with no rat the loop leaves the last entry. Example: [A, rat
			// B, C] gives B, and [A, C] gives C.
			foreach (CM_LevelObject rTarget in vIntoAttackRangeTargetList)
			{
				rBestTarget = rTarget;
				if (rTarget.ObjectType == CM_LevelObject.Type.TYPE_RAT)
				{
					break;
				}
			}
		}

		//Cerco in caso il target precedente nel range di allerta
		if (rBestTarget == null && bAttackRangeTargetIntoAlertRange == true)
		{
			// The previous target in alert range beats any new candidate in alert range, even a
			// rat.
			rBestTarget = rAttackRangeTarget;
		}
		//Cerco se c'è un topo nel range di allerta
		if (rBestTarget == null)
		{
			foreach (CM_LevelObject rTarget in vIntoAlertRangeTargetList)
			{
				rBestTarget = rTarget;
				if (rTarget.ObjectType == CM_LevelObject.Type.TYPE_RAT)
				{
					break;
				}
			}
		}

		return rBestTarget;
	}

	private bool TargetIntoAttackRange(CM_LevelObject rTarget)
	{
		return TargetIntoRange(rTarget, m_AttackCellRange);
	}

	private bool TargetIntoAlertRange(CM_LevelObject rTarget)
	{
		return TargetIntoRange(rTarget, m_AlertCellRange);
	}

	/// <summary>
	/// A null target is never in range. Unlike FindBestTarget, this does not check
	/// LevelObjectActive.
	/// </summary>
	private bool TargetIntoRange(CM_LevelObject rTarget, int iRange)
	{
		bool bTargetIntoRange = false;
		if (rTarget != null)
		{
			Vector3 vMyCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(transform.position);
			Vector3 vTargetCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(rTarget.transform.position);
			if (CM_Utils.IsIntoCellRange(vMyCell, vTargetCell, iRange) == true)
			{
				bTargetIntoRange = true;
			}
		}
		return bTargetIntoRange;
	}

	private bool IsDogBarkingAtMe(out CM_LevelObject rDog, out Vector3 vHitPosition)
	{
		bool bBarking = false;
		rDog = null;
		vHitPosition = Vector3.zero;
		CM_BaseMessage rMessage = MessageHandler.ReceivedMessageWithID(MessageID.MSGID_DOG_IS_BARKING);
		CM_LevelBarkingMessage rBarkingMessage = rMessage as CM_LevelBarkingMessage;
		// Only a CM_LevelBarkingMessage counts. With any other message type, or none, the outputs
		// stay null and zero and the result is false.
		if (rMessage != null && rBarkingMessage != null)
		{
			rDog = rBarkingMessage.m_rLevelObject;
			vHitPosition = rBarkingMessage.m_hitInfo.point;
			bBarking = true;
		}
		return bBarking;
	}

	private bool IsDogBarkingAtMe()
	{
		CM_LevelObject rDog = null;
		Vector3 vHitPosition = Vector3.zero;
		return IsDogBarkingAtMe(out rDog, out vHitPosition);
	}

	/// <summary>
	/// The zero marker selects the target's live position; any other value uses the remembered one.
	/// Both are snapped to a cell center.
	/// </summary>
	private Vector3 GetAttackCellWorldPosition(CM_LevelObject rTarget)
	{
		Vector3 vPosition = Vector3.zero;
		if (m_vLastTargetPosition == Vector3.zero)
		{
			vPosition = m_rGameLevel.WorldDescriptor.GetCellCenterWorldPositionFromWorldPosition(rTarget.transform.position);
		}
		else
		{
			vPosition = m_rGameLevel.WorldDescriptor.GetCellCenterWorldPositionFromWorldPosition(m_vLastTargetPosition);
		}
		return vPosition;
	}
	#endregion



	// Public instance methods
	#region Public instance methods
	public override void FixedUpdate()
	{
		// Outside idle, edit phase requests IDLE and final phase requests END. If both arrive on
		// one step, SaveCurrentState prefers END.
		if (CurrentState != (int)States.STATE_IDLE)
		{
			CM_BaseMessage rMessage;
			rMessage = MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE);
			if (rMessage != null)
			{
				CurrentState = (int)States.STATE_IDLE;
			}
			rMessage = MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_FINAL_PHASE);
			if (rMessage != null)
			{
				CurrentState = (int)States.STATE_END;
			}
			// The slowdown ratio holds only on steps when the message is received; otherwise it
			// returns to 1.
			rMessage = MessageHandler.ReceivedMessageWithID(MessageID.MSGID_SLOWDOWN);
			if (rMessage != null)
			{
				m_fAnimationSpeedRatio = CM_Utils.m_fAnimationSlowdownSpeedRatio;
			}
			else
			{
				m_fAnimationSpeedRatio = 1.0f;
			}
		}
		switch ((States)CurrentState)
		{
			case States.STATE_IDLE:
				{
					UpdateIdleState();
					break;
				}
			case States.STATE_REST:
				{
					UpdateRestState();
					break;
				}
			case States.STATE_ALERT:
				{
					UpdateAlertState();
					break;
				}
			case States.STATE_ATTACK:
				{
					UpdateAttackState();
					break;
				}
			case States.STATE_BARKINGDOG:
				{
					UpdateBarkingDogState();
					break;
				}
			case States.STATE_BRAWL:
				{
					UpdateBrawlState();
					break;
				}
			case States.STATE_END:
				{
					UpdateEndState();
					break;
				}
			default:
				{
					break;
				}
		}

		UpdateInterpolation();

		base.FixedUpdate();
	}

	public override void Update()
	{
		if (Debug.isDebugBuild && Input.GetKey (KeyCode.F5))
		{
			// Half extents in world units: a range of 3 gives 2*3+1 = 7 on each side.
			Vector3 vAlertRectHalfSize = new Vector3(2 * m_AlertCellRange + 1, 2 * m_AlertCellRange + 1, 0.01f);
			Vector3 vAttackRectHalfSize = new Vector3(2 * m_AttackCellRange + 1, 2 * m_AttackCellRange + 1, 0.01f);
			CM_Utils.DrawRect(transform.position - vAttackRectHalfSize, transform.position + vAttackRectHalfSize, Color.red);
			CM_Utils.DrawRect(transform.position - vAlertRectHalfSize, transform.position + vAlertRectHalfSize, Color.blue);
			if (m_vLastTargetPosition != Vector3.zero)
			{
				CM_Utils.DrawCross(m_vLastTargetPosition, 0.5f, Color.black);
			}
		}
		string sMotionSetName = string.Empty;
		// When the ratio changes, it is written to the current motion's clip and that clip is
		// cross-faded again so the new speed applies.
		if (CM_Utils.m_sdictMotionSetNames.TryGetValue(m_eLastMotionSet, out sMotionSetName) && m_rCatObject.animation[sMotionSetName].speed != m_fAnimationSpeedRatio)
		{
			m_rCatObject.animation[sMotionSetName].speed = m_fAnimationSpeedRatio;
			m_rCatObject.animation.CrossFade(sMotionSetName, CM_Utils.m_fAnimationBlendingTime);
		}

		//Controlla la vita del feedback di bersaglio perso
		if (m_rLostTargetFeedback != null)
		{
			// The feedback reference is dropped after the deadline, so KeepAlive is no longer
			// called.
			if (Time.time < m_fLostTargetEndTimestamp)
			{
				m_rLostTargetFeedback.KeepAlive();
			}
			else
			{
				m_rLostTargetFeedback = null;
				m_fLostTargetEndTimestamp = 0;
			}
		}

		base.Update();
	}

	public void UpdateInterpolation()
	{
		if (m_vPointToReach != m_vNullPoint)
		{
			m_vCurrentPointToReach = CM_Utils.SpringInterpolationVector(m_vCurrentPointToReach, m_vPointToReach, m_AttackTime, m_fAnimationSpeedRatio);
			transform.position = m_vCurrentPointToReach;
		}
		else
		{
			// With no goal, the current point follows the transform, so the next jump springs from
			// where the cat really is.
			m_vCurrentPointToReach = transform.position;
		}
		if (m_vPointToLook != m_vNullPoint)
		{
			m_vCurrentPointToLook = CM_Utils.SpringInterpolationVector(m_vCurrentPointToLook, m_vPointToLook, m_BodyRotationTime, m_fAnimationSpeedRatio);
			transform.rotation = CM_Utils.LookAtRotationQuaternion(transform.right, -transform.forward, m_vCurrentPointToLook - transform.position, Vector3.back) * transform.rotation;
		}
		else
		{
			// With no look goal, the look point resets to two units along the cat's right axis, so
			// the next turn starts from its current heading.
			m_vCurrentPointToLook = transform.position + transform.right * 2;
		}
	}

	/*!
   \brief 
   Salva lo stato attuale di
   CM_Cat
   \return void
   */
	public override void SaveCurrentState()
	{
		if (m_vChangeStateRequest.Count > 0)
		{
			// The requests are copied and the list is cleared before any Initialize method runs.
			List<int> vChangeStateRequest = new List<int>(m_vChangeStateRequest);
			m_vChangeStateRequest.Clear();
			bool bIdleStateRequested = false;
			bool bBarkingDogStateRequested = false;
			bool bEndStateRequested = false;
			foreach (int iStateRequested in vChangeStateRequest)
			{
				if (iStateRequested == (int)States.STATE_IDLE)
				{
					bIdleStateRequested = true;
				}
				else if (iStateRequested == (int)States.STATE_BARKINGDOG)
				{
					bBarkingDogStateRequested = true;
				}
				else if (iStateRequested == (int)States.STATE_END)
				{
					bEndStateRequested = true;
				}
			}
			// Priority: END, then IDLE, then BARKINGDOG, otherwise the last request. Example:
			// [ALERT, BARKINGDOG] gives BARKINGDOG, and [ALERT, REST] gives REST plus a debug
			// warning.
			if (bEndStateRequested == true)
			{
				NextState = (int)States.STATE_END;
			}
			else if (bIdleStateRequested == true)
			{
				NextState = (int)States.STATE_IDLE;
			}
			else if (bBarkingDogStateRequested == true)
			{
				NextState = (int)States.STATE_BARKINGDOG;
			}
			else
			{
				NextState = vChangeStateRequest[vChangeStateRequest.Count - 1];
				if (Debug.isDebugBuild && vChangeStateRequest.Count > 1)
				{
					Debug.LogWarning("ATTENZIONE " + name + " ha subito più di un cambio di stato nello stesso frame.");
				}
			}
			// The Initialize method runs even when NextState equals the current state.
			switch ((States)NextState)
			{
				case States.STATE_IDLE:
					{
						InitializeIdleState();
						break;
					}
				case States.STATE_REST:
					{
						InitializeRestState();
						break;
					}
				case States.STATE_ALERT:
					{
						InitializeAlertState();
						break;
					}
				case States.STATE_ATTACK:
					{
						InitializeAttackState();
						break;
					}
				case States.STATE_BARKINGDOG:
					{
						InitializeBarkingDogState();
						break;
					}
				case States.STATE_BRAWL:
					{
						InitializeBrawlState();
						break;
					}
				case States.STATE_END:
					{
						InitializeEndState();
						break;
					}
				default:
					{
						break;
					}
			}
		}
		base.SaveCurrentState();
	}
	#endregion
}
