/*
 * Shows a modal offer to buy the full version, made of a dimmed backdrop, a balloon,
 * language-specific text and two buttons. Callers switch it with Enable and call OnGUI on each GUI
 * pass; nothing is drawn while it is off. Releasing Escape, Cancel or Purchase each switch it off,
 * and Purchase also asks the game config to buy the full version.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CM_FullVersionPopup
{
	private bool m_bEnable;
	
	private Rect m_fullscreenRect = new Rect ( 0.0f, 0.0f, 0.0f, 0.0f );
	
	private CM_GUITexture m_rDimTexture;
	private CM_GUITexture m_rPopupTexture;
	private CM_GUITexture m_rTextTexture;
	
	private Vector2 m_vScreenCenterPos = Vector2.zero;
	private Vector2 m_vTextPos = Vector2.zero;
	
	private List< CM_GUIButton > m_vIAPButtons = new List< CM_GUIButton > ( 2 );
	
	public CM_FullVersionPopup ()
	{
		m_bEnable = false;
		
		m_rDimTexture = new CM_GUITexture ( CM_Utils.m_sdictTextureNames [ CM_Utils.TextureId.TEXTUREID_PAUSE_DIMSCREEN ] );
		m_rPopupTexture = new CM_GUITexture ( CM_Utils.m_sdictTextureNames [ CM_Utils.TextureId.TEXTUREID_IAP_FULLVERSION_BALLOON ] );
		// The current language suffix is appended to the texture name, so each language needs its
		// own text texture.
		m_rTextTexture = new CM_GUITexture ( CM_Utils.m_sdictTextureNames [ CM_Utils.TextureId.TEXTUREID_IAP_TEXT ] + CM_Utils.GetLanguageSuffix () );
		
		m_vScreenCenterPos = CM_GUILayouts.GetScaledComponentPosition ( CM_GUILayouts.GUIComponentNames.NAME_SCREENCENTER );
		m_vTextPos = CM_GUILayouts.GetScaledComponentPosition ( CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_IAPTEXT );
		
		// The backdrop starts at the scaled screen-centre point rather than at zero and spans
		// screen width by landscape height.
		m_fullscreenRect = new Rect ( CM_GUILayouts.GetScaledComponentPosition ( CM_GUILayouts.GUIComponentNames.NAME_SCREENCENTER ).x, CM_GUILayouts.GetScaledComponentPosition ( CM_GUILayouts.GUIComponentNames.NAME_SCREENCENTER ).y, CM_Utils.ScreenWidth, CM_Utils.LandscapeHeight );
		
		// Cancel is bound to the gamepad back button and purchase to select; their Name values are
		// the enum entries matched in OnGUI.
		m_vIAPButtons.Add ( new CM_GUIButton ( (int)MenuButtonsName.NAME_IAP_CANCEL, CM_GUIButton.Type.TYPE_ONRELEASE, -1, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_IAP_CANCEL, CM_GUILayouts.GUITriggerNames.TRIGGER_QUIT_YESNO, CM_Utils.TextureId.TEXTUREID_QUIT_NO, CM_InputManager.GPButtonName.GB_BACK ) );
		m_vIAPButtons.Add ( new CM_GUIButton ( (int)MenuButtonsName.NAME_IAP_PURCHASE, CM_GUIButton.Type.TYPE_ONRELEASE, -1, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_IAP_PURCHASE, CM_GUILayouts.GUITriggerNames.TRIGGER_QUIT_YESNO, CM_Utils.TextureId.TEXTUREID_QUIT_YES, CM_InputManager.GPButtonName.GB_SELECT ) );
	}
	
	public bool Enable
	{
		get { return m_bEnable; }
		set { m_bEnable = value; }
	}
	
	public void OnGUI ()
	{
		if ( Enable )
		{		
			// Escape is checked on key release, and the frame that closes the popup draws nothing.
			if ( Input.GetKeyUp ( KeyCode.Escape ) == true )
			{
				Enable = false;
			}
			else
			{
				GUI.BeginGroup(new Rect(0, 0, CM_Utils.ScreenWidth, CM_Utils.ScreenHeight));
				
				if( m_bEnable )
				{
					// The backdrop is drawn at 0.8 alpha, then white is restored so the balloon
					// and text are opaque.
					GUI.color = new Color ( 1, 1, 1, 0.8f);

					m_rDimTexture.UpdateAndDrawWithCustomCoords ( m_fullscreenRect, new Rect ( 0, 0, 1, 1 ), false, true );
					
					GUI.color = Color.white;
					
					m_rPopupTexture.UpdateAndDraw ( m_vScreenCenterPos, false, true );
					
					m_rTextTexture.UpdateAndDraw ( m_vTextPos, false, true );
					
					foreach(CM_GUIButton currentButton in m_vIAPButtons)
					{
						currentButton.CurrentState = CM_GUIComponent.States.STATE_ON;
												
						currentButton.UpdateValue ();
						
						if ( currentButton.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE )
						{
							switch ( ( MenuButtonsName ) currentButton.Name )
							{
								case MenuButtonsName.NAME_IAP_CANCEL:
									Enable = false;
									// After cancelling, the gamepad back button is marked as
									// processed; the purchase branch does not do this for select.
									CM_InputManager.SetGamepadButtonProcessed(CM_InputManager.GPButtonName.GB_BACK);
									break;
									
								case MenuButtonsName.NAME_IAP_PURCHASE:
									Enable = false;
									// The popup is switched off before the purchase is started.
									CM_GameConfig.Instance().PurchaseFullVersion();
									break;		
							}
						}
					}
				}
				
				GUI.EndGroup();
		
				// Resetting the colour keeps later GUI drawing from inheriting a tint.
				GUI.color = Color.white;
			}
		}
	}
	
	public enum MenuButtonsName
	{
		NAME_NONE = -1,
		NAME_IAP_CANCEL,
		NAME_IAP_PURCHASE
	}
}
