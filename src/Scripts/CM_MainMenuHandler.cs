/*
 * Runs a paged main menu as a Unity component. Awake loads textures, builds the page list and a
 * table of (current page, message, destination page) transitions, and gives every page one shared
 * message handler. Start picks the first page and chooses between flagging a rate prompt and
 * showing ads. FixedUpdate matches incoming messages against the table for the current page and
 * calls RequestPageToShow, which moves the current page into the outgoing slot and arms four
 * interpolators, then advances them. OnGUI draws both pages with the interpolated offset and
 * alpha, and drops the outgoing page once every interpolator has finished.
 */
using UnityEngine;
using System.Collections.Generic;

public class CM_MainMenuHandler : MonoBehaviour
{
	//DATA
	private List<CM_Page> m_vListOfPages = new List<CM_Page>();
	/// <summary>
	/// Scanned in full on each FixedUpdate that has messages, so several entries may fire in one
	/// step.
	/// </summary>
	private List<PageTransitionMap> m_vListOfPageTransitionMap = new List<PageTransitionMap>();
	
	/// <summary>
	/// The same instance goes to each page's constructor and is polled in FixedUpdate; OnDestroy
	/// removes it from the dispatcher.
	/// </summary>
	protected CM_MessageHandler m_rMyMessageHandler;
	
	//GUI
	private CM_Page m_rCurrentPage;
	/// <summary>
	/// Page sliding out; OnGUI keeps drawing it until IsTransitioning turns false, then sets it to
	/// null.
	/// </summary>
	private CM_Page m_rPageToRemove;
	/// <summary>
	/// Whole transition in seconds: the outgoing page animates for the first 0.15 s and the
	/// incoming page for the next 0.15 s.
	/// </summary>
	private readonly float m_fTransitionTime = 0.3f;
	
	/// <summary>
	/// The outgoing page uses ease-in curves and the incoming page uses ease-out curves.
	/// </summary>
	private CM_FloatInterpolator m_rToRemovePositionInterpolator = new CM_FloatInterpolator (CM_IntMethod.InterpolatorType.IT_QUAD_EASE_IN);
	private CM_FloatInterpolator m_rCurrentPositionInterpolator = new CM_FloatInterpolator (CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT);
	private CM_FloatInterpolator m_rToRemoveAlphaInterpolator = new CM_FloatInterpolator (CM_IntMethod.InterpolatorType.IT_QUAD_EASE_IN);
	private CM_FloatInterpolator m_rCurrentAlphaInterpolator = new CM_FloatInterpolator (CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT);
	
	private CM_Page.MenuPages m_eStartApplicationPage = CM_Page.MenuPages.MENUPAGE_MAIN;
	/// <summary>
	/// Start uses this page instead of m_eStartApplicationPage when the scene manager's last
	/// message was MSGID_SCENE_BACK.
	/// </summary>
	private CM_Page.MenuPages m_eFromGamePage = CM_Page.MenuPages.MENUPAGE_LEVELSELECTION;
	
	/// <summary>
	/// Set in Start when UniRate asks for a rating and exposed through ShowRatePrompt; nothing in
	/// this class resets it.
	/// </summary>
	private bool m_bShowRatePrompt;
	
	//STRUCT
	public struct PageTransitionMap
	{
		/// <summary>
		/// While eCurrentPage is shown, receiving message eKey requests ePageToGo.
		/// </summary>
		public CM_Page.MenuPages eCurrentPage;
		public MessageID eKey;
		public CM_Page.MenuPages ePageToGo;
		
		public PageTransitionMap (CM_Page.MenuPages iCurrentPage, MessageID iMessageId, CM_Page.MenuPages iPageToGo)
		{
			eCurrentPage = iCurrentPage;
			eKey = iMessageId;
			ePageToGo = iPageToGo;
		}
	}
	
	//PROPERTIES
	public bool ShowRatePrompt
	{
		get {return m_bShowRatePrompt; }
		set {m_bShowRatePrompt = value;}
	}
	/// <summary>
	/// True only while an outgoing page exists and at least one of the four interpolators has not
	/// finished.
	/// </summary>
	public bool IsTransitioning
	{
		get	
		{
			bool bIsTransitioning = false;
			if (m_rPageToRemove != null)
			{
				if (!m_rToRemovePositionInterpolator.Finished || 
					!m_rCurrentPositionInterpolator.Finished ||
					!m_rToRemoveAlphaInterpolator.Finished ||
					!m_rCurrentAlphaInterpolator.Finished)
				{
					bIsTransitioning = true;
				}
			}
			return bIsTransitioning;
		}
	}
	
