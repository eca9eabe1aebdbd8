/*
 * Draws a credits page holding one name-list texture and one back button, faded by an alpha and
 * shifted sideways by the x offset the caller passes. Pressing the button or Escape sends a
 * message to the manager's handler, but only while the main menu handler reports no transition.
 */
using UnityEngine;
using System;

public class CM_CreditsPage : CM_Page
{
	private Vector2 m_vCreditsTexturePos;
	
	private CM_GUITexture m_textureCredits;	
	
	public CM_CreditsPage ( CM_MessageHandler managerMessageHandler ) : base ( CM_Page.MenuPages.MENUPAGE_CREDITS, 1, managerMessageHandler )
	{
		m_vCreditsTexturePos = CM_GUILayouts.GetScaledComponentPosition ( CM_GUILayouts.GUIComponentNames.NAME_CREDITS_CREDITS );
		
		m_textureCredits = new CM_GUITexture ( CM_Utils.m_sdictTextureNames [ CM_Utils.TextureId.TEXTUREID_CREDITS_NAMELIST ] );
		
		m_vPageButtons.Add ( new CM_GUIButton ( (int)MenuButtonsName.NAME_MENU, CM_GUIButton.Type.TYPE_ONRELEASE, 41, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_BACK, CM_GUILayouts.GUITriggerNames.TRIGGER_CREDITS_BACK, CM_Utils.TextureId.TEXTUREID_LEVELS_MENU, CM_InputManager.GPButtonName.GB_BACK ) );
	}

	public override void PageOnGUI(float iActualXPos, float fAlpha)
	{
		// The alpha tints everything drawn until the colour is reset to white at the end.
		GUI.color = new Color ( 1, 1, 1, fAlpha);
		
		// Drawing inside the group is offset by iActualXPos, so the page can be drawn partly off
		// screen.
		GUI.BeginGroup(new Rect(iActualXPos, 0, CM_Utils.ScreenWidth, CM_Utils.ScreenHeight));
		
		m_textureCredits.UpdateAndDraw ( m_vCreditsTexturePos, false, false );
		
		foreach(CM_GUIButton currentButton in m_vPageButtons)
		{
			// The state is forced on each pass before the button is read.
			currentButton.CurrentState = CM_GUIComponent.States.STATE_ON;
			
			currentButton.UpdateValue ();
			
			// Skipping while transitioning avoids sending a second message as the page changes.
			if ( currentButton.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE && !m_rMainMenuhandler.IsTransitioning )
			{
				m_myMessageHandler.SendMessage ( m_managerMessageHandler, new CM_BaseMessage ( (MessageID)currentButton.MessageId, m_myMessageHandler ) );
			}
		}
		
		// Escape sends the main-menu message directly instead of going through the button.
		if (Input.GetKeyDown(KeyCode.Escape) && !m_rMainMenuhandler.IsTransitioning)
		{
			m_myMessageHandler.SendMessage ( m_managerMessageHandler, new CM_BaseMessage ( MessageID.MSGID_MAINMENU_MAIN, m_myMessageHandler ) );
		}

		GUI.EndGroup();
		
		GUI.color = Color.white;
	}
	
	public enum MenuButtonsName
	{
		NAME_NONE = -1,
		NAME_MENU = 0
	}
}
