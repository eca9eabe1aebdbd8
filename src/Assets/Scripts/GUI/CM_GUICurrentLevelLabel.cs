/*
 * Draws the in-game HUD badge that names the current level as "Level W-N": a background texture
 * with a centred text label, which can fade through a float interpolator. The constructor builds
 * the label text once, from the app data's current world and level. UpdateValue is then called
 * each GUI frame and draws only while CurrentState is STATE_ON. Until SetInterpolatorValues is
 * called the badge is fully opaque; after that, its alpha follows the interpolator over the given
 * time window.
 */
using UnityEngine;

public class CM_GUICurrentLevelLabel : CM_GUIComponent
{
    public CM_GUICurrentLevelLabel(int eButtonName)
        : base(eButtonName)
    {
        m_currentLevelFont = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_HUD_CURRENTLEVEL, CM_FontManager.FontColor.FONTCOLOR_WHITE, TextAnchor.MiddleCenter);
        m_currentLevelBackgroundPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_CURRENTLEVEL_BACKGROUND);
        m_currentLevelTextRect = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_HUD_CURRENTLEVEL_TEXT);
        m_rCurrentLevelBackgroundTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_CURRENT_LEVEL]);

        m_currLevFadeOutInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT);

        // Get Current Level Name formatted like "Level N-X"
        int iWorldId = CM_AppDataManager.Instance().CurrentWorld;
        int iLevelId = CM_AppDataManager.Instance().CurrentLevel;
        // N starts at 1 and adds one for each earlier level in the world that is not
        // TYPE_INVISIBLE. For example, in world 0 at level index 3 with index 1 invisible, indices
        // 0 and 2 each add one, which gives "Level 1-3".
        int iFormattedLevelId = 1;
        for (int i = 0; i < iLevelId; ++i)
        {
            if (CM_SceneData.m_WorldsLevelsData[iWorldId][i].m_LevelType != LevelType.TYPE_INVISIBLE)
            {
                iFormattedLevelId += 1;
            }
        }
        m_strCurrentLevelLabel = "Level " + (iWorldId + 1) + "-" + iFormattedLevelId;
    }

    public bool IsInterpolatorAlreadySet
    {
        get { return m_bInterpolatorSet; }
    }

    public override void UpdateValue()
    {
        // The interpolator is advanced against Time.time on every call, whatever the state, so the
        // fade timeline keeps running while the badge is hidden.
        m_currLevFadeOutInterpolator.Update(Time.time);

        if (CurrentState == States.STATE_ON)
        {
            float fAlpha = 0.0f;
            if (m_bInterpolatorSet)
            {
                fAlpha = m_currLevFadeOutInterpolator.CurrentValue;
            }
            else
            {
                fAlpha = 1.0f;
            }

            GUI.color = new Color(1.0f, 1.0f, 1.0f, fAlpha);
            m_rCurrentLevelBackgroundTexture.UpdateAndDraw(m_currentLevelBackgroundPos, false, true);

            // The text uses double the background alpha, so a background alpha of 0.4 draws the
            // label at 0.8. GUI.color is reset to white afterwards so that later GUI drawing is
            // not tinted.
            GUI.color = new Color(1.0f, 1.0f, 1.0f, fAlpha * 2.0f);
            GUI.Label(m_currentLevelTextRect, m_strCurrentLevelLabel, m_currentLevelFont);
            GUI.color = Color.white;
        }
    }

    public void SetInterpolatorValues(float fAlphaFrom, float fAlphaTo, float fTimeStart, float fTimeEnd)
    {
        m_currLevFadeOutInterpolator.SetInterpolationValues(fAlphaFrom, fAlphaTo, fTimeStart, fTimeEnd, CM_IntMethod.Options.OPT_NONE);
        m_bInterpolatorSet = true;
    }

    private string m_strCurrentLevelLabel = string.Empty;
    CM_FloatInterpolator m_currLevFadeOutInterpolator = null;
    CM_GUITexture m_rCurrentLevelBackgroundTexture = null;
    bool m_bInterpolatorSet = false;

    Vector2 m_currentLevelBackgroundPos;
    Rect m_currentLevelTextRect;
    GUIStyle m_currentLevelFont;
}
