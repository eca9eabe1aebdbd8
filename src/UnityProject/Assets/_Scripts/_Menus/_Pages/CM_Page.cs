/*
 * Abstract base for a menu page that holds its enum id, a depth, a button list, its own message
 * handler and the manager's handler. The constructor finds the main menu handler in the scene,
 * subclasses draw through PageOnGUI, and ClearForDestruction releases the handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class CM_Page
{
	public enum MenuPages
	{
		/// <summary>
		/// NONE is -1, so the real pages count from 0.
		/// </summary>
		MENUPAGE_NONE = -1,
		MENUPAGE_SPLASHSCREEN,
		MENUPAGE_MAIN,
		MENUPAGE_WORLDSELECTION,
		MENUPAGE_LEVELSELECTION,
		MENUPAGE_CREDITS,
		MENUPAGE_QUIT
	};

	protected CM_MainMenuHandler m_rMainMenuhandler;
	private MenuPages 			m_ePageId	= MenuPages.MENUPAGE_NONE;
	protected List<CM_GUIButton>		m_vPageButtons = null;

	protected int				m_pageDepth;
	protected CM_MessageHandler	m_myMessageHandler;
	protected CM_MessageHandler	m_managerMessageHandler;
	
	public CM_Page ( MenuPages ePageId, int pageDepth, CM_MessageHandler managerMessageHandler )
	{
		m_vPageButtons = new List<CM_GUIButton>();
		m_ePageId = ePageId;
		m_pageDepth = pageDepth;
		m_myMessageHandler = new CM_MessageHandler();
		m_managerMessageHandler = managerMessageHandler;
		// The labelled object must already exist in the scene, or this lookup fails.
		m_rMainMenuhandler = GameObject.Find( CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_OBJECT_MAINMENUGUI ] ).GetComponent<CM_MainMenuHandler>();
	}
	
	public MenuPages PageId
	{
		get
		{
			return m_ePageId;
		}
	}

	public int Depth
	{
		get
		{
			return m_pageDepth;
		}
	}
	
	public virtual void Init( bool bInstantEnter )
	{
	}
	
	public abstract void PageOnGUI( float xPos, float fAlpha );

	public void ClearForDestruction()
	{
		m_myMessageHandler.RemoveFromDispatcher();
		// Only the reference is dropped; the manager's handler stays registered.
		m_managerMessageHandler = null;
	}
}
