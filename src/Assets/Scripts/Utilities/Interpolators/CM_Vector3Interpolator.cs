/*
 * Interpolates a Vector3 with three float interpolators of the same curve type, one per axis, all
 * driven by the same x. CurrentValue builds a new vector on each read, and Finished needs all
 * three axes done.
 */
using UnityEngine;

public class CM_Vector3Interpolator 
{
	public CM_Vector3Interpolator(CM_IntMethod.InterpolatorType eInterpolatorType)
	{
		m_InterpolatorX = new CM_FloatInterpolator(eInterpolatorType);
		m_InterpolatorY = new CM_FloatInterpolator(eInterpolatorType);
		m_InterpolatorZ = new CM_FloatInterpolator(eInterpolatorType);
	}
	
	public Vector3 CurrentValue 
	{
		get { return new Vector3(m_InterpolatorX.CurrentValue, m_InterpolatorY.CurrentValue, m_InterpolatorZ.CurrentValue); }
	}
	
    public bool Finished 
	{
 		get { return ((m_InterpolatorX.Finished) && (m_InterpolatorY.Finished) && (m_InterpolatorZ.Finished)); }
	}
	
	public void Update(float i_xValue) 
	{
		m_InterpolatorX.Update(i_xValue);
		m_InterpolatorY.Update(i_xValue);
		m_InterpolatorZ.Update(i_xValue);
	}
	
	public void UpdateDelta(float i_xDeltaValue)
	{
		// Each axis keeps its own x, so the delta is forwarded to each of them.
		m_InterpolatorX.UpdateDelta(i_xDeltaValue);
		m_InterpolatorY.UpdateDelta(i_xDeltaValue);
		m_InterpolatorZ.UpdateDelta(i_xDeltaValue);
	}
	
	/// <summary>
	/// Each axis gets its own start and end values but shares the x range and option with the
	/// others.
	/// </summary>
	public void SetInterpolationValues(Vector3 vStartValue, Vector3 vEndValue, float fXStart, float fXEnd, CM_IntMethod.Options eOption)
	{
		m_InterpolatorX.SetInterpolationValues(vStartValue.x, vEndValue.x, fXStart, fXEnd, eOption);
		m_InterpolatorY.SetInterpolationValues(vStartValue.y, vEndValue.y, fXStart, fXEnd, eOption);
		m_InterpolatorZ.SetInterpolationValues(vStartValue.z, vEndValue.z, fXStart, fXEnd, eOption);
	}
	
	private CM_FloatInterpolator m_InterpolatorX;
	private CM_FloatInterpolator m_InterpolatorY;
	private CM_FloatInterpolator m_InterpolatorZ;
}
