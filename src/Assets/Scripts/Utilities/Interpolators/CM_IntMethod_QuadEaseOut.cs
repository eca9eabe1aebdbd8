/*
 * Quadratic ease-out: the fraction t becomes t(2-t), so change is fast at first and slows toward
 * the end, with clamping outside the range. E.g. t 0.5 gives 0.75 of the way.
 */
using UnityEngine;

public class CM_IntMethod_QuadEaseOut: CM_IntMethod 
{	
	public CM_IntMethod_QuadEaseOut()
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
			float timePoint = ((fCurrentXVar-m_fStart)/(m_fEnd-m_fStart));
			float fWorkingFract = (-timePoint * (timePoint-2.0f));
			fWorkingValue =  m_fFromY + (m_fToY-m_fFromY)* fWorkingFract;
		}
			
		return fWorkingValue;
	}
}
