/*
 * Shows one timed splash image. It is fully visible between its start and end times, fades in over
 * the enter time and out over the exit time, and draws nothing outside that window. The owner
 * calls SplashScreenOnGUI from its OnGUI every frame.
 */
using UnityEngine;

public class CM_SplashScreen
{
	CM_GUITexture m_texture;
	CM_GUITexture m_rWarningTexture;
	
	Color m_actualColor = new Color();
	CM_Color4Interpolator startingInterpolator;
	CM_Color4Interpolator endingInterpolator;

	float m_fEnterFadeTime;
	float m_fExitFadeTime;
	
	float m_fStartTime;
	float m_fEndTime;
	
	public CM_SplashScreen(string strTextureName, float i_fStartTime, float i_fEndTime, float i_fEnterFadeTime, float i_fExitFadeTime)
	{
		startingInterpolator = new CM_Color4Interpolator(CM_IntMethod.InterpolatorType.IT_LINEAR);
		endingInterpolator   = new CM_Color4Interpolator(CM_IntMethod.InterpolatorType.IT_LINEAR);
		
		// Setup happens only when the fade-out begins after the start time; for example, start 0,
		// end 2 and exit fade 1 gives 1 > 0. Otherwise the fields keep their defaults.
		if(i_fEndTime - i_fExitFadeTime > i_fStartTime)
		{			
			m_texture       = new CM_GUITexture(strTextureName);
			m_fStartTime    = i_fStartTime;
			m_fEndTime      = i_fEndTime;
			m_fEnterFadeTime = i_fEnterFadeTime;
			m_fExitFadeTime = i_fExitFadeTime;
			
			startingInterpolator.SetInterpolationValues(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), m_fStartTime, m_fStartTime + m_fEnterFadeTime, CM_IntMethod.Options.OPT_NONE);
			// With start 0, end 2, enter 0 and exit 1, alpha stays at 1 from 0 to 1 and then falls
			// linearly to 0 between 1 and 2.
			endingInterpolator.SetInterpolationValues(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), m_fEndTime - m_fExitFadeTime, m_fEndTime, CM_IntMethod.Options.OPT_NONE);
			
			// Show warning beta
			m_rWarningTexture = null;
			if(CM_GameConfig.Instance().IsBeta == true)
			{
				m_rWarningTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_WARNING_BETA]);
			}
		}
	}
	
	public void SplashScreenOnGUI()
	{
		if(Time.time >= m_fStartTime && Time.time <= m_fEndTime)
		{
			m_actualColor = Color.white;

			// Check start/finish fade
			if(Time.time <= m_fStartTime + m_fEnterFadeTime)
			{
				startingInterpolator.Update(Time.time);
				m_actualColor = startingInterpolator.CurrentValue;
			}
			else if(Time.time >= m_fEndTime - m_fExitFadeTime)
			{
				endingInterpolator.Update(Time.time);
				m_actualColor = endingInterpolator.CurrentValue;
			}

			// GUI.color tints the texture draws that follow; it is set back to white afterwards.
			GUI.color = m_actualColor;
            m_texture.UpdateAndDraw(CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_SCREENCENTER), false, false);
			
			// Show beta warning
			if(null != m_rWarningTexture)
			{
				m_rWarningTexture.UpdateAndDraw(CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_SCREENCENTER) +
				                                CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_WARNING_BETA_OFFSET), false, false);
			}
			
			GUI.color = Color.white;
		}
	}
}
