/*
 * Main-menu confirmation page for leaving the game. No, or Escape, sends the main-menu message to
 * the managing handler, and Yes quits the application. The page draws inside a group shifted by
 * the caller's x position and faded by its alpha, and it ignores input while the main menu is
 * transitioning.
 */
using UnityEngine;
using System;

public class CM_QuitPage : CM_Page 
{
    #region  Enums
    public enum MenuButtonsName
    {
        NAME_NONE = -1,

        NAME_NO = 0,
        NAME_YES
    }
    #endregion

    CM_GUITexture               m_QuitExitTexture;

    /// <summary>
    /// No carries MSGID_MAINMENU_MAIN, the same message the Escape check sends, and its gamepad
    /// binding is GB_BACK.
    /// </summary>
    public CM_QuitPage(CM_MessageHandler managerMessageHandler) : base(CM_Page.MenuPages.MENUPAGE_QUIT, -1, managerMessageHandler)
    { 
        // Textures
        m_QuitExitTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_QUIT_EXIT]);

        // Buttons
        m_vPageButtons.Add(new CM_GUIButton((int)MenuButtonsName.NAME_NO,
                                            CM_GUIButton.Type.TYPE_ONRELEASE,
                                            (int)(MessageID.MSGID_MAINMENU_MAIN),
                                            CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
                                            CM_GUILayouts.GUIComponentNames.NAME_QUIT_NO,
                                            CM_GUILayouts.GUITriggerNames.TRIGGER_QUIT_YESNO,
                                            CM_Utils.TextureId.TEXTUREID_QUIT_NO,
                                            CM_InputManager.GPButtonName.GB_BACK));
        
        // Yes has message id -1, which is never sent; PageOnGUI handles this button by calling
        // Application.Quit directly.
        m_vPageButtons.Add(new CM_GUIButton((int)MenuButtonsName.NAME_YES,
                                            CM_GUIButton.Type.TYPE_ONRELEASE,
                                            -1,
                                            CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
                                            CM_GUILayouts.GUIComponentNames.NAME_QUIT_YES,
                                            CM_GUILayouts.GUITriggerNames.TRIGGER_QUIT_YESNO,
                                            CM_Utils.TextureId.TEXTUREID_QUIT_YES,
                                            CM_InputManager.GPButtonName.GB_SELECT));
    }
    
    public override void PageOnGUI(float iActualXPos, float fAlpha)
    {
        GUI.color = new Color(1.0f, 1.0f, 1.0f, fAlpha);
        // The group makes every layout position below relative to iActualXPos, so changing that
        // value slides the whole page; the EndGroup at the end must close it.
        GUI.BeginGroup(new Rect(iActualXPos, 0, CM_Utils.ScreenWidth, CM_Utils.ScreenHeight));
        
        // Exit from application
        m_QuitExitTexture.UpdateAndDraw(CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_QUIT_EXIT), false, true);

		foreach(CM_GUIComponent p_GUIComponent in m_vPageButtons)
		{
            // Both buttons are always ON; nothing here disables them.
            p_GUIComponent.CurrentState = CM_GUIComponent.States.STATE_ON;
            
            p_GUIComponent.UpdateValue();

            // Take action when button is pressed
            if((CM_GUIComponent.Values.VALUE_ACTIVE == p_GUIComponent.CurrentValue) && (!m_rMainMenuhandler.IsTransitioning))
            {
                switch((MenuButtonsName)p_GUIComponent.Name)
                {
                    case(MenuButtonsName.NAME_NO):
                    {
                        m_myMessageHandler.SendMessage(m_managerMessageHandler, new CM_BaseMessage((MessageID)p_GUIComponent.MessageId, m_myMessageHandler));
                        break;
                    }
                    case(MenuButtonsName.NAME_YES):
                    {
                        // Application.Quit has no effect when running in the Unity editor.
                        Application.Quit();
                        break;
                    }
                }
            }
		}

        // Check back button pressed
        if(Input.GetKeyDown(KeyCode.Escape) && !m_rMainMenuhandler.IsTransitioning)
        {
            // Escape acts exactly like the No button.
            m_myMessageHandler.SendMessage(m_managerMessageHandler, new CM_BaseMessage(MessageID.MSGID_MAINMENU_MAIN, m_myMessageHandler));
        }

        GUI.EndGroup();
        GUI.color = Color.white;
    }
}
