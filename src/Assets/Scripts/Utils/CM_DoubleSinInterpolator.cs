using UnityEngine;

public class CM_DoubleSinInterpolator
{
	//This equation is y=(m_fAmplitudeA*sin(x+m_fPhaseA)+m_fAmplitudeB*sin(x+m_fPhaseB))/(m_fAmplitudeA+m_fAmplitudeB)
	
	//PRIVATE MEMBERS
	private CM_FloatInterpolator m_InterpolatorA;
    private CM_FloatInterpolator m_InterpolatorB;
	
	private CM_FloatInterpolator m_PhaseInterpolatorA;
    private CM_FloatInterpolator m_PhaseInterpolatorB;
	
	private float m_fAmplitudeA;
	private float m_fAmplitudeB;
	private float  m_fPeriodA;
	private float m_fPeriodB;
	
	private float m_fNormalizationAmplitude;
	private float m_fFinalAmplitude;

	//PUBLIC METHODS
	public CM_DoubleSinInterpolator()
	{
		m_InterpolatorA = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_SIN);
       	m_InterpolatorB = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_SIN);
		
		m_PhaseInterpolatorA = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_LINEAR);
        m_PhaseInterpolatorB = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_LINEAR);
		
	}
	
	public float CurrentValue
	{
		get 
		{ 
			float fExtremaRatio = (m_InterpolatorA.CurrentValue+m_InterpolatorB.CurrentValue)/(m_fNormalizationAmplitude);
			return m_fFinalAmplitude*fExtremaRatio;
		}
	}
	
	public bool Finished
	{
		get 
		{ 
			return ( m_InterpolatorA.Finished && m_InterpolatorB.Finished );
		}
	}
	
	/* SetInterpolationValues
	 *  fFinalAmplitude the amplitude of the final oscillation: if 0 the final sum will be 0 as well
	 *  fAmplitudeA the amplitude of the first sine
	 * 	fAmplitudeB  the amplitude of the second sine
	 * 	fPeriodA the period of the first sine
	 *  fPeriodB the period of the second sine
	 *  fPhaseA the phase of the first sine
	 *  fPhaseB the phase of the second sine
	 *  fPhaseSpeedA first phase speed
	 *  fPhaseSpeedB second phase speed
	 *  
	 */
	public void SetInterpolationValues(
		float fFinalAmplitude,
		float fAmplitudeA,
		float fAmplitudeB,
		float fPeriodA,
		float fPeriodB,
		float fPhaseA,
		float fPhaseB,
		float fPhaseSpeedA,
		float fPhaseSpeedB,
		bool bFixedTime) //else uses real time set true for sync behaviours with physics!
	{
		float fCurrentTime = (bFixedTime)?(Time.fixedTime):(Time.time);
		
		m_fFinalAmplitude = fFinalAmplitude;
		
		m_fAmplitudeA = fAmplitudeA;
		m_fAmplitudeB = fAmplitudeB;
		
		m_fPeriodA = fPeriodA;
		m_fPeriodB = fPeriodB;
		
		m_fNormalizationAmplitude = fAmplitudeA + fAmplitudeB;
		
		if( m_fNormalizationAmplitude == 0.0f && Debug.isDebugBuild)
		{
			Debug.LogError("CM_DoubleSinInterpolator.SetInterpolationValues: attenzione ampiezza per la normalizzazione uguale a 0!!!");
		}
		
		//Setting up the interpolation of the phases
		float fEndTimeA = (fPhaseSpeedA > 0.0f)?(fCurrentTime + Mathf.PI / fPhaseSpeedA):(fCurrentTime);
		float fEndTimeB = (fPhaseSpeedB > 0.0f)?(fCurrentTime + Mathf.PI / fPhaseSpeedB):(fCurrentTime);

		m_PhaseInterpolatorA.SetInterpolationValues(fPhaseA, fPhaseA + 2 * Mathf.PI, fCurrentTime,fEndTimeA,
			CM_IntMethod.Options.OPT_LOOP);
		
		m_PhaseInterpolatorB.SetInterpolationValues(fPhaseB,fPhaseB + 2*Mathf.PI , fCurrentTime, fEndTimeB,
			CM_IntMethod.Options.OPT_LOOP);
		
		m_InterpolatorA.SetInterpolationValues(
			fAmplitudeA, -fAmplitudeA,
			m_PhaseInterpolatorA.CurrentValue, m_PhaseInterpolatorA.CurrentValue+fPeriodA,
			CM_IntMethod.Options.OPT_NONE);

		m_InterpolatorB.SetInterpolationValues(
			fAmplitudeB, -fAmplitudeB,
			m_PhaseInterpolatorB.CurrentValue, m_PhaseInterpolatorB.CurrentValue+fPeriodB,
			CM_IntMethod.Options.OPT_NONE);
	}
	
	
	public void Update(float fCurrentXValue,bool bFixedTime) //else uses real time set true for sync behaviours with physics!
	{
		float fCurrentTime = (bFixedTime)?(Time.fixedTime):(Time.time);
		
		m_PhaseInterpolatorA.Update( fCurrentTime );
		m_PhaseInterpolatorB.Update( fCurrentTime );
		
		m_InterpolatorA.SetInterpolationValues(
			m_fAmplitudeA, -m_fAmplitudeA,
			-m_PhaseInterpolatorA.CurrentValue, -m_PhaseInterpolatorA.CurrentValue-m_fPeriodA,
			CM_IntMethod.Options.OPT_NONE);
		
		m_InterpolatorB.SetInterpolationValues(
			m_fAmplitudeB, -m_fAmplitudeB,
			-m_PhaseInterpolatorB.CurrentValue, -m_PhaseInterpolatorB.CurrentValue-m_fPeriodB,
			CM_IntMethod.Options.OPT_NONE);
		
		m_InterpolatorA.Update(fCurrentXValue);
		m_InterpolatorB.Update(fCurrentXValue);
	}
	
}//CM_DoubleSinInterpolator{}
