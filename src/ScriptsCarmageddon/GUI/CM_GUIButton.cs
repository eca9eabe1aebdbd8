/*
 * Implements an on-screen button that turns gamepad or touch input into an active or inactive
 * value each frame, draws its pressed, unpressed or disabled texture, and plays its sound while
 * active. UpdateValue checks the mapped gamepad button first. It falls back to touch only when
 * that button reports none, idle or processed, and then tracks a press state machine across frames
 * in m_eOldInputState. A touch can activate the button only if it began inside the trigger rect,
 * so dragging a finger onto the button does not fire it.
 */
using UnityEngine;

public class CM_GUIButton : CM_GUIComponent
{
    /// <summary>
    /// Chooses which phase of a press makes the button active: the first frame of contact, the
    /// frame contact ends, or every frame it is held.
    /// </summary>
    public enum Type
    {
        TYPE_ONPRESS = 0,
        TYPE_ONRELEASE,
        TYPE_ONPRESSANDHOLD
    }
    /// <summary>
    /// Touch phase for one frame. INPUT_NONE is set only by Init and matches no branch of the state
    /// machine, so the next frame cannot register a press.
    /// </summary>
    public enum InputState
    {
        INPUT_NONE = -1,
        INPUT_NOTPRESSED = 0,
        INPUT_PRESSED,
        INPUT_HOLD,
        INPUT_RELEASED
    }

