/// <summary>
/// Wraps one CM_IntMethod strategy, chosen at construction from an InterpolatorType, and forwards
/// every call and property to it. The constructor picks the concrete curve through SetInterpolator.
/// After that, callers set a y range over an x range with SetInterpolationValues, advance it with
/// Update or UpdateDelta, and read CurrentValue and Finished back from the same object.
/// SetInterpolator is private and is called only from the constructor, so the curve type stays
/// fixed for the wrapper's lifetime.
/// </summary>
public class CM_FloatInterpolator
{
    // PRIVATE FIELDS
    private CM_IntMethod m_interpolator;


    // METHODS
    public CM_FloatInterpolator(CM_IntMethod.InterpolatorType eInterpolatorType)
    {
        // Set the interpolator
        SetInterpolator(eInterpolatorType);
    }


    public float CurrentValue
    {
        get { return m_interpolator.CurrentValue; }
    }

    public bool Finished
    {
        get { return m_interpolator.Finished; }
    }

    public float StartValue
    {
        get { return m_interpolator.StartValue; }
    }

    public float EndValue
    {
        get { return m_interpolator.EndValue; }
    }

    public float StartX
    {
        get { return m_interpolator.StartX; }
    }

    public float EndX
    {
        get { return m_interpolator.EndX; }
    }

    public void SetInterpolationValues(float fYFrom, float fYTo, float fXStart, float fXEnd,
                                                         CM_IntMethod.Options eOption)
    {
        // All parameters, including the option, pass straight to the strategy, so how the range
        // and option are applied depends on the chosen type.
        m_interpolator.SetInterpolationValues(fYFrom, fYTo, fXStart, fXEnd, eOption);
    }
	

    public void Update(float fCurrentXVar)
    {
        // Nothing is clamped or checked here; all handling of x is left to the strategy.
        m_interpolator.Update(fCurrentXVar);
    }
	
	public void UpdateDelta(float fDeltaXVar)
    {
        m_interpolator.UpdateDelta(fDeltaXVar);
    }

    private void SetInterpolator(CM_IntMethod.InterpolatorType eInterpolatorType)
    {
        // Each listed enum case maps to one concrete CM_IntMethod subclass; any other value, such
        // as an integer cast outside the enum, falls back to linear.
        switch (eInterpolatorType)
        {
            case CM_IntMethod.InterpolatorType.IT_LINEAR:
                m_interpolator = new CM_IntMethod_Linear(); break;
            case CM_IntMethod.InterpolatorType.IT_SIN:
                m_interpolator = new CM_IntMethod_Sin(); break;
            case CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT:
                m_interpolator = new CM_IntMethod_QuadEaseOut(); break;
            case CM_IntMethod.InterpolatorType.IT_QUAD_EASE_IN:
                m_interpolator = new CM_IntMethod_QuadEaseIn(); break;
            case CM_IntMethod.InterpolatorType.IT_QUAD_EASE_INOUT:
                m_interpolator = new CM_IntMethod_QuadEaseInOut(); break;
            case CM_IntMethod.InterpolatorType.IT_UNDO_SLIDE_HINT:
                m_interpolator = new CM_IntMethod_UndoSlideHint(); break;
            case CM_IntMethod.InterpolatorType.IT_BLINK_AND_PAUSE:
                m_interpolator = new CM_IntMethod_BlinkAndPause(); break;
            default:
                m_interpolator = new CM_IntMethod_Linear(); break;
        }
    }

}//CM_FloatInterpolator{}
