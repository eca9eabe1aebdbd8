/*
 * A level button that, on each physics step while it is on, looks for any active object able to
 * use buttons inside a square area around itself. It shows the pressed or unpressed child to match
 * and steps an interaction cycle through press, hold, release and none. When the current
 * interaction is in the configured mask, it sends its channel's interaction message. Drawing a
 * smell inside the area sends the channel's "drawn" message once per entry. Pending state requests
 * are applied in SaveCurrentState, which runs the Initialize method of the new state before the
 * base saves it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CM_Button : CM_LevelObject
{
	public enum Channel
	{
		// valori numerici necessari per il calcolo dei messaggi
		CHANNEL_NONE = -1,
		
		CHANNEL_RED = 0,
		CHANNEL_BLUE = 1,
		CHANNEL_GREEN = 2
	}

	/// <summary>
	/// Each value is a separate bit so several can be OR-ed into m_uInteractionMask; NONE is 0 and
	/// so never matches any mask.
	/// </summary>
	public enum InteractionType
	{
		INTTYPE_NONE = 0,
		INTTYPE_PRESS = 1 << 0,
		INTTYPE_HOLD = 1 << 1,
		INTTYPE_RELEASE = 1 << 2
	}
	
	//--- data ---
	public Channel m_eChannel = Channel.CHANNEL_NONE; //i valori di default vengono sovrascritti dai prefab

	// --- code ---
	public CM_Button()
	{
	}
	
	public override void Awake()
	{
		m_eObjectType = Type.TYPE_BUTTON;

		base.Awake();
		
		AddProperty(Property.PROP_SMELLRESIZER);
		AddProperty(Property.PROP_SMELL_CREATION);
		
		m_uInteractionMask = 0;
		// With the default { PRESS } list the mask is 1, so HasInteraction is true only on the
		// step a press begins.
		for(int i=0; i<m_vInteractions.Length; i++) //in this way we can add as many interactions as we want
		{
			m_uInteractionMask |= (uint)m_vInteractions[i];
		}
		
		m_rPressedButton = CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_BUTTON_PRESSED_OBJ]);
		m_rUnpressedButton = CM_Utils.FindInChildren(this.gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_BUTTON_UNPRESSED_OBJ]);

		Renderer rOutRenderer = null;
		// Both lookups share one out renderer that is then discarded; only the two materials are
		// kept.
		m_rPressedMaterial = CM_Utils.FindMaterialInChildren(m_rPressedButton, m_strMaterialName, out rOutRenderer);
		m_rUnpressedMaterial = CM_Utils.FindMaterialInChildren(m_rUnpressedButton, m_strMaterialName, out rOutRenderer);				
		
		// A scale of 0.33 on both axes shows a frame about a third of the texture wide and high.
		m_rPressedMaterial.SetTextureScale(CM_Utils.m_strMainTextName, m_vFrameSize);
		m_rUnpressedMaterial.SetTextureScale(CM_Utils.m_strMainTextName, m_vFrameSize);
		
		// The unpressed look uses the channel's frame and the pressed look the next one, e.g. blue
		// gets frame 4 unpressed and 5 pressed; for CHANNEL_NONE GetFrameIndex gives -1.
		m_rUnpressedMaterial.SetTextureOffset(CM_Utils.m_strMainTextName, CM_Utils.GetTextureOffset(m_vFrameSize, GetFrameIndex(m_eChannel)));
		m_rPressedMaterial.SetTextureOffset(CM_Utils.m_strMainTextName, CM_Utils.GetTextureOffset(m_vFrameSize, GetFrameIndex(m_eChannel)+1));

		
		// inizializzazione hook del bottone
		m_rectActivationArea = new Rect(0, 0, 0, 0);
		// The area is 70% of a cell in each axis, e.g. a 1x1 cell gives a 0.7x0.7 square. The size
		// is set before center because the Rect.center setter places x and y from the current
		// width and height.
		m_rectActivationArea.width = CM_WorldDescriptor.CellSize.x * 0.7f;
		m_rectActivationArea.height = CM_WorldDescriptor.CellSize.y * 0.7f;
		m_rectActivationArea.center = new Vector2(transform.position.x, transform.position.y);
		// fine inizializzazione hook del bottone
	}
	
	public override void Start()
	{
		base.Start();
		
		// The list is taken once here, so objects given the property later are not checked.
		m_vGOToCheck = m_rGameLevel.GetLevelObjectsWithProperty(CM_LevelObject.Property.PROP_CAN_USE_BUTTONS);
		
		this.CurrentState = (int)States.STATE_ON;
	}
	
	private void InitializeOffState()
	{
		m_rPressedButton.SetActive(false);
		m_rUnpressedButton.SetActive(false); //spenta
		
	}
	
	private void UpdateOffState()
	{
		//non serve fare nulla. Il bottone è spento
	}
	
	private void InitializeOnState()
	{
		// Restarting from NONE means the first contact after switching on counts as a new press
		// and plays the sound.
		m_eCurrentInteraction = InteractionType.INTTYPE_NONE;
		
		m_rPressedButton.SetActive(false); //non pressa nessuno
		m_rUnpressedButton.SetActive(true); //accesa
	}
	
	private void UpdateOnState()
	{
		//update hook dei bottoni
		bool bIsPressed = false;
		// Only x and y are tested, so depth is ignored; one active object inside is enough. The
		// rat achievement message goes out on every step a rat stays inside, not only the first.
		foreach(CM_LevelObject levelObjectToCheck in m_vGOToCheck)
		{
			if(m_rectActivationArea.Contains(new Vector2(levelObjectToCheck.transform.position.x, levelObjectToCheck.transform.position.y))
				&& levelObjectToCheck.LevelObjectActive)
			{
				bIsPressed = true;
				if(levelObjectToCheck.ObjectType == Type.TYPE_RAT)
				{
					MessageHandler.SendMessage(null,new CM_BaseMessage(MessageID.MSGID_ACHIEV_RAT_AND_BUTTON, this.MessageHandler));
				}
				
			}	
		}
		if(bIsPressed)
		{
			m_rPressedButton.SetActive(true);
			m_rUnpressedButton.SetActive(false);
		}
		else
		{
			m_rPressedButton.SetActive(false);
			m_rUnpressedButton.SetActive(true);
		}
		
		
		// Trace for steps pressed, pressed, pressed, free, free: PRESS (sound), HOLD, HOLD,
		// RELEASE, NONE. HOLD repeats while pressed, while PRESS and RELEASE last a single step
		// each.
		if(bIsPressed)
		{
			if(m_eCurrentInteraction == InteractionType.INTTYPE_NONE || m_eCurrentInteraction == InteractionType.INTTYPE_RELEASE)
			{	
				m_eCurrentInteraction = InteractionType.INTTYPE_PRESS;
				CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_BUTTON_PRESSED, this.transform.position);
			}
			else if(m_eCurrentInteraction == InteractionType.INTTYPE_PRESS)
			{
				m_eCurrentInteraction = InteractionType.INTTYPE_HOLD;
			}
		}
		else
		{
			if(m_eCurrentInteraction == InteractionType.INTTYPE_HOLD || m_eCurrentInteraction == InteractionType.INTTYPE_PRESS)
			{
				m_eCurrentInteraction = InteractionType.INTTYPE_RELEASE;
			}
			else if(m_eCurrentInteraction == InteractionType.INTTYPE_RELEASE)
			{
				m_eCurrentInteraction = InteractionType.INTTYPE_NONE;
			}
		}
		
		
		// The non-drawn message id is sent on every step whose interaction is in the mask.
		if(HasInteraction(m_eCurrentInteraction))
		{
			m_rMessageHandler.SendMessage(null,new CM_BaseMessage(GetMessageId(m_eChannel, false), m_rMessageHandler));
		}
		
	}
	
	/// <summary>
	/// The test is bitwise, so INTTYPE_NONE (0) always gives false.
	/// </summary>
	private bool HasInteraction(InteractionType eInteractionType)
	{
		return ((m_uInteractionMask & (uint)eInteractionType) != 0);	
	}
	
	/// <summary>
	/// bDrawMode picks the "drawn" variant. CHANNEL_NONE and any other value give MSGID_NONE.
	/// </summary>
	public static MessageID GetMessageId(Channel eChannel, bool bDrawMode)
	{
		MessageID result = MessageID.MSGID_NONE;
		
		switch(eChannel)
		{
			case Channel.CHANNEL_RED:
				result = bDrawMode ? MessageID.MSGID_INTERACTION_RED_BUTTON_DRAWN : MessageID.MSGID_INTERACTION_RED_BUTTON;
				break;
			case Channel.CHANNEL_BLUE:
				result = bDrawMode ? MessageID.MSGID_INTERACTION_BLUE_BUTTON_DRAWN : MessageID.MSGID_INTERACTION_BLUE_BUTTON;
				break;
			case Channel.CHANNEL_GREEN:
				result = bDrawMode ? MessageID.MSGID_INTERACTION_GREEN_BUTTON_DRAWN : MessageID.MSGID_INTERACTION_GREEN_BUTTON;
				break;
			default:
				break;
		}
		
		return result;
	}
	
	/// <summary>
	/// The frame order is red 0, green 2, blue 4, which is not the order of the enum values. Each
	/// channel owns two frames, with unpressed first and pressed second.
	/// </summary>
	private int GetFrameIndex(Channel eChannel)
	{
		int frameIndex = -1; //invalid if(eChannel == Channel.CHANNEL_NONE)
		switch(eChannel)
		{
			case Channel.CHANNEL_RED:
				frameIndex = 0;
				break;
			case Channel.CHANNEL_GREEN:
				frameIndex = 2;
				break;
			case Channel.CHANNEL_BLUE:
				frameIndex = 4;
				break;
			default:
				break;
		}
		
		return frameIndex;
	}
	
	/// <summary>
	/// The drawn message and sound fire once when a position first falls inside the area. The flag
	/// clears only when a later position lands outside, so leaving and coming back fires them
	/// again.
	/// </summary>
	public override void CheckSmellCreation(Vector3 vPosition)
	{
		if(m_rectActivationArea.Contains(new Vector2(vPosition.x, vPosition.y)))
		{
			if(!m_bDrawFeedbackActive)
			{
				m_rMessageHandler.SendMessage(null, new CM_BaseMessage(GetMessageId(m_eChannel, true), m_rMessageHandler));
				CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_BUTTON_DRAWING, this.transform.position);
				m_bDrawFeedbackActive = true;
			}
		}
		else
		{
			m_bDrawFeedbackActive = false;
		}
		
	}

	public override void Update()
	{
		//inserted for debug to disable smell on the fly
		if(Debug.isDebugBuild && CurrentState == (int)States.STATE_ON && Input.GetKeyDown(KeyCode.F2))
		{
			m_rMessageHandler.SendMessage(null,new CM_BaseMessage(GetMessageId(m_eChannel, false), m_rMessageHandler));
		}
		
		base.Update();
	}

	public override void FixedUpdate()
	{
		// STATE_NONE and unknown values run no per-state logic, but the base FixedUpdate still
		// runs.
		switch((States)CurrentState)
		{
			case States.STATE_OFF:{
				UpdateOffState();
				break;
			}
			case States.STATE_ON:{
				UpdateOnState();
				break;
			}
			default: break;
		}

		base.FixedUpdate();
	}
	
	public override void SaveCurrentState()
	{
		// Only the last queued request is applied and the earlier ones are dropped. The new
		// state's Initialize runs before base.SaveCurrentState.
		if(m_vChangeStateRequest.Count > 0)
		{
			this.NextState = m_vChangeStateRequest[m_vChangeStateRequest.Count-1];
			m_vChangeStateRequest.Clear();
			
			switch((States)NextState)
			{
				
				case States.STATE_OFF: {
					InitializeOffState();
					break;
				}
				case States.STATE_ON: {
					InitializeOnState();
					break;
				}
				default: break;
			}
		}
		
		base.SaveCurrentState();
	}

	private enum States
	{
		STATE_NONE = -1,

		STATE_OFF = 0,
		STATE_ON
	}
	
	//--- data ---
	private List<CM_LevelObject> m_vGOToCheck;
	
	/// <summary>
	/// Adding values here widens the mask built in Awake, e.g. adding HOLD makes the message repeat
	/// while the button is held.
	/// </summary>
	private InteractionType[] m_vInteractions = { InteractionType.INTTYPE_PRESS };
	private uint m_uInteractionMask;
	private InteractionType m_eCurrentInteraction;
	
	private GameObject 	m_rPressedButton;
	private GameObject 	m_rUnpressedButton;
	
	private Material m_rPressedMaterial;
	private Material m_rUnpressedMaterial;
	
	private readonly string m_strMaterialName = "button";
	private readonly Vector2 m_vFrameSize = new Vector2(0.33f, 0.33f);
	
	private Rect m_rectActivationArea;
	
	/// <summary>
	/// This is true while the last position passed to CheckSmellCreation was inside the area.
	/// </summary>
	private bool m_bDrawFeedbackActive;
}
