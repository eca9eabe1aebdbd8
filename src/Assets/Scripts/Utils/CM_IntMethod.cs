/*
 * Base for one-dimensional interpolators. SetInterpolationValues stores a from/to Y range over an
 * X span and an option, then evaluates the start at once. Update passes an X value to the
 * subclass's CtrlValue, whose result CurrentValue returns. With OPT_LOOP the X is wrapped into the
 * span and Finished is never true. With OPT_NONE, Finished becomes true once X reaches EndX.
 */
using UnityEngine;

public abstract class CM_IntMethod
{
    // PUBLIC PROPERTIES
    public enum InterpolatorType
    {
        IT_LINEAR = 0,
        IT_SIN,
        IT_QUAD_EASE_OUT,
        IT_QUAD_EASE_IN,
        IT_QUAD_EASE_INOUT,
        IT_UNDO_SLIDE_HINT,
        IT_BLINK_AND_PAUSE
    }
    public enum Options
    {
        OPT_NONE = 0,
        OPT_LOOP
    }
    // PRIVATE FIELDS & EVENTS
    protected float m_fFromY;
    protected float m_fToY;
    protected float m_fStart;
    protected float m_fEnd;
    private float m_fCurrentXVar;
    protected float m_fCurrentYValue;
    private Options m_eOption;
	
	
    // METHODS
    public CM_IntMethod()
    {
        m_fFromY = 0.0f;
        m_fToY = 0.0f;
        m_fStart = 0.0f;
        m_fEnd = 0.0f;
        m_fCurrentYValue = 0.0f;
    }

    public float CurrentValue
    {
        get { return m_fCurrentYValue; }
    }

    public bool Finished
    {
        get { return (m_eOption == Options.OPT_LOOP) ? false : (m_fCurrentXVar >= m_fEnd); }
    }

    public float StartValue
    {
        get { return m_fFromY; }
    }

    public float EndValue
    {
        get { return m_fToY; }
    }

    public float StartX
    {
        get { return m_fStart; }
    }

    public float EndX
    {
        get { return m_fEnd; }
    }
	

    public void SetInterpolationValues(float fFromY, float fToY,
                                                          float fStartX, float fEndX,
                                                            Options eOption)
    {
        // Set the values of end and start
        m_fStart = fStartX;
        m_fEnd = fEndX;
        // Set the values FROM and TO	
        m_fFromY = fFromY;
        m_fToY = fToY;
        // Set the option
        m_eOption = eOption;
		
		// Equal endpoints collapse the span to zero width. A constant interpolation therefore
		// reports finished at once, and the loop branch takes its zero-width path instead of a
		// modulo by zero.
		if(m_fToY == m_fFromY)
		{
			m_fEnd = m_fStart;
		}
		
        // Set the value to the first
        m_fCurrentXVar = m_fStart;
        Update(m_fCurrentXVar);
    }

    public void Update(float fCurrentXVar)
    {
        if (m_eOption == Options.OPT_NONE)
        {
            m_fCurrentXVar = fCurrentXVar;
            // Calculate the new Y value
            m_fCurrentYValue = CtrlValue(m_fCurrentXVar);
        }
        else if (m_eOption == Options.OPT_LOOP)
        {
			if(m_fEnd!=m_fStart)
			{
            	// This stores the offset from m_fStart, not the absolute X. For example, with
            	// start 2, end 5 and X 9, the offset is (9-2)%3 = 1, and CtrlValue is evaluated at
            	// X = 3. The float % keeps the dividend's sign, so an X below the start gives a
            	// negative offset.
            	m_fCurrentXVar = (fCurrentXVar - m_fStart) % (m_fEnd - m_fStart);
			}
			else
			{
				m_fCurrentXVar = m_fEnd - m_fStart;
			}
            m_fCurrentYValue = CtrlValue(m_fStart + m_fCurrentXVar);
        }
    }
	
	public void UpdateDelta(float fDeltaXVar)
	{
		// In loop mode m_fStart is added back because m_fCurrentXVar holds an offset there, while
		// in OPT_NONE it holds the absolute X.
		Update( ((m_eOption == Options.OPT_LOOP) ? m_fStart : 0.0f) + m_fCurrentXVar + fDeltaXVar );
	}

    protected abstract float CtrlValue(float fCurrentXVar);
}//CM_IntMethod{}