	//OVERRIDE UNITY FUNCTIONS
	public void Awake ()
	{	
		m_rMyMessageHandler = new CM_MessageHandler();
		
		// Only the SPEN platform family loads this extra HUD texture.
		if (CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_SPEN)
		{
			CM_TextureManager.Instance.LoadTexture (CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGB_SPEN);
		}
		
		CM_TextureManager.Instance.LoadTexture (CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA);
		CM_TextureManager.Instance.LoadTexture (CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_UI_1);
		CM_TextureManager.Instance.LoadTexture (CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGB);
		CM_TextureManager.Instance.LoadTexture (CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA_1);
		CM_TextureManager.Instance.LoadTexture (CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA_2);
		
		CM_TextureManager.Instance.LoadTexture (CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_RATE_1);
		CM_TextureManager.Instance.LoadTexture (CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_RATE_2);

		CM_TextureManager.Instance.LoadTexture (CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_IAP);
		
		m_vListOfPages.Add (new CM_MainPage (m_rMyMessageHandler));
		if (!CM_GameConfig.Instance ().FreeVersion)
		{
			m_vListOfPages.Add (new CM_WorldSelectionPage (m_rMyMessageHandler));
		}
		m_vListOfPages.Add (new CM_LevelSelectionPage (m_rMyMessageHandler));
		m_vListOfPages.Add (new CM_CreditsPage (m_rMyMessageHandler));
		m_vListOfPages.Add (new CM_QuitPage (m_rMyMessageHandler));
		
		//Main
		if (CM_GameConfig.Instance().FreeVersion)
		{
			// In the free version Play goes straight to level selection, because no
			// world-selection page exists.
			m_vListOfPageTransitionMap.Add (new PageTransitionMap (CM_Page.MenuPages.MENUPAGE_MAIN, 
		                                                       MessageID.MSGID_MAINMENU_PLAY, CM_Page.MenuPages.MENUPAGE_LEVELSELECTION));
		}
		else
		{
			m_vListOfPageTransitionMap.Add (new PageTransitionMap (CM_Page.MenuPages.MENUPAGE_MAIN, 
		                                                       MessageID.MSGID_MAINMENU_PLAY, CM_Page.MenuPages.MENUPAGE_WORLDSELECTION));
		}
		
		m_vListOfPageTransitionMap.Add (new PageTransitionMap (CM_Page.MenuPages.MENUPAGE_MAIN, 
		                                                       MessageID.MSGID_MAINMENU_CREDITS, CM_Page.MenuPages.MENUPAGE_CREDITS));
		//Credits
		m_vListOfPageTransitionMap.Add (new PageTransitionMap (CM_Page.MenuPages.MENUPAGE_CREDITS,
		                                                       MessageID.MSGID_MAINMENU_MAIN, CM_Page.MenuPages.MENUPAGE_MAIN));
		
		//WorldSelection
		m_vListOfPageTransitionMap.Add (new PageTransitionMap (CM_Page.MenuPages.MENUPAGE_WORLDSELECTION,
		                                                       MessageID.MSGID_MAINMENU_MAIN, CM_Page.MenuPages.MENUPAGE_MAIN));
		// World-selection entries are added in every version, but in the free version they never
		// match, because that page never becomes current.
		m_vListOfPageTransitionMap.Add (new PageTransitionMap (CM_Page.MenuPages.MENUPAGE_WORLDSELECTION,
		                                                       MessageID.MSGID_MAINMENU_WORLD_SELECTED, CM_Page.MenuPages.MENUPAGE_LEVELSELECTION));
		
		//LevelSelection
		if (CM_GameConfig.Instance().FreeVersion)
		{
			m_vListOfPageTransitionMap.Add (new PageTransitionMap (CM_Page.MenuPages.MENUPAGE_LEVELSELECTION, 
		                                                       MessageID.MSGID_MAINMENU_MAIN, CM_Page.MenuPages.MENUPAGE_MAIN));
		}
		else
		{
			// In the full version, Back from level selection returns to world selection rather
			// than to the main page.
			m_vListOfPageTransitionMap.Add (new PageTransitionMap (CM_Page.MenuPages.MENUPAGE_LEVELSELECTION, 
	                                                       MessageID.MSGID_MAINMENU_WORLDSELECTION, CM_Page.MenuPages.MENUPAGE_WORLDSELECTION));
		}
		
		//EXIT
		m_vListOfPageTransitionMap.Add (new PageTransitionMap (CM_Page.MenuPages.MENUPAGE_MAIN, 
		                                                       MessageID.MSGID_MAINMENU_QUIT, CM_Page.MenuPages.MENUPAGE_QUIT));
		m_vListOfPageTransitionMap.Add (new PageTransitionMap (CM_Page.MenuPages.MENUPAGE_QUIT,
		                                                       MessageID.MSGID_MAINMENU_MAIN, CM_Page.MenuPages.MENUPAGE_MAIN));

		//INITIALIZE VARIABLES
		m_rCurrentPage = null; 
		m_rPageToRemove = null;
		
		// Sets resting values with start and end times of 0: both pages sit at offset 0, the
		// outgoing alpha targets 0 and the incoming alpha targets 1.
		m_rToRemovePositionInterpolator.SetInterpolationValues (0.0f, 0.0f, 0f, 0f, CM_IntMethod.Options.OPT_NONE);
		m_rToRemoveAlphaInterpolator.SetInterpolationValues (1.0f, 0.0f, 0f, 0f, CM_IntMethod.Options.OPT_NONE);
		m_rCurrentPositionInterpolator.SetInterpolationValues (0.0f, 0.0f, 0f, 0f, CM_IntMethod.Options.OPT_NONE);
		m_rCurrentAlphaInterpolator.SetInterpolationValues (0.0f, 1.0f, 0f, 0f, CM_IntMethod.Options.OPT_NONE);
	}
	
