/*
 * Runs a door as a small state machine driven by button messages on one color channel. FixedUpdate
 * calls the update method for the current state. SaveCurrentState later resolves the queued state
 * requests and runs the matching initializer. The idle state holds the door in its initial pose
 * and blinks the channel LED when a button message arrives. Once the level is in play, the door
 * moves to its initial open or closed state. Each open or close toggles the collider, plays the
 * motion and notifies the path manager. While not idle, Update lights the LED during motions.
 */
using System.Collections.Generic;
using UnityEngine;

public class CM_Door: CM_LevelObject
{
	/// <summary>
	/// STATE_NONE is the unset default of m_eInitState, which Start reports as invalid in debug
	/// builds.
	/// </summary>
	public enum States
	{
		STATE_NONE = -1,

		STATE_IDLE = 0,
		STATE_OPEN,
		STATE_CLOSE
	}

	public CM_Door()
	{
	}
	
	public override void Awake()
	{
		// Assigned before base.Awake so the door type is already set while the base initialization
		// runs.
		m_eObjectType = Type.TYPE_DOOR;

		base.Awake();
		
		AddProperty(Property.PROP_SMELLRESIZER);
		
		// body
		m_rDoorObject = CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_OBJ]);
		
		//leds
		CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED1_ON_OBJ]).SetActive(false);
		// All six LEDs and all three neon strips start hidden. The switch below then shows only
		// this channel's neon and keeps that channel's LED pair for later toggling.
		CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED1_OFF_OBJ]).SetActive(false);
		CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED2_ON_OBJ]).SetActive(false);
		CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED2_OFF_OBJ]).SetActive(false);
		CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED3_ON_OBJ]).SetActive(false);
		CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED3_OFF_OBJ]).SetActive(false);
		
		//neon
		CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_NEON_OBJ]+"1").SetActive(false);
		CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_NEON_OBJ]+"2").SetActive(false);
		CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_NEON_OBJ]+"3").SetActive(false);

		// With CHANNEL_NONE no case matches and both LED references stay null. The later LED code
		// only runs when the channel is not CHANNEL_NONE.
		switch (m_eChannel) 
		{
			case CM_Button.Channel.CHANNEL_RED:
			{
					m_rLedOnObject = CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED1_ON_OBJ]);
					m_rLedOffObject = CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED1_OFF_OBJ]);
					CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_NEON_OBJ]+"1").SetActive(true);
				break;
			}
			case CM_Button.Channel.CHANNEL_GREEN:
			{
					m_rLedOnObject = CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED2_ON_OBJ]);
					m_rLedOffObject = CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED2_OFF_OBJ]);
					CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_NEON_OBJ]+"2").SetActive(true);
				break;
			}
			case CM_Button.Channel.CHANNEL_BLUE:
			{
					m_rLedOnObject = CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED3_ON_OBJ]);
					m_rLedOffObject = CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED3_OFF_OBJ]);
					CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_NEON_OBJ]+"3").SetActive(true);
				break;
			}			
		}
		
		// Created for every door, but only started in UpdateIdleState when the channel's button
		// message arrives.
		m_rBlinkInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_BLINK_AND_PAUSE);
	}
	
	public override void Start()
	{
		base.Start();
		
		// Only STATE_OPEN or STATE_CLOSE are valid initial states. Any other value is only logged,
		// and the door still enters idle.
		if(Debug.isDebugBuild && m_eInitState != States.STATE_CLOSE && m_eInitState != States.STATE_OPEN)
		{
			Debug.LogError("Door.Start: stato iniziale non valido!");
		}
		
		m_bFromInit = false;
		
		this.CurrentState = (int)States.STATE_IDLE;
	}
	
	/// <summary>
	/// Plays the static pose of the initial state and sets m_bFromInit, so the next open or closed
	/// initializer skips its motion. Example: with m_eInitState CLOSE, the closed pose plays here.
	/// When play starts, InitializeClosedState sees m_bFromInit true and plays no close motion.
	/// </summary>
	private void InitializeIdleState()
	{
		if(m_eInitState == States.STATE_CLOSE)
		{
			m_rDoorObject.animation.Play(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_DOOR_CLOSED]);
		}
		else if (m_eInitState == States.STATE_OPEN)
		{
			m_rDoorObject.animation.Play(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_DOOR_OPENED]);
		}
		
		m_bFromInit = true;
	}
	
	private void UpdateIdleState()
	{
		// While the level is in play, the door leaves idle for its initial state. Otherwise a
		// button message on its channel starts a 0.75 s blink from 0 to 1.
		if(m_rGameLevel.CurrentState == (int)CM_Level.States.STATE_PLAY)
		{
			CurrentState = (int)m_eInitState;
		}
		else if(m_rMessageHandler.ReceivedMessageWithID(CM_Button.GetMessageId(m_eChannel, true)) != null)
		{
			m_rBlinkInterpolator.SetInterpolationValues(0.0f, 1.0f, Time.fixedTime, Time.fixedTime + 0.75f, CM_IntMethod.Options.OPT_NONE);
		}
		
		// At 1 or more the on LED shows, and at 0 or less the off LED shows. Values in between
		// leave both LEDs as they are.
		if(m_eChannel != CM_Button.Channel.CHANNEL_NONE && m_rBlinkInterpolator != null)
		{
			if(!m_rBlinkInterpolator.Finished)
			{
				m_rBlinkInterpolator.Update(Time.fixedTime);
			}
			
			if(m_rBlinkInterpolator.CurrentValue >= 1.0f)
			{
				if(!m_rLedOnObject.activeSelf)
				{
					m_rLedOnObject.SetActive(true);
				}
				if(m_rLedOffObject.activeSelf)
				{
					m_rLedOffObject.SetActive(false);
				}
				
				
			}
			else if(m_rBlinkInterpolator.CurrentValue <= 0.0f)
			{
				if(!m_rLedOffObject.activeSelf)
				{
					m_rLedOffObject.SetActive(true);
				}
				if(m_rLedOnObject.activeSelf)
				{
					m_rLedOnObject.SetActive(false);
				}
			}
		}
	}
	
	private void InitializeClosedState()
	{
		// The collider is enabled while closed and disabled in the open state.
		collider.enabled = true;
		
		if(!m_bFromInit)
		{
			m_rDoorObject.animation.Play(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_DOOR_CLOSE]);
		}
		m_bFromInit = false; //if not the proper state switching cannot happen
		
		// Tells the path manager's handler that this tile modifier changed state, passing the door
		// in the message.
		MessageHandler.SendMessage(m_rGameLevel.PathManager.MessageHandler, new CM_LevelMessage(MessageID.MSGID_TILEMODIFIER_CHANGESTATE,MessageHandler, this));
	}
	
	private void UpdateCloseState()
	{
		// A button message on the channel opens the door and posts the door-opened achievement
		// message with a null receiver.
		if(m_rMessageHandler.ReceivedMessageWithID(CM_Button.GetMessageId(m_eChannel, false)) != null)
		{
			CurrentState = (int)States.STATE_OPEN;
			MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_DOOR_OPENED, MessageHandler));
		}
		
		// Checked after the button message, so a frame with both queues two requests, and
		// SaveCurrentState then prefers idle.
		if(m_rGameLevel.CurrentState == (int)CM_Level.States.STATE_IDLE)
		{
			CurrentState = (int)States.STATE_IDLE;
		}
	}
	
	private void InitializeOpenState()
	{
		collider.enabled = false;
		
		if(!m_bFromInit)
		{
			m_rDoorObject.animation.Play(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_DOOR_OPEN]);
		}
		
		m_bFromInit = false; //if not the proper state switching cannot happen
		
		MessageHandler.SendMessage(m_rGameLevel.PathManager.MessageHandler, new CM_LevelMessage(MessageID.MSGID_TILEMODIFIER_CHANGESTATE,MessageHandler, this));
	}
	
	private void UpdateOpenState()
	{
		// Same message as in the closed state, so each message toggles the door. No achievement
		// message is sent on closing.
		if(m_rMessageHandler.ReceivedMessageWithID(CM_Button.GetMessageId(m_eChannel, false)) != null)
		{
			this.CurrentState = (int)States.STATE_CLOSE;
		}
		
		if(m_rGameLevel.CurrentState == (int)CM_Level.States.STATE_IDLE)
		{
			CurrentState = (int)States.STATE_IDLE;
		}
	}
	
	
	public override void FixedUpdate()
	{
		// Any other value, such as STATE_NONE, runs no state update, but base.FixedUpdate still
		// runs.
		switch((States)CurrentState)
		{
			case States.STATE_IDLE: {
				UpdateIdleState();
				break;
			}
			case States.STATE_OPEN: {
				UpdateOpenState();
				break;
			}
			case States.STATE_CLOSE: {
				UpdateCloseState();
				break;
			}
			default: break;
		}

		base.FixedUpdate();
	}
	
	public override void Update()
	{
		// Outside idle, the channel LED stays lit while the open or close motion plays and turns
		// off once it ends. In idle the blink in UpdateIdleState drives the LED instead.
		if(CurrentState != (int)States.STATE_IDLE && m_eChannel != CM_Button.Channel.CHANNEL_NONE)
		{
			if(m_rDoorObject.animation.IsPlaying(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_DOOR_CLOSE]) 
				|| m_rDoorObject.animation.IsPlaying(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_DOOR_OPEN]))
			{
				if(!m_rLedOnObject.activeSelf)
				{
					m_rLedOnObject.SetActive(true);
				}
				if(m_rLedOffObject.activeSelf)
				{
					m_rLedOffObject.SetActive(false);
				}
			}
			else
			{
				if(m_rLedOnObject.activeSelf)
				{
					m_rLedOnObject.SetActive(false);
				}
				if(!m_rLedOffObject.activeSelf)
				{
					m_rLedOffObject.SetActive(true);
				}
			}
		}
		
		base.Update();
	}
	
	/// <summary>
	/// Copies and clears the request queue, then picks STATE_IDLE if any request is idle, otherwise
	/// the last request. It runs that state's initializer before base.SaveCurrentState. Example:
	/// requests [OPEN, IDLE] give IDLE, and [OPEN, CLOSE] give CLOSE plus a debug warning.
	/// </summary>
	public override void SaveCurrentState()
	{
		if(m_vChangeStateRequest.Count > 0)
		{
			// Works on a copy so the member queue is already empty when the initializers run.
			List<int> vChangeStateRequest = new List<int>(m_vChangeStateRequest);
			m_vChangeStateRequest.Clear();
			
			bool bDev_hasStateIdle = false;
			
			foreach(int eState in vChangeStateRequest)
			{
				if(eState == (int)States.STATE_IDLE)
				{
					bDev_hasStateIdle = true;
				}
			}
			
			if(bDev_hasStateIdle)
			{
				NextState = (int)States.STATE_IDLE; //idle has priority
			}
				else
			{
				NextState = vChangeStateRequest[vChangeStateRequest.Count-1]; //get last requested state
			
				if(Debug.isDebugBuild)
				{
					if(vChangeStateRequest.Count > 1)
						Debug.LogWarning("ATTENZIONE " + this.name + " ha subito più di un cambio di stato nello stesso frame.");
				}
			}

			switch((States)this.NextState)
			{
				case States.STATE_IDLE: {
					InitializeIdleState();
					break;
				}
				case States.STATE_OPEN: {
					InitializeOpenState();
					break;
				}
				case States.STATE_CLOSE: {
					InitializeClosedState();
					break;
				}
				default: break;
			}
		}
		
		base.SaveCurrentState();
	}
	
	/// <summary>
	/// Maps a channel to a frame index: red 0, green 2, blue 4, and -1 for any other channel.
	/// </summary>
	private int GetFrameIndex(CM_Button.Channel eChannel)
	{
		int frameIndex = -1; //invalid if(eChannel == Channel.CHANNEL_NONE)
		switch(eChannel)
		{
			case CM_Button.Channel.CHANNEL_RED:
				frameIndex = 0;
				break;
			case CM_Button.Channel.CHANNEL_GREEN:
				frameIndex = 2;
				break;
			case CM_Button.Channel.CHANNEL_BLUE:
				frameIndex = 4;
				break;
			default:
				break;
		}
		
		return frameIndex;
	}

	// data members
	private GameObject m_rDoorObject;
	
	/// <summary>
	/// Public, so Unity serializes it per door. Start expects STATE_OPEN or STATE_CLOSE.
	/// </summary>
	public States m_eInitState = States.STATE_NONE;
	/// <summary>
	/// Selects which button messages the door reacts to and which LED and neon it uses.
	/// CHANNEL_NONE leaves it without LEDs.
	/// </summary>
	public CM_Button.Channel m_eChannel = CM_Button.Channel.CHANNEL_NONE;
	
	private GameObject m_rLedOnObject;
	private GameObject m_rLedOffObject;
	
	/// <summary>
	/// True only between InitializeIdleState and the next open or closed initializer, which skips
	/// its motion and clears it.
	/// </summary>
	private bool m_bFromInit;
	
	private CM_FloatInterpolator m_rBlinkInterpolator;
}
