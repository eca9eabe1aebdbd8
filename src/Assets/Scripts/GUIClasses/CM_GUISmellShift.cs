using UnityEngine;

// SmellShift HUD button of the platforms without keyboard: while it is held the HUD reports SmellShiftPressed, and
// CM_PathManager draws and traces strong smell (the Shift key of the keyboard platforms).
public class CM_GUISmellShift : CM_GUIComponent
{
	private CM_GUIButton m_rButton;
	private bool m_bOldPressed;

	// rPathManager: the path manager reads the shift back through CM_LevelHUD.SmellShiftPressed
	public CM_GUISmellShift( int eButtonName, int eMessageId, CM_Utils.SFXId eSoundFX, CM_PathManager rPathManager )
		: base( eButtonName, eMessageId, eSoundFX )
	{
		// The sound is played here on the press only: a hold button would repeat it every frame
		m_rButton = new CM_GUIButton( eButtonName,
									  CM_GUIButton.Type.TYPE_ONPRESSANDHOLD,
									  eMessageId,
									  CM_Utils.SFXId.SFX_NONE,
									  CM_GUILayouts.GUIComponentNames.NAME_HUD_SMELLSHIFT,
									  CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_SMELLSHIFT,
									  CM_Utils.TextureId.TEXTUREID_HUD_SMELLSHIFT,
									  CM_InputManager.GPButtonName.GB_TRACE );
		m_bOldPressed = false;
	}

	public override void Init()
	{
		m_rButton.Init();
		m_bOldPressed = false;
	}// !Init()

	public override void UpdateValue()
	{
		m_rButton.CurrentState = m_eCurrentState;
		m_rButton.UpdateValue();
		m_CurrentValue = m_rButton.CurrentValue;

		bool bPressed = ( m_CurrentValue == Values.VALUE_ACTIVE );
		if ( bPressed && !m_bOldPressed && m_eSoundFX != CM_Utils.SFXId.SFX_NONE )
		{
			CM_AudioManager.Instance.PlaySoundAtPoint( m_eSoundFX, Vector3.zero );
		}
		m_bOldPressed = bPressed;
	}// !UpdateValue()
}// !CM_GUISmellShift