	public void Start ()
	{
		CM_Page.MenuPages eStartPage = m_eStartApplicationPage;
		
		GameObject rGameObject = GameObject.Find (CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
		if (rGameObject != null)
		{
			CM_SceneManager rScene = rGameObject.GetComponent<CM_SceneManager>();
			// A scene manager whose last message was MSGID_SCENE_BACK opens the menu on
			// m_eFromGamePage; if no scene manager is found, the main page is used.
			eStartPage = (rScene.LastMessage == MessageID.MSGID_SCENE_BACK ? m_eFromGamePage : eStartPage);
		}
		else if (Debug.isDebugBuild)
		{
			Debug.LogWarning ("CM_MainMenuHandler.Start: attenzione CM_SceneManager non trovato!");
		}
		
		// BETA
		GameObject rWarningBeta =  GameObject.Find (CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_WARNINGBETA]);
		if (rWarningBeta != null) 
		{
			// The beta warning object is shown exactly when IsBeta is set.
			if (CM_GameConfig.Instance().IsBeta)
			{
				rWarningBeta.SetActive(true);
			}
			else
			{
				rWarningBeta.SetActive(false);
			}
		}
		
		m_rCurrentPage = null;
		foreach (CM_Page rPage in m_vListOfPages)
		{
			if (rPage.PageId == eStartPage)
			{
				m_rCurrentPage = rPage;
				// Init(true) is used for the start page, while RequestPageToShow calls Init(false)
				// on later pages.
				m_rCurrentPage.Init(true);
				break;
			}
		}
		
		// The rate prompt and ads exclude each other: ads are shown only when UniRate is absent or
		// declines to prompt.
		if (UniRate.Instance != null && UniRate.Instance.ShouldPromptForRating())
		{
			m_bShowRatePrompt = true;
		}
		else
		{
			if(CM_ChartBoostPlugin.Instance() != null) CM_ChartBoostPlugin.Instance().ShowAds();
		}
		
		Vector3 vCenter = new Vector3 (CM_Utils.ScreenWidth * 0.5f, CM_Utils.ScreenHeight * 0.5f, 0f);
		Vector3 vGamepadPointerOffset = new Vector3 (200f, -200f, 0f);
		// Places the pointer at the screen centre plus (200, -200); on a 1280x720 screen that is
		// (840, 160).
		CM_InputManager.InitializeGamepadPointer(vCenter + vGamepadPointerOffset);
	}
	
	public void OnEnable ()
	{
	}
	
	public void OnDestroy ()
	{
		//Disregistro eventi!
		m_rMyMessageHandler.RemoveFromDispatcher();
		
		foreach (CM_Page rPage in m_vListOfPages)
		{
			rPage.ClearForDestruction();
		}
	}
	
	public void OnGUI ()
	{
		GUI.depth = (int)CM_Utils.GUIDepth.GUI_MAINMENUPAGE;

		if (m_rCurrentPage != null)
		{
			// The incoming page is drawn first and the outgoing page after it, so in the same
			// OnGUI pass the outgoing page paints over it.
			m_rCurrentPage.PageOnGUI (m_rCurrentPositionInterpolator.CurrentValue, m_rCurrentAlphaInterpolator.CurrentValue);
		}

		if (m_rPageToRemove != null)
		{
			m_rPageToRemove.PageOnGUI (m_rToRemovePositionInterpolator.CurrentValue, m_rToRemoveAlphaInterpolator.CurrentValue);
			// eliminiamo la pagina solo a transizione finita
			if (!IsTransitioning)
			{
				m_rPageToRemove = null;
			}
		}
	}
	
