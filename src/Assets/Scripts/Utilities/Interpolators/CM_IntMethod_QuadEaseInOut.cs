/*
 * Quadratic ease-in-out from fromY at start to toY at end, clamped to fromY before start and to
 * toY from end on.
 */
using UnityEngine;

public class CM_IntMethod_QuadEaseInOut: CM_IntMethod 
{	
	public CM_IntMethod_QuadEaseInOut()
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
			fWorkingValue =  m_fFromY;
		}
		else
		{
			float timeCurrentFraction = ((fCurrentXVar-m_fStart)/(m_fEnd-m_fStart));
			// t is doubled. The first half uses (2t)²/2, and the second half subtracts 1 to get u
			// and uses -0.5(u(u-2)-1). E.g. t 0.25 gives 0.125, t 0.75 gives u 0.5 and 0.875, and
			// both halves meet at 0.5 when t is 0.5.
			timeCurrentFraction = timeCurrentFraction * 2.0f;
			
			float fWorkingFract = 0.0f;
			if (timeCurrentFraction < 1.0f) 
			{
				fWorkingFract = timeCurrentFraction * timeCurrentFraction / 2.0f;
			} 
			else 
			{
				timeCurrentFraction--;
				fWorkingFract = -0.5f * ((timeCurrentFraction) * (timeCurrentFraction - 2.0f) - 1.0f);
			}
	 
			fWorkingValue =  m_fFromY + (m_fToY-m_fFromY)* fWorkingFract;
		}
	
		return fWorkingValue;
	}
}
