/*
 * Runs a dog level object through a small state machine: it idles, becomes alert when the run
 * phase starts, and barks while a target is visible ahead of it. Sight uses two parallel rays cast
 * from the back of the dog's grid cell, offset sideways in opposite directions. The rays are
 * tested against the distinct tags of objects that have PROP_DOG_TARGET. FixedUpdate reads phase
 * messages and runs the current state's update. SaveCurrentState then picks the next state from
 * the queued requests and runs its initializer, which sets the animation and the weighted target's
 * state. Update keeps the playing clip's speed in line with the slowdown ratio.
 */
using UnityEngine;
using System.Collections.Generic;



public class CM_Dog : CM_LevelObject
{
	/// <summary>
	/// Distinct tags gathered in Start. If no target object exists the list is empty, so
	/// IsTargetVisible returns false and the dog never leaves alert.
	/// </summary>
	private List<string> m_vTargetTags;
	
	

	/// <summary>
	/// Written by every IsTargetVisible call and read by SendMessageToTargets, so the barking
	/// raycasts reuse the geometry from the visibility test that ran just before them.
	/// </summary>
	private Vector3 m_vRaysDirection = Vector3.zero;
	private Vector3 m_vLeftRayOrigin = Vector3.zero;
	private Vector3 m_vRightRayOrigin = Vector3.zero;
	
	private GameObject m_rDogObject;
	
	
	private CM_WeightedTarget m_rWeightedTarget;
	
	/// <summary>
	/// Covers both obstacle and agent layers, so the raycasts consider colliders on either layer.
	/// </summary>
	private int m_iLayerMask;
	

