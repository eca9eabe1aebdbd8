/*
 * Quadratic ease-in: the fraction t of the way from start to end is squared, so change begins
 * slowly, with clamping outside the range. E.g. t 0.5 gives a quarter of the way.
 */
using UnityEngine;

public class CM_IntMethod_QuadEaseIn: CM_IntMethod 
{	
	public CM_IntMethod_QuadEaseIn()
	{
	
	}
	
	protected override float CtrlValue (float fCurrentXVar)
	{
		float fWorkingValue = 0.0f;
		
		if(fCurrentXVar >= m_fEnd)
		{
			fWorkingValue = m_fToY;
		}
		else if (fCurrentXVar <= m_fStart)
		{
			fWorkingValue = m_fFromY;
		}
		else
		{
			float fcurrentFraction = ((fCurrentXVar-m_fStart)/(m_fEnd-m_fStart));
			float timeSquared = fcurrentFraction * fcurrentFraction;
			fWorkingValue =  m_fFromY + (m_fToY-m_fFromY)*timeSquared;
		}
		
		return fWorkingValue;
	}
}
