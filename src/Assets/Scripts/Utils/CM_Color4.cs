/*
 * Animates a Unity Color by driving four separate float interpolators, one each for the red,
 * green, blue and alpha channels, all built with the same interpolation type.
 * SetInterpolationValues gives each channel its own start and end component but a shared x range
 * and options. Update then advances all four with the same x, and CurrentValue puts the channels
 * back together into a Color.
 */
using UnityEngine;

public class CM_Color4Interpolator 
{
    // PRIVATE FIELDS & EVENTS
    private CM_FloatInterpolator m_InterpolatorR;
    private CM_FloatInterpolator m_InterpolatorG;
    private CM_FloatInterpolator m_InterpolatorB;
    private CM_FloatInterpolator m_InterpolatorA;
    // METHODS
    public CM_Color4Interpolator(CM_IntMethod.InterpolatorType eInterpolatorType)
    {
        // Each channel gets its own interpolator instance, so the four curves keep separate state
        // even though they share one type.
        m_InterpolatorR = new CM_FloatInterpolator(eInterpolatorType);
        m_InterpolatorG = new CM_FloatInterpolator(eInterpolatorType);
        m_InterpolatorB = new CM_FloatInterpolator(eInterpolatorType);
        m_InterpolatorA = new CM_FloatInterpolator(eInterpolatorType);
    }
  	
    
      
    public Color CurrentValue
    {
        get
        {
            // The Color is built fresh on each read from the four channel values, so it reflects
            // the most recent Update.
            return new Color(m_InterpolatorR.CurrentValue,
                               m_InterpolatorG.CurrentValue,
                                 m_InterpolatorB.CurrentValue,
                                   m_InterpolatorA.CurrentValue
                                     );
        }
    }
    public bool Finished
    {
        get
        {
            // Reports true only when all four channels report finished.
            return m_InterpolatorR.Finished && m_InterpolatorG.Finished &&
                    m_InterpolatorB.Finished && m_InterpolatorA.Finished;
        }
    }
    public void Update(float i_xValue)
    {
        // All channels receive the same x, which keeps them in step along the shared range.
        m_InterpolatorR.Update(i_xValue);
        m_InterpolatorG.Update(i_xValue);
        m_InterpolatorB.Update(i_xValue);
        m_InterpolatorA.Update(i_xValue);
    }
    
    public void SetInterpolationValues(Color vStartValue, Color vEndValue,
                                    float fXStart, float fXEnd,
                                     CM_IntMethod.Options eOptions)
    {
        // The colors are split into components, and each component pair gets the same x range and
        // options; for a fade where only alpha's start and end differ, only that channel's
        // endpoints differ.
        m_InterpolatorR.SetInterpolationValues(vStartValue.r, vEndValue.r, fXStart, fXEnd, eOptions);
        m_InterpolatorG.SetInterpolationValues(vStartValue.g, vEndValue.g, fXStart, fXEnd, eOptions);
        m_InterpolatorB.SetInterpolationValues(vStartValue.b, vEndValue.b, fXStart, fXEnd, eOptions);
        m_InterpolatorA.SetInterpolationValues(vStartValue.a, vEndValue.a, fXStart, fXEnd, eOptions);
    }
    
}//CM_Color4Interpolator
