/*
 * Shows an animated hint texture that slides in a loop between the HUD's selected and total smell
 * markers. Update keeps the hint visible only while the smell bar is not sliding and no path touch
 * is active, restarting the slide whenever a slide of the bar ends. When m_bDisableOnTouch is set,
 * the first time the hint is hidden it also turns itself off, after which Update and OnGUI do
 * nothing until Enable is set again.
 */
using UnityEngine;

public class CM_UndoHint
{
    private CM_Level m_rGameLevel;

    /// <summary>
    /// Becomes true again only in Initialize, which Update calls when a smell-bar slide ends.
    /// </summary>
    private bool m_bIsVisible = true;

    private bool m_bWasSliding;
    private bool m_bEnable;
    private bool m_bDisableOnTouch = true;

    private CM_GUITexture m_rHintTexture;
    private CM_Vector3Interpolator m_rPositionInterpolator;

    public CM_UndoHint(CM_Level rGameLevel, bool bDisableOnTouch)
    {
        m_rGameLevel = rGameLevel;
        Enable = true;
        m_rHintTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HINT_PRESSBUTTON] + "_13");
        m_rPositionInterpolator = new CM_Vector3Interpolator(CM_IntMethod.InterpolatorType.IT_UNDO_SLIDE_HINT);
        m_bDisableOnTouch = bDisableOnTouch;
    }

    public bool Enable { get { return m_bEnable; } set { m_bEnable = value; } }

    public void Initialize()
    {
        m_bIsVisible = true;
        Vector3 vNewPosition = Vector3.zero;
        Vector3 vOldPosition = Vector3.zero;
        if (CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT)
        {
            // Marker positions are shifted by half the screen size and offset by the texture size;
            // for example, marker x 600 on a 1000-wide screen with a 64-wide texture gives 600 -
            // 500 + 64 = 164.
            vNewPosition.x = m_rGameLevel.LevelHUD.SelectedSmellMarkerPosition.x - CM_Utils.ScreenWidth * 0.5f + m_rHintTexture.ScaledTextureSize.x;
            vNewPosition.y = m_rGameLevel.LevelHUD.SelectedSmellMarkerPosition.y - CM_Utils.ScreenHeight * 0.5f - m_rHintTexture.ScaledTextureSize.y * 0.3f;
            vOldPosition.x = m_rGameLevel.LevelHUD.TotalSmellMarkerPosition.x - CM_Utils.ScreenWidth * 0.5f + m_rHintTexture.ScaledTextureSize.x;
            vOldPosition.y = m_rGameLevel.LevelHUD.TotalSmellMarkerPosition.y - CM_Utils.ScreenHeight * 0.5f - m_rHintTexture.ScaledTextureSize.y * 0.3f;
        }
        else
        {
            vNewPosition.x = m_rGameLevel.LevelHUD.SelectedSmellMarkerPosition.x - CM_Utils.ScreenWidth * 0.5f + m_rHintTexture.ScaledTextureSize.x * 0.2f;
            vNewPosition.y = m_rGameLevel.LevelHUD.SelectedSmellMarkerPosition.y - CM_Utils.ScreenHeight * 0.5f;
            vOldPosition.x = m_rGameLevel.LevelHUD.TotalSmellMarkerPosition.x - CM_Utils.ScreenWidth * 0.5f + m_rHintTexture.ScaledTextureSize.x * 0.2f;
            vOldPosition.y = m_rGameLevel.LevelHUD.TotalSmellMarkerPosition.y - CM_Utils.ScreenHeight * 0.5f;
        }
        // Loops every 5 seconds of fixed time between the selected and total marker positions.
        m_rPositionInterpolator.SetInterpolationValues(vNewPosition, vOldPosition, Time.fixedTime, Time.fixedTime + 5.0f, CM_IntMethod.Options.OPT_LOOP);
    }

    public void Update()
    {
        if (Enable)
        {
            if (!m_rGameLevel.LevelHUD.SmellBarIsSliding)
            {
                // A slide that just ended may have moved the markers, so the positions and the
                // loop restart.
                if (m_bWasSliding)
                {
                    Initialize();
                }
                m_rPositionInterpolator.Update(Time.fixedTime);
            }
            else
            {
                m_bIsVisible = false;
            }
            // Any active touch on the path also hides the hint, even when the bar is not sliding.
            if (m_rGameLevel.PathManager.TouchState != CM_PathManager.TouchMode.MODE_NOTOUCH)
            {
                m_bIsVisible = false;
            }

            // Once hidden with m_bDisableOnTouch set, the hint turns off for good unless Enable is
            // set again.
            if(!m_bIsVisible && m_bDisableOnTouch)
            {
                Enable = false;
            }

            m_bWasSliding = m_rGameLevel.LevelHUD.SmellBarIsSliding;
        }
    }

    public void OnGUI()
    {
        if (Enable && m_bIsVisible)
        {
            // Only the x and y of the interpolated position are used.
            m_rHintTexture.UpdateAndDraw(new Vector2(m_rPositionInterpolator.CurrentValue.x, m_rPositionInterpolator.CurrentValue.y), false, true);
        }
    }
}
