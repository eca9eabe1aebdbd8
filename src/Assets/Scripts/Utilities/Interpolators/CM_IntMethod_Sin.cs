/*
 * Sine curve centred midway between the from and to values, with amplitude half their gap.
 */
using UnityEngine;

public class CM_IntMethod_Sin: CM_IntMethod 
{	
	public CM_IntMethod_Sin()
	{
	
	}
	
	protected override float CtrlValue (float fCurrentXVar)
	{			
		float fOffsetValue = (m_fFromY + m_fToY)*0.5f;
		float fEnd = Mathf.Abs(m_fEnd-m_fStart);
		return (fOffsetValue + Mathf.Abs(m_fFromY-m_fToY)*0.5f * Mathf.Sin(((fCurrentXVar/fEnd) + m_fStart )));
	}
}
