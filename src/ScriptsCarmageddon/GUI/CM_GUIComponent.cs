/// <summary>
/// Abstract base for HUD components. It stores an integer name, a message id and a sound id, plus a
/// state and a value. Subclasses implement UpdateValue to draw and set the value, and callers read
/// CurrentValue afterwards. State stays STATE_NONE until a caller sets it. The two-button
/// constructor ignores its buttons and leaves message id and sound at their defaults. The name-only
/// constructor also leaves the value at VALUE_NONE.
/// </summary>
public abstract class CM_GUIComponent
{
    public enum States
    {
        STATE_NONE = -1,
        STATE_ON = 0,
        STATE_DISABLED,
        STATE_OFF,
    }

    public enum Values
    {
        VALUE_NONE = -1,
        VALUE_INACTIVE = 0,
        VALUE_ACTIVE,
        VALUE_COUNT
    }

    public CM_GUIComponent(int eButtonName, int eMessageId, CM_Utils.SFXId eSoundFX)
    {
        m_eButtonName = eButtonName;
        m_eMessageId = eMessageId;
        m_eSoundFX = eSoundFX;

        m_CurrentValue = Values.VALUE_INACTIVE;
    }

    // Hack for sharing the same interface with multi-button composed components
    public CM_GUIComponent(int eButtonName, CM_GUIButton button1, CM_GUIButton button2)
    {
        m_eButtonName = eButtonName;

        m_CurrentValue = Values.VALUE_INACTIVE;
    }

    public CM_GUIComponent(int eButtonName)
    {
        m_eButtonName = eButtonName;
    }

    public virtual States CurrentState
    {
        get { return m_eCurrentState; }
        set { m_eCurrentState = value; }
    }

    public virtual Values CurrentValue
    {
        get { return m_CurrentValue; }
    }

    public virtual int Name
    {
        get { return m_eButtonName; }
    }

    public virtual int MessageId
    {
        get { return m_eMessageId; }
    }

    public virtual void Init()
    {
    }

    public abstract void UpdateValue();

    protected States m_eCurrentState = States.STATE_NONE;
    protected Values m_CurrentValue = Values.VALUE_NONE;

    protected int m_eButtonName;
    protected int m_eMessageId;
    protected CM_Utils.SFXId m_eSoundFX;
}
