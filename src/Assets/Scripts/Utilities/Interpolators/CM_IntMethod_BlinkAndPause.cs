/*
 * Blinks three times across the whole start-to-end span by cutting it into six equal slices that
 * alternate toY, fromY, beginning with toY. At or before start, and from end on, the value is
 * fromY. E.g. with start 0 and end 6, x 0.5 gives toY and x 1.5 gives fromY.
 */
using UnityEngine;

public class CM_IntMethod_BlinkAndPause : CM_IntMethod 
{	
	public CM_IntMethod_BlinkAndPause()
	{
	
	}
	
	protected override float CtrlValue (float fCurrentXVar)
	{			
		float result = 0.0f;
			
		float fLocalCurrentX = fCurrentXVar - m_fStart;
		float fLocalEnd = m_fEnd - m_fStart;
		
		float fdivider = 1.0f;
		int iBlinkNumber = 3;
		
		if(fCurrentXVar <= m_fStart)
		{
			result = m_fFromY;
		}
		else if (fLocalCurrentX >= fLocalEnd * fdivider)
		{
			result =  m_fFromY;
		}
		else
		{
			float fBlinkLength = fLocalEnd * fdivider / (float)(iBlinkNumber*2);
			int iIteration = Mathf.FloorToInt(fLocalCurrentX/fBlinkLength);
	
			if((iIteration % 2)==0)
			{
				result = m_fToY;
			}
			else
			{
				result = m_fFromY;
			}
		}
		
		return result; 
	}
}