	public enum States
	{
		STATE_NONE = -1,
		STATE_IDLE = 0,
		STATE_ALERT,
		STATE_BARK,
		STATE_END,
		STATE_COUNT
	}

	
	public override void Awake()
	{
		// The object type is assigned before base.Awake() runs.
		m_eObjectType = Type.TYPE_DOG;
		
		base.Awake();
		
		AddProperty(Property.PROP_SMELLRESIZER);
		
		m_rDogObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOG_OBJ]);
		
		m_rWeightedTarget = new CM_WeightedTarget(m_rGameLevel.CameraManager, this, m_rGameLevel.FeedbackGenerator);
		// Only the idle and bark states are registered. The alert state sets the weighted target
		// back to idle rather than to a state of its own.
		m_rWeightedTarget.AddState((int)States.STATE_IDLE, 0.0f, 0.0f, 0.0f);
		m_rWeightedTarget.AddState((int)States.STATE_BARK, 0.5f, 2.0f, 1.0f);
		
		m_iLayerMask = CM_Utils.GetLayerMaskFromLayerName(CM_Utils.HitLayer.LAYER_OBSTACLE) | CM_Utils.GetLayerMaskFromLayerName(CM_Utils.HitLayer.LAYER_AGENT);
	}

	public override void Start()
	{
		base.Start();
		
		m_vTargetTags = new List<string>();
		
		List<CM_LevelObject> vTargetsList = m_rGameLevel.GetLevelObjectsWithProperty(Property.PROP_DOG_TARGET);

		// Linear search per object keeps only the first occurrence of each tag. For example,
		// targets tagged A, A and B give the list [A, B].
		foreach (CM_LevelObject rLevelObject in vTargetsList)
		{
			bool bTagFound = false;
			
			foreach (string sTag in m_vTargetTags)
			{
				if (sTag == rLevelObject.tag)
				{
					bTagFound = true;
					break;
				}
			}
			
			if (!bTagFound)
				m_vTargetTags.Add(rLevelObject.tag);
		}
	
		
		// The dog and its weighted target both begin in idle.
		CurrentState = (int)States.STATE_IDLE;
		m_rWeightedTarget.CurrentState = (int)States.STATE_IDLE;
	}
	
	
	private void InitializeIdleState()
	{
		m_eLastMotionSet = CM_Utils.MotionSetId.MSID_DOG_IDLE;
		m_rDogObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[m_eLastMotionSet], CM_Utils.m_fAnimationBlendingTime);
	}
	
	private void UpdateIdleState()
	{
		// Idle ends only when the run-phase start message is received in this step.
		CM_BaseMessage rMessage = MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE);
		
		if (rMessage != null)
		{
			CurrentState = (int)States.STATE_ALERT;
		}
	}
	
	private void InitializeAlertState()
	{
		m_eLastMotionSet = CM_Utils.MotionSetId.MSID_DOG_IDLE;
		m_rDogObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[m_eLastMotionSet], CM_Utils.m_fAnimationBlendingTime);
		
		// Coming back from bark, this clears the weighted target's bark state.
		m_rWeightedTarget.CurrentState = (int)States.STATE_IDLE;
	}
	
	private void UpdateAlertState()
	{
		if (IsTargetVisible())
		{
			CurrentState = (int)States.STATE_BARK;
		}
	}
	
	private void InitializeBarkState()
	{
		m_eLastMotionSet = CM_Utils.MotionSetId.MSID_DOG_BARK;
		// Plays the alert clip at once with zero blend, then queues the bark clip.
		// m_eLastMotionSet names the bark clip, so Update adjusts the bark clip's speed.
		m_rDogObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_DOG_ALERT], CM_Utils.m_fAnimationBlendingTime_Zero);
		m_rDogObject.animation.CrossFadeQueued(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_DOG_BARK], CM_Utils.m_fAnimationBlendingTime);
		
		m_rWeightedTarget.CurrentState = (int)States.STATE_BARK;
	}
	
	private void UpdateBarkState()
	{
		// Visibility is checked again on every physics step. Losing sight drops back to alert,
		// where a new sighting requests bark again.
		if (IsTargetVisible())
		{
			SendMessageToTargets();
		}
		else
		{
			CurrentState = (int)States.STATE_ALERT;
		}
	}
	
	private void InitializeEndState()
	{
		// The end state stops all animation. UpdateEndState does nothing, so the dog stays silent
		// until an edit-phase message returns it to idle.
		m_rDogObject.animation.Stop();

	}
	
	private void UpdateEndState()
	{		
	}

	private void SendMessageToTargets()
	{
		// The same object can be hit by both rays or under several tags, so hits are deduplicated
		// by collider instance ID before any messages go out.
		List<RaycastHit> vCheckedTargets = new List<RaycastHit>();
		List<RaycastHit> vHitList = new List<RaycastHit>();
		
		foreach (string sTag in m_vTargetTags)
		{
			vHitList.AddRange(CM_Utils.CheckAllHitsFromRay(m_vLeftRayOrigin, m_vRaysDirection, m_rGameLevel.WorldDescriptor.GridDiagonal, sTag, m_iLayerMask));
			vHitList.AddRange(CM_Utils.CheckAllHitsFromRay(m_vRightRayOrigin, m_vRaysDirection, m_rGameLevel.WorldDescriptor.GridDiagonal, sTag, m_iLayerMask));
		}
		
		foreach (RaycastHit rHitInfo in vHitList)
		{
			bool bFoundInChecked = false;
			
			foreach (RaycastHit rCheckedInfo in vCheckedTargets)
			{
				if (rCheckedInfo.collider.gameObject.GetInstanceID() == rHitInfo.collider.gameObject.GetInstanceID())
				{
					bFoundInChecked = true;
				}
			}
			
			if (!bFoundInChecked)
				vCheckedTargets.Add(rHitInfo);
		}
		
		foreach (RaycastHit rFinalHitInfo in vCheckedTargets)
		{
			// Each distinct hit object gets one barking message that carries its own hit info.
			MessageHandler.SendMessage(rFinalHitInfo.collider.gameObject.GetComponent<CM_LevelObject>().MessageHandler, new CM_LevelBarkingMessage(MessageHandler, this, rFinalHitInfo));
		}
		
		
		if (vCheckedTargets.Count > 0)
		{
			// The achievement message is broadcast with a null receiver on every call where at
			// least one target was hit.
			MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_BARKING_DOG, MessageHandler));
		}
	}
	
	private void CalculateRays(out Vector3 vLeftOrigin, out Vector3 vRightOrigin, out Vector3 vDirection)
	{
		Vector3 vCurrentCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(transform.position);
		Vector3 vCurrentCellPos = m_rGameLevel.WorldDescriptor.GetCellCenterWorldPosition(vCurrentCell);
		// The cell half-size is shrunk to 80% so the rays start inside the cell. For example, a
		// 1×1 cell gives a half-size of 0.4×0.4.
		Vector2 vHalfSize = CM_WorldDescriptor.CellSize * 0.5f * 0.8f;

		vDirection = CM_Utils.Get8DirVectorFromRotation(transform.rotation.eulerAngles.z);
		
		// Projects the half-size onto the facing direction to measure the distance from the centre
		// to the border. For direction (1,0) with a 0.4 half-size, this is 0.4.
		float fHalfSizeToBorder = Mathf.Abs(vDirection.x * vHalfSize.x + vDirection.y * vHalfSize.y);
		
		// Both origins start on the border behind the centre. They are then pushed apart along the
		// two perpendiculars.
		vRightOrigin = vCurrentCellPos - vDirection * fHalfSizeToBorder;
		vLeftOrigin = vCurrentCellPos - vDirection * fHalfSizeToBorder;
		
		Vector3 vDirectionRightRot = CM_Utils.RotMat_HalfPi_Clockwise.MultiplyVector(vDirection);
		Vector3 vDirectionLeftRot = CM_Utils.RotMat_HalfPi_CounterClockwise.MultiplyVector(vDirection);
		
		// The same projection along each rotated direction sets the sideways offset. If the
		// rotation of (1,0) is (0,±1) with a 0.4 half-size, the origins end up 0.8 apart.
		vRightOrigin += vDirectionRightRot * Mathf.Abs(
				vDirectionRightRot.x * vHalfSize.x + vDirectionRightRot.y * vHalfSize.y
		);
		vLeftOrigin += vDirectionLeftRot * Mathf.Abs(
				vDirectionLeftRot.x * vHalfSize.x + vDirectionLeftRot.y * vHalfSize.y
		);
		
		// Both rays are cast at the same fixed z depth.
		vRightOrigin.z = -0.25f;
		vLeftOrigin.z = -0.25f;
	}
	
	private bool IsTargetVisible()
	{
		CalculateRays(out m_vLeftRayOrigin, out m_vRightRayOrigin, out m_vRaysDirection);
		
		bool bFound = false;
		
		foreach (string sTag in m_vTargetTags)
		{
			// Each segment is GridDiagonal long, so it can span the whole grid. The first tag that
			// either ray finds ends the search.
			if (CM_Utils.CheckFirstHitFromPoints(m_vLeftRayOrigin, m_vLeftRayOrigin + m_vRaysDirection * m_rGameLevel.WorldDescriptor.GridDiagonal, sTag, m_iLayerMask) ||
			    CM_Utils.CheckFirstHitFromPoints(m_vRightRayOrigin, m_vRightRayOrigin + m_vRaysDirection * m_rGameLevel.WorldDescriptor.GridDiagonal, sTag, m_iLayerMask))
			{
				bFound = true;
				break;
			}
		}
		
		return bFound;
	}
	
	public override void FixedUpdate()
	{
		
		// While idle, phase and slowdown messages are not read, and m_fAnimationSpeedRatio keeps
		// its last value.
		if (CurrentState != (int)States.STATE_IDLE)
		{
			CM_BaseMessage rMessage = MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE);
			
			if (rMessage != null)
			{
				CurrentState = (int)States.STATE_IDLE;
			}
			
			// If the edit-phase and final-phase messages arrive in the same step, SaveCurrentState
			// gives priority to any idle request.
			rMessage = MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_FINAL_PHASE);
			
			if (rMessage != null)
			{
				CurrentState = (int)States.STATE_END;
			}
			
			// The slowdown ratio applies only in steps where the message arrives. In any other
			// step the ratio resets to 1.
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
			UpdateIdleState();
			break;
		case States.STATE_ALERT:
			UpdateAlertState();
			break;
		case States.STATE_BARK:
			UpdateBarkState();
			break;
		case States.STATE_END:
			UpdateEndState();
			break;
		default:
			break;	
		}
		
		base.FixedUpdate();
	}
	
	public override void Update ()
	{
		string sLastMotionSetName = string.Empty;
		
		// TryGetValue skips the update when the last motion set has no clip name. The clip is
		// faded in again only when its speed actually changes.
		if (CM_Utils.m_sdictMotionSetNames.TryGetValue(m_eLastMotionSet, out sLastMotionSetName)
		    && m_rDogObject.animation[sLastMotionSetName].speed != m_fAnimationSpeedRatio)
		{
			m_rDogObject.animation[sLastMotionSetName].speed = m_fAnimationSpeedRatio;
			m_rDogObject.animation.CrossFade(sLastMotionSetName, CM_Utils.m_fAnimationBlendingTime);
		}
		
		base.Update();
	}
	
	public override void SaveCurrentState()
	{
		// A copy is taken and the shared request list is cleared before the requests are examined.
		if (m_vChangeStateRequest.Count > 0)
		{
			List<int> vChangeStateRequest = new List<int>(m_vChangeStateRequest);
			m_vChangeStateRequest.Clear();
			
			bool bIdleFound = false;
			
			foreach (int iState in vChangeStateRequest)
			{
				// An idle request wins over any other request made in the same frame.
				if (iState == (int)States.STATE_IDLE)
				{
					bIdleFound = true;
				}
			}
			
			if (bIdleFound)
			{
				NextState = (int)States.STATE_IDLE;
			}
			else
			{
				// Otherwise the last request wins. Debug builds warn when there was more than one
				// request.
				NextState = vChangeStateRequest[vChangeStateRequest.Count - 1];
				
				if (Debug.isDebugBuild && vChangeStateRequest.Count > 1)
				{
					Debug.LogWarning("ATTENZIONE " + this.name + " ha subito più di un cambio di stato nello stesso frame.");
				}
			}
			
			
			
			// Initializers run only when at least one request was queued. States without a case,
			// such as STATE_NONE, fall to the default and do nothing.
			switch ((States)NextState)
			{
			case States.STATE_IDLE:
				InitializeIdleState();
				break;
			case States.STATE_ALERT:
				InitializeAlertState();
				break;
			case States.STATE_BARK:
				InitializeBarkState();
				break;
			case States.STATE_END:
				InitializeEndState();
				break;
			default:
				break;
			}
		}
		
		base.SaveCurrentState();
	}
}
