/*
 * The first 60% of the span is split into four slides that alternate fromY to toY and back, each
 * eased out with t(2-t). Before start and after that 60%, the value rests at fromY.
 */
using UnityEngine;

public class CM_IntMethod_UndoSlideHint: CM_IntMethod 
{	
	public CM_IntMethod_UndoSlideHint()
	{
	
	}
	
	protected override float CtrlValue (float fCurrentXVar)
	{
		float result = 0.0f;
			
		float fLocalCurrentX = fCurrentXVar - m_fStart;
		float fLocalEnd = m_fEnd - m_fStart;
		
		float fdivider = 0.6f;
		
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
			// E.g. start 0 and end 10 give slides 1.5 long. x 0.75 is slide 0 with t 0.5, so 0.75
			// of the way from fromY to toY. x 2.25 is slide 1, heading back to fromY.
			float fBlinkLength = fLocalEnd * fdivider / 4.0f;
			int iIteration = Mathf.FloorToInt(fLocalCurrentX/fBlinkLength);
						
			float fRemainder = fLocalCurrentX - iIteration * fBlinkLength;
	
			float timePoint = fRemainder/fBlinkLength;
			float lFrom = 0.0f;
			float lTo = 0.0f;
			
			if((iIteration % 2)==0)
			{
				lFrom = m_fFromY;
				lTo = m_fToY;
			}
			else
			{
				lFrom = m_fToY;
				lTo = m_fFromY;
			}
						
			float timeCurrentFraction = (-timePoint * (timePoint-2.0f));
			
			result =  lFrom + (lTo-lFrom)* timeCurrentFraction;
			

		}
		
		return result; 
	}
}