    /// <summary>
    /// Every public constructor goes through this one. It loads the three textures by appending
    /// each state's suffix name to the base texture name, and leaves position and trigger zeroed
    /// for the caller to fill in.
    /// </summary>
    private CM_GUIButton(int eButtonName, Type eType, int eMessageID, CM_Utils.SFXId eSoundFX, CM_Utils.TextureId eTextureId, CM_InputManager.GPButtonName eGPButtonName)
        : base(eButtonName, eMessageID, eSoundFX)
    {
        m_eType = eType;

        string strTextureBaseName = CM_Utils.m_sdictTextureNames[eTextureId];
        m_rUnpressedTexture = new CM_GUITexture(strTextureBaseName + CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_BUTTON_UNPRESSED]);
        m_rPressedTexture = new CM_GUITexture(strTextureBaseName + CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_BUTTON_PRESSED]);
        m_rDisabledTexture = new CM_GUITexture(strTextureBaseName + CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_BUTTON_DISABLED]);
        m_rCurrentTexture = null;

        m_texturePos = Vector2.zero;
        m_triggerRect = new Rect(0f, 0f, 0f, 0f);

        m_bCustomOutput = false;

        m_bIgnoreTrimOffset = true;

        m_bOldTouchState = CM_InputManager.IsTouching;
        m_bFirstTouchWasInTriggerArea = false;

        m_eOldInputState = InputState.INPUT_NOTPRESSED;

        m_eGPButtonName = eGPButtonName;
    }

    /// <summary>
    /// The trigger rect has the given size and is centred on vPosition plus half the screen size,
    /// so for hit testing vPosition acts as an offset from the screen centre. Drawing instead uses
    /// an output rect at vPosition of the same size, stretched over the whole texture (UV 0,0 to
    /// 1,1).
    /// </summary>
    public CM_GUIButton(int eButtonName, Type eType, int eMessageID, CM_Utils.SFXId eSoundFX, Vector2 vPosition, Vector2 vTriggerSize, CM_Utils.TextureId eTextureId, CM_InputManager.GPButtonName eGPButtonName)
        : this(eButtonName, eType, eMessageID, eSoundFX, eTextureId, eGPButtonName)
    {
        m_texturePos = vPosition;
        m_triggerRect = new Rect(0f, 0f, vTriggerSize.x, vTriggerSize.y);
        m_triggerRect.center = m_texturePos + CM_Utils.ScreenSize * 0.5f;

        m_outputRect = new Rect(m_texturePos.x, m_texturePos.y, vTriggerSize.x, vTriggerSize.y);

        m_bCustomOutput = true;

        m_bIgnoreTrimOffset = true;

        m_bOldTouchState = CM_InputManager.IsTouching;
        m_bFirstTouchWasInTriggerArea = false;

        m_eOldInputState = InputState.INPUT_NOTPRESSED;
    }
    /// <summary>
    /// Takes the scaled draw position and the trigger rect from the named layout entries.
    /// </summary>
    public CM_GUIButton(int eButtonName, Type eType, int eMessageID, CM_Utils.SFXId eSoundFX, CM_GUILayouts.GUIComponentNames ePositionName, CM_GUILayouts.GUITriggerNames eTriggerName, CM_Utils.TextureId eTextureId, CM_InputManager.GPButtonName eGPButtonName)
        : this(eButtonName, eType, eMessageID, eSoundFX, eTextureId, eGPButtonName)
    {
        m_texturePos = CM_GUILayouts.GetScaledComponentPosition(ePositionName);
        m_triggerRect = CM_GUILayouts.GetGUITriggerRect(eTriggerName, m_texturePos);

        m_bCustomOutput = false;

        m_bIgnoreTrimOffset = true;

        m_bOldTouchState = CM_InputManager.IsTouching;
        m_bFirstTouchWasInTriggerArea = false;

        m_eOldInputState = InputState.INPUT_NOTPRESSED;
    }

    /// <summary>
    /// Draws at the caller's position and builds the trigger rect from the named layout entry
    /// around it.
    /// </summary>
    public CM_GUIButton(int eButtonName, Type eType, int eMessageID, CM_Utils.SFXId eSoundFX, Vector2 vPosition, CM_GUILayouts.GUITriggerNames eTriggerName, CM_Utils.TextureId eTextureId, CM_InputManager.GPButtonName eGPButtonName)
        : this(eButtonName, eType, eMessageID, eSoundFX, eTextureId, eGPButtonName)
    {
        m_texturePos = vPosition;
        m_triggerRect = CM_GUILayouts.GetGUITriggerRect(eTriggerName, m_texturePos);

        m_bCustomOutput = false;

        m_bIgnoreTrimOffset = true;

        m_bOldTouchState = CM_InputManager.IsTouching;
        m_bFirstTouchWasInTriggerArea = false;

        m_eOldInputState = InputState.INPUT_NOTPRESSED;
    }

    /// <summary>
    /// Same as the previous constructor, but the caller chooses whether the trim offset is ignored
    /// when drawing.
    /// </summary>
    public CM_GUIButton(int eButtonName, Type eType, int eMessageID, CM_Utils.SFXId eSoundFX, Vector2 vPosition, CM_GUILayouts.GUITriggerNames eTriggerName, CM_Utils.TextureId eTextureId, bool bIgnoreTrimOffset, CM_InputManager.GPButtonName eGPButtonName)
        : this(eButtonName, eType, eMessageID, eSoundFX, eTextureId, eGPButtonName)
    {
        m_texturePos = vPosition;
        m_triggerRect = CM_GUILayouts.GetGUITriggerRect(eTriggerName, m_texturePos);

        m_bCustomOutput = false;

        m_bIgnoreTrimOffset = bIgnoreTrimOffset;

        m_bOldTouchState = CM_InputManager.IsTouching;
        m_bFirstTouchWasInTriggerArea = false;

        m_eOldInputState = InputState.INPUT_NOTPRESSED;
    }

    /// <summary>
    /// Returns the scaled size of the unpressed texture only; the pressed and disabled textures are
    /// not consulted.
    /// </summary>
    public Vector2 ButtonSize
    {
        get { return m_rUnpressedTexture.ScaledTextureSize; }
    }

    /// <summary>
    /// Re-reads the touch flag so a finger already down is not taken as a new touch. It also sets
    /// the old phase to INPUT_NONE, so the first UpdateValue afterwards yields INPUT_NOTPRESSED
    /// even if the finger is on the button.
    /// </summary>
    public override void Init()
    {
        m_bOldTouchState = CM_InputManager.IsTouching;
        m_bFirstTouchWasInTriggerArea = false;

        m_eOldInputState = InputState.INPUT_NONE;
    }

    public override void UpdateValue()
    {

        // Any gamepad state other than none, idle or processed takes this branch and skips touch
        // for the frame. Only a STATE_ON button can turn active here, and only when the gamepad
        // phase matches the button type.
        CM_InputManager.GPButtonStateName gpState = CM_InputManager.GetGamepadButtonState(m_eGPButtonName);
        if (gpState != CM_InputManager.GPButtonStateName.GBS_NONE && gpState != CM_InputManager.GPButtonStateName.GBS_IDLE && gpState != CM_InputManager.GPButtonStateName.GBS_PROCESSED)
        {
            m_CurrentValue = Values.VALUE_INACTIVE;

            if (m_eCurrentState == States.STATE_ON)
            {
                switch (m_eType)
                {
                    case Type.TYPE_ONRELEASE:
                        if (gpState == CM_InputManager.GPButtonStateName.GBS_RELEASED)
                        {
                            m_CurrentValue = Values.VALUE_ACTIVE;
                        }
                        break;
                    case Type.TYPE_ONPRESS:
                        if (gpState == CM_InputManager.GPButtonStateName.GBS_PRESSED)
                        {
                            m_CurrentValue = Values.VALUE_ACTIVE;
                        }
                        break;
                    case Type.TYPE_ONPRESSANDHOLD:
                        if (gpState == CM_InputManager.GPButtonStateName.GBS_HOLD)
                        {
                            m_CurrentValue = Values.VALUE_ACTIVE;
                        }
                        break;
                }

                // Unlike the value, the texture shows pressed for both the pressed and hold
                // phases, whatever the type.
                if (gpState == CM_InputManager.GPButtonStateName.GBS_HOLD || gpState == CM_InputManager.GPButtonStateName.GBS_PRESSED)
                {
                    m_rCurrentTexture = m_rPressedTexture;
                }
                else
                {
                    m_rCurrentTexture = m_rUnpressedTexture;
                }
            }
            else if (m_eCurrentState == States.STATE_DISABLED)
            {
                m_rCurrentTexture = m_rDisabledTexture;
            }
        }
        else // if gamepad not found use touch screen
        {
            // On the frame a touch begins, records whether it began inside the trigger rect, with
            // the pointer's y flipped against the screen height before the test. That flag then
            // gates activation until the next touch begins.
            if (m_bOldTouchState == false && CM_InputManager.IsTouching == true)
            {
                if (m_triggerRect.Contains(new Vector2(CM_InputManager.PointerPosition.x, CM_Utils.ScreenHeight - CM_InputManager.PointerPosition.y)))
                {
                    m_bFirstTouchWasInTriggerArea = true;
                }
                else
                {
                    m_bFirstTouchWasInTriggerArea = false;
                }
            }

            m_bOldTouchState = CM_InputManager.IsTouching;

            // When the button is neither disabled nor off, the phases move as follows. Touching
            // inside moves NOTPRESSED or RELEASED to PRESSED, and PRESSED or HOLD to HOLD.
            // Touching outside drops straight to NOTPRESSED with no RELEASED frame. Lifting turns
            // PRESSED or HOLD into RELEASED and otherwise stays NOTPRESSED. Disabled and off
            // buttons are forced to NOTPRESSED.
            InputState currentInputState = InputState.INPUT_NOTPRESSED;
            if (m_eCurrentState != States.STATE_DISABLED)
            {
                if (m_eCurrentState != States.STATE_OFF)
                {
                    if (CM_InputManager.IsTouching)
                    {
                        if (m_triggerRect.Contains(new Vector2(CM_InputManager.PointerPosition.x, CM_Utils.ScreenHeight - CM_InputManager.PointerPosition.y)) == true)
                        {
                            if (m_eOldInputState == InputState.INPUT_NOTPRESSED ||
                                m_eOldInputState == InputState.INPUT_RELEASED)
                            {
                                currentInputState = InputState.INPUT_PRESSED;
                            }
                            else if (m_eOldInputState == InputState.INPUT_PRESSED ||
                                     m_eOldInputState == InputState.INPUT_HOLD)
                            {
                                currentInputState = InputState.INPUT_HOLD;
                            }
                        }
                        else
                        {
                            currentInputState = InputState.INPUT_NOTPRESSED;
                        }
                    }
                    else
                    {
                        if (m_eOldInputState == InputState.INPUT_NOTPRESSED ||
                            m_eOldInputState == InputState.INPUT_RELEASED)
                        {
                            currentInputState = InputState.INPUT_NOTPRESSED;
                        }
                        else if (m_eOldInputState == InputState.INPUT_PRESSED ||
                                 m_eOldInputState == InputState.INPUT_HOLD)
                        {
                            currentInputState = InputState.INPUT_RELEASED;
                        }
                    }

                    m_eOldInputState = currentInputState;
                }
                else
                {
                    currentInputState = m_eOldInputState = InputState.INPUT_NOTPRESSED;
                }
            }
            else
            {
                currentInputState = m_eOldInputState = InputState.INPUT_NOTPRESSED;
            }

            // Trace for a TYPE_ONRELEASE button: a touch begins inside (PRESSED, inactive), stays
            // down (HOLD, inactive), then lifts (RELEASED, active for that one frame). A
            // TYPE_ONPRESSANDHOLD button is active on both PRESSED and HOLD frames.
            if (m_bFirstTouchWasInTriggerArea)
            {
                if ((m_eType == Type.TYPE_ONRELEASE && currentInputState == InputState.INPUT_RELEASED) ||
                    (m_eType == Type.TYPE_ONPRESS && currentInputState == InputState.INPUT_PRESSED) ||
                    (m_eType == Type.TYPE_ONPRESSANDHOLD && (currentInputState == InputState.INPUT_PRESSED ||
                                       currentInputState == InputState.INPUT_HOLD)))
                {
                    m_CurrentValue = Values.VALUE_ACTIVE;
                }
                else
                {
                    m_CurrentValue = Values.VALUE_INACTIVE;
                }
            }
            else
            {
                m_CurrentValue = Values.VALUE_INACTIVE;
            }

            // The pressed texture also needs the touch to have begun inside, so a finger that
            // started elsewhere and slid on leaves the button looking unpressed.
            if (m_eCurrentState == States.STATE_ON)
            {
                if (m_bFirstTouchWasInTriggerArea == true)
                {
                    if (currentInputState == InputState.INPUT_PRESSED ||
                        currentInputState == InputState.INPUT_HOLD)
                    {
                        m_rCurrentTexture = m_rPressedTexture;
                    }
                    else
                    {
                        m_rCurrentTexture = m_rUnpressedTexture;
                    }
                }
                else
                {
                    m_rCurrentTexture = m_rUnpressedTexture;
                }
            }
            else if (m_eCurrentState == States.STATE_DISABLED)
            {
                m_rCurrentTexture = m_rDisabledTexture;
            }
        }

        // Off buttons are not drawn. On and disabled buttons draw the texture chosen above,
        // through the output rect for the custom-output constructor or at the texture position
        // otherwise.
        if (m_eCurrentState == States.STATE_ON || m_eCurrentState == States.STATE_DISABLED)
        {
            if (m_bCustomOutput == true)
            {
                m_rCurrentTexture.UpdateAndDrawWithCustomCoords(m_outputRect, new Rect(0f, 0f, 1f, 1f), false, m_bIgnoreTrimOffset);
            }
            else
            {
                m_rCurrentTexture.UpdateAndDraw(m_texturePos, false, m_bIgnoreTrimOffset);
            }
        }

        // The sound plays on every frame the value is active, which for TYPE_ONPRESSANDHOLD means
        // every held frame.
        if (m_CurrentValue == Values.VALUE_ACTIVE &&
            m_eSoundFX != CM_Utils.SFXId.SFX_NONE)
        {
            CM_AudioManager.Instance.PlaySoundAtPoint(m_eSoundFX, Vector3.zero);
        }
    }

    private Type m_eType;
    private Vector2 m_texturePos;
    private Rect m_triggerRect;
    private bool m_bCustomOutput;
    private Rect m_outputRect;
    private CM_GUITexture m_rUnpressedTexture;
    private CM_GUITexture m_rPressedTexture;
    private CM_GUITexture m_rDisabledTexture;
    private CM_GUITexture m_rCurrentTexture;
    /// <summary>
    /// Holds the touch flag from the previous UpdateValue or Init and is used to detect the frame a
    /// touch begins.
    /// </summary>
    private bool m_bOldTouchState;
    private bool m_bFirstTouchWasInTriggerArea;

    private bool m_bIgnoreTrimOffset = true;

    /// <summary>
    /// Holds the previous frame's phase, which drives the touch state machine.
    /// </summary>
    private InputState m_eOldInputState = InputState.INPUT_NONE;

    private CM_InputManager.GPButtonName m_eGPButtonName = CM_InputManager.GPButtonName.GB_NONE;
}
