/*
 * Rotates from a start to an end quaternion at a given angular speed. SetInterpolationValues turns
 * the angle between them into an x length and sets an inner float interpolator over 0..length from
 * 0 to 1. Update then slerps by that inner value. E.g. 90 degrees at speed 45 gives length 2.
 */
using UnityEngine;

public class CM_QuaternionInterpolator
{
	public CM_QuaternionInterpolator () 
	{
		m_TimeInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_LINEAR);
	}
	
	public CM_QuaternionInterpolator(CM_IntMethod.InterpolatorType eInterpolationType)
	{
		m_TimeInterpolator = new CM_FloatInterpolator(eInterpolationType);
	}
	
	public Quaternion CurrentValue 
	{
		get { return m_qCurrentValue; }
	}
	
    /// <summary>
    /// Finished is already true right after setup when the length is 0.
    /// </summary>
    public bool Finished 
	{
 		get { return (m_fCurrentX >= m_fXStart + m_fXLength); }
	}
	
	public void Update(float i_xValue) 
	{		
		m_fCurrentX = i_xValue;
		if(m_fCurrentX <= m_fXStart) //l'interpolatore deve ancora partire...ripristina lo startValue
		{
			m_qCurrentValue = m_qStartValue;
		}
		else if(m_fCurrentX >= m_fXStart + m_fXLength)//l'interpolatore ha finito...ripristina l'endValue
		{
			m_qCurrentValue = m_qEndValue;
		}
		else //chiama il metodo privato che esegue l'interpolazione
		{
			// The inner interpolator was set over 0..length, so it is fed x relative to the start.
			m_TimeInterpolator.Update(i_xValue - m_fXStart);
			m_qCurrentValue = Quaternion.Slerp(m_qStartValue, m_qEndValue, m_TimeInterpolator.CurrentValue);
		}
	
	}
	
	public void UpdateDelta(float i_xDeltaValue)
	{
		// This adds to the last x passed to Update, whether that x came from Update or from setup.
		Update(m_fCurrentX + i_xDeltaValue);
	}
	
	public void SetInterpolationValues(Quaternion qStartValue, Quaternion qEndValue, float fXStart, float fSpeed)
	{	
		m_qStartValue = qStartValue;
	    m_qEndValue = qEndValue;
		m_fXStart = fXStart;
		
		if(fSpeed > 0.0f)
		{	
			// With speed 0 or less the length is 0, so x equal to start still gives the start
			// rotation and any larger x gives the end one.
			m_fXLength = Quaternion.Angle(m_qStartValue,m_qEndValue)/fSpeed;
			m_TimeInterpolator.SetInterpolationValues(0.0f, 1.0f, 0.0f, m_fXLength, CM_IntMethod.Options.OPT_NONE);
		}
		else //velocità nulla implica che la rotazione non è fattibile
		{
			m_fXLength = 0.0f;
		}
		
		// Resetting x and running Update makes CurrentValue valid right away.
		m_fCurrentX = m_fXStart;
		
		//chiama l'update per inizializzare il tutto
		Update(m_fCurrentX);
	}
	
	private float m_fXStart;
	private float m_fXLength;
	private float m_fCurrentX;
    //valori estremi dell'interpolazione
	private Quaternion m_qStartValue;
    private Quaternion m_qEndValue;
   	//valore corrente
	private Quaternion m_qCurrentValue;
	
	private CM_FloatInterpolator m_TimeInterpolator;
}
