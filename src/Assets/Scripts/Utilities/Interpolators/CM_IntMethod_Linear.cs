/*
 * Moves linearly from fromY at start to toY at end, clamped outside that range. E.g. start 0, end
 * 4, from 10, to 20 gives 15 at x 2.
 */
using UnityEngine;

public class CM_IntMethod_Linear: CM_IntMethod 
{	
	public CM_IntMethod_Linear()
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
			// When start equals end, every x hits one of the clamps, so this division is never
			// reached.
			fWorkingValue = m_fFromY + (m_fToY-m_fFromY)*((fCurrentXVar-m_fStart)/(m_fEnd-m_fStart));
		}
		
		return fWorkingValue;
	}
}