	public void FixedUpdate()
	{
		// RequestPageToShow replaces m_rCurrentPage inside this loop, so later entries are
		// compared against the new page.
		if (m_rMyMessageHandler.HasMessages == true)
		{
			for (int i = 0; i < m_vListOfPageTransitionMap.Count; i++)
			{
				if (m_vListOfPageTransitionMap[i].eCurrentPage == m_rCurrentPage.PageId)
				{
					if (m_rMyMessageHandler.ReceivedMessageWithID (m_vListOfPageTransitionMap[i].eKey) != null)
					{
						RequestPageToShow(m_vListOfPageTransitionMap[i].ePageToGo);
					}
				}
			}
		}
		
		// Uses Time.fixedTime, the same clock that RequestPageToShow uses for the start and end
		// times.
		m_rToRemovePositionInterpolator.Update (Time.fixedTime);
		m_rToRemoveAlphaInterpolator.Update (Time.fixedTime);
		m_rCurrentPositionInterpolator.Update (Time.fixedTime);
		m_rCurrentAlphaInterpolator.Update (Time.fixedTime);
	}
	
	//HELPER FUNCTION
	private int GetIndexFromMenuPage (CM_Page.MenuPages iMenuPage)
	{
		// Stays -1, with an error logged, when no page has the requested id.
		int iIndex = -1;
		
		for (int i = 0; i < m_vListOfPages.Count; i++)
		{
			if (m_vListOfPages[i].PageId == iMenuPage)
			{
				iIndex = i;
				break;
			}
		}
		
		if (iIndex == -1) {			
			Debug.LogError ("GetPageMapFromMenuPage: valore nullo @ " + Time.fixedTime);
		}
		
		return iIndex;
	}
	
	public void RequestPageToShow (CM_Page.MenuPages iPageToShowNext)
	{
		// Asking for the page that is already shown logs a warning and leaves the pages and
		// interpolators as they are.
		if (m_rCurrentPage.PageId == iPageToShowNext)
		{
			Debug.LogWarning("RequestPageToShow: il menu richiesto Ã¨ uguale a quello correntemente visualizzato @ " + Time.fixedTime);
			return;
		}
		
		m_rPageToRemove = m_rCurrentPage;
		m_rCurrentPage = m_vListOfPages[GetIndexFromMenuPage (iPageToShowNext)];
		m_rCurrentPage.Init(false);
		
		//Check direction of animation
		
		int iCurrentDepth = m_rPageToRemove.Depth;
		int iNextDepth = m_rCurrentPage.Depth;
		// Moving to a deeper page gives -1. For example, going from depth 0 to depth 1 with
		// ScreenWidth 800 moves the outgoing page from 0 to -800 and brings the incoming page from
		// 800 to 0. Going back mirrors this.
		float fDirection = (iNextDepth > iCurrentDepth) ? -1f : 1f;
		// Example: at fixedTime 10 the outgoing page animates from 10 to 10.15 and the incoming
		// page from 10.15 to 10.3, so the two halves never overlap.
		float fMiddleTransitionTime = Time.fixedTime + (m_fTransitionTime*0.5f);
		float fEndTransitionTime = fMiddleTransitionTime + (m_fTransitionTime*0.5f);
		
		m_rToRemovePositionInterpolator.SetInterpolationValues (0.0f, CM_Utils.ScreenWidth * fDirection, 
		                                                        (Time.fixedTime), fMiddleTransitionTime, CM_IntMethod.Options.OPT_NONE);
		m_rToRemoveAlphaInterpolator.SetInterpolationValues (1f, 0.0f, 
		                                                     (Time.fixedTime), fMiddleTransitionTime, CM_IntMethod.Options.OPT_NONE);
		m_rCurrentPositionInterpolator.SetInterpolationValues (-CM_Utils.ScreenWidth * fDirection, 0.0f, 
		                                                       fMiddleTransitionTime, fEndTransitionTime, CM_IntMethod.Options.OPT_NONE);
		m_rCurrentAlphaInterpolator.SetInterpolationValues (0f, 1.0f, 
		                                                    fMiddleTransitionTime, fEndTransitionTime, CM_IntMethod.Options.OPT_NONE);
	}
}
