using UnityEngine;
using System.Collections.Generic;

// Classe di gestione della pagina che permette all'utente di selezionare il livello da giocare
public class CM_LevelSelectionPage : CM_Page
{
	// enum dei bottoni nella pagina
	public enum MenuButtonsName
	{
		/// <summary>
		/// Each value is the button's Name as compared in PageOnGUI. NAME_NONE stays at -1 so that
		/// no button can match it.
		/// </summary>
		NAME_NONE	= -1,
		NAME_MENU,
		NAME_PREVPAGE,	// pulsante pagina precedente
		NAME_NEXTPAGE	// pulsante pagina successiva
	}
	
	// livello/i della pagina
	private const int m_iLevelsPerPage = 12;
	
	// mondo di cui mostrare i livelli
	private int m_iWorld;
	// pagina della lista dei livelli attualmente mostrata
	private int m_iCurrentPageToShow;
	// numero di colonne della lista dei livelli
	private int m_iNumOfCols = 3;

	// font e rect da usare per la scritta delle stelle totali
	private GUIStyle m_totalStarCountFont;
	private GUIStyle m_totalStarCountFontShadow;
	private Rect m_totalStarCountFontRect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
	private Rect m_totalStarCountFontShadowRect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
	// coordinate della texture delle stelle totali
	private Vector2 m_vTotalStarCountTexturePos = Vector2.zero;
	// texture delle stelle totali
	private CM_GUITexture m_rTotalStarCountTexture;
	
	// stato transizione tra due pagine della lista dei livelli
	private bool m_bIsTransitioning = false;
	// tempo della transizione tra due pagine della lista dei livelli
	private readonly float m_fTransitionTime = 0.25f;
	// tempo del fade alpha tra due pagine della lista dei livelli
	private readonly float m_fAlphaFadeTime = 0.25f;
	
	// coordinata x della pagina corrente
	private float m_fCurrentPageActualXPos;
	// coordinata x della prossima pagina
	private float m_fNextPageActualXPos;
	// interpolatore della coordinata x della pagina corrente
	private CM_FloatInterpolator m_CurrentPagePosInterpolator;
	// interpolatore della coordinata x della prossima pagina
	private CM_FloatInterpolator m_NextPagePosInterpolator;
	// interpolatore dell'alpha della pagina corrente
	private CM_FloatInterpolator m_CurrentPageAlphaInterpolator;
	// interpolatore dell'alpha della prossima pagina
	private CM_FloatInterpolator m_NextPageAlphaInterpolator;
	
	// pagina della lista dei livelli da mostrare alla fine della transizione tra due pagine
	private int m_iNextPageToShow = int.MinValue;
	// numero di record dei livelli/caselle da mostrare
	private int m_iNumOfLevelsRecords = int.MinValue;
	// numero di pagine della lista
	private int m_iNumOfPages = int.MinValue;
	
	// texture del punteggio totale
	private CM_GUITexture m_rTotalScoreTexture;
	// font e rect da usare per i punti totali (e rect)
	private GUIStyle m_totalScoreFont;
	private GUIStyle m_totalScoreFontShadow;
	private Rect m_rectTotalScoreFont = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
	private Rect m_rectTotalScoreFontShadow = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
	// coordinate della texture dei punteggi totali
	private Vector2 m_vTotalScoreTexturePos = Vector2.zero;

	// liste di liste dei bottoni per i livelli
	// ogni lista di liste contiene un'istanza di liste di bottoni per ogni mondo
	private List<List<CM_LevelButton>> m_vLevelButtonsPerWorld = new List<List<CM_LevelButton>>();
	/// <summary>
	/// Each world gets a parallel list whose button at index i is the same level as in
	/// m_vLevelButtonsPerWorld.
	/// </summary>
	private List<List<CM_LevelButton>> m_vLevelButtonsInNextPagePerWorld = new List<List<CM_LevelButton>>();

	// popup dell'offerta per la versione completa
	private CM_FullVersionPopup m_rIAPFullVersion;

	// costruttore
	public CM_LevelSelectionPage(CM_MessageHandler managerMessageHandler): base (MenuPages.MENUPAGE_LEVELSELECTION, 2, managerMessageHandler)
	{
		// devo creare un numero di colonne diverse in base all'orientamento
		if(CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_LANDSCAPE)
		{
			// Landscape lays a page out as 4 columns × 3 rows and portrait as 3 × 4. Both give the
			// 12 levels per page.
			m_iNumOfCols = 4;
		}
		
		// ricavo la posizione scalata della matrice dei bottoni dei livelli
		Vector2 vButtonMatrixPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_BUTTONSAREA);
		// ricavo la larghezza della matrice dei bottoni dei livelli
		float fMatrixWidth = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_AREAWIDTH).x;
		// calcolo la larghezza di ogni bottone
		float fButtonWidth = fMatrixWidth / (float)m_iNumOfCols;
		// calcolo l'altezza di ogni bottone (ho preso un 90% della larghezza per compensare la leggera schiacciata del bottone in altezza)
		float fButtonHeight = fButtonWidth * 0.9f;
		// The x position is an offset from the centre of the area. For example, with a width of
		// 600 and 3 columns, each button is 200 wide and the columns sit at x = -200, 0 and 200.
		if(CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_LANDSCAPE)
		{
			// Landscape buttons are flatter: their height is 75% of the width instead of 90%.
			fButtonHeight = fButtonWidth * 0.75f;
		}
		
		// ricavo il font della stella totali
		CM_FontManager.Fonts totalStarCountFontId = CM_FontManager.Fonts.FONT_DEFAULT;
		// sfrutto la distinzione del testo in portait e landscape
		if(CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_LANDSCAPE)
		{
			totalStarCountFontId = CM_FontManager.Fonts.FONT_LEVELSPAGE_UNLOCKEDBUTTON_LANDSCAPE; 
		}
		else
		{
			totalStarCountFontId = CM_FontManager.Fonts.FONT_MAINMENU_STARCOUNT;
		}
		
		m_totalStarCountFont = CM_FontManager.Instance().GetFont(totalStarCountFontId, CM_FontManager.FontColor.FONTCOLOR_WHITE, TextAnchor.MiddleCenter);
		m_totalStarCountFontShadow = CM_FontManager.Instance().GetFont(totalStarCountFontId, CM_FontManager.FontColor.FONTCOLOR_DARKBLUE, TextAnchor.MiddleCenter);
		m_totalStarCountFontRect = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_TOTALSTARCOUNT);
		m_totalStarCountFontShadowRect = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_TOTALSTARCOUNT_SHADOW);
		
		// ricavo il font dei punti
		CM_FontManager.Fonts totalScoreFontId = CM_FontManager.Fonts.FONT_DEFAULT;
		// sfrutto la distinzione del testo in portait e landscape
		if(CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_LANDSCAPE)
		{
			totalScoreFontId = CM_FontManager.Fonts.FONT_LEVELSPAGE_LOCKEDBUTTON_LANDSCAPE; 
		}
		else
		{
			totalScoreFontId = CM_FontManager.Fonts.FONT_MAINMENU_STARCOUNT;
		}
		
		// ricavo il font dei punti totali
		m_totalScoreFont = CM_FontManager.Instance().GetFont(totalScoreFontId, CM_FontManager.FontColor.FONTCOLOR_WHITE, TextAnchor.MiddleCenter);
		m_totalScoreFontShadow = CM_FontManager.Instance().GetFont(totalScoreFontId, CM_FontManager.FontColor.FONTCOLOR_DARKBLUE, TextAnchor.MiddleCenter);
		m_rectTotalScoreFont = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_LEVELSPAGE_TOTALSCORE);
		m_rectTotalScoreFontShadow = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_LEVELSPAGE_TOTALSCORE_SHADOW);
		
		// per ogni mondo creo la sua lista dei bottoni dei livelli
		for(	int iWorld = 0;
				iWorld < CM_AppDataManager.Instance().WorldsCount;
				iWorld++)
		{			
			// Both lists grow together, one entry per world. This is why Count-1 of the first list
			// also indexes the second one as the current world.
			m_vLevelButtonsPerWorld.Add(new List<CM_LevelButton>());
			// The second set of buttons holds the same levels and positions. It is used only to
			// draw the incoming page, so the interactive buttons of the current page are never
			// drawn twice in one frame.
			m_vLevelButtonsInNextPagePerWorld.Add(new List<CM_LevelButton>());
			
			// ricavo il numero dei livelli di questo mondo
			int iNumOfLevels = CM_AppDataManager.Instance().GetLevelsCount(iWorld);
			// calcolo il numero di pagine di questo mondo
			int iNumOfPagesInWorld = (int)Mathf.Ceil((float)iNumOfLevels / m_iLevelsPerPage);
			
			// variabile d'appoggio per scorrere i livelli
			int iCurrentLevel = 0;
			// variabile d'appoggio per scorrere solo i pulsanti visibili
			int iFirstLockedLevelToFind = 0;
			
			// per ogni pagina di questo mondo creo i pulsanti per i livelli
			for(	int iCurrentPage = 0;
					iCurrentPage < iNumOfPagesInWorld;
					iCurrentPage++)
			{
				// per ogni pulsante della pagina
				for(	int iCurrentButton = 0;
						iCurrentButton < m_iLevelsPerPage && iCurrentLevel < iNumOfLevels;
						iCurrentLevel++, iCurrentButton++)
				{
					// ricavo in quale riga deve andare
					int iRow = iCurrentButton / m_iNumOfCols;
					// ricavo in quale colonna deve andare
					int iCol = iCurrentButton % m_iNumOfCols;
					
					// calcolo la posizione per centrare il bottone nella propria colonna
					float fStartX = -fMatrixWidth * 0.5f + fButtonWidth * 0.5f + iCol * fButtonWidth;
					// calcolo la posizione per centrare il bottone nella propria riga
					float fStartY = vButtonMatrixPos.y + fButtonHeight * 0.5f + iRow * fButtonHeight;
					
					// ricavo la posizione x,y per il mio bottone
					Vector2 vButtonPos = new Vector2(fStartX, fStartY);
					
					// creo un bottone livello e lo aggiungo alla lista di bottoni
					m_vLevelButtonsPerWorld[m_vLevelButtonsPerWorld.Count-1].Add(new CM_LevelButton(	
						CM_SceneData.m_WorldsLevelsData[iWorld][iCurrentLevel].m_LevelType,
						iWorld,
						iCurrentLevel,
						iFirstLockedLevelToFind,
						vButtonPos));

					// creo lo stesso bottone anche per la pagina successiva
					m_vLevelButtonsInNextPagePerWorld[m_vLevelButtonsPerWorld.Count-1].Add(new CM_LevelButton(	
						CM_SceneData.m_WorldsLevelsData[iWorld][iCurrentLevel].m_LevelType,
						iWorld,
						iCurrentLevel,
						iFirstLockedLevelToFind,
						vButtonPos));
					
					// devo tenere conto dei pulsanti bloccati
					if( CM_SceneData.m_WorldsLevelsData[iWorld][iCurrentLevel].m_LevelType != LevelType.TYPE_INVISIBLE &&
						CM_SceneData.m_WorldsLevelsData[iWorld][iCurrentLevel].m_LevelType != LevelType.TYPE_NONE)
					{
						// This counts the levels before the next one that are neither invisible
						// nor none. The count runs across all pages of a world and restarts at 0
						// for each world.
						iFirstLockedLevelToFind++;
					}
				}
			}
		}
		
		// creo i bottoni di questa pagina
	
		// in versione free il bottone di uscita torna al menu principale, altrimenti alla selezione dei mondi
		MessageID whichMessageID = (CM_GameConfig.Instance().FreeVersion
		                            ? MessageID.MSGID_MAINMENU_MAIN
		                            : MessageID.MSGID_MAINMENU_WORLDSELECTION);
		
		// The back button's message depends on the version. The Escape handling below picks the
		// same targets.
		m_vPageButtons.Add(new CM_GUIButton(
				(int)MenuButtonsName.NAME_MENU, 
				CM_GUIButton.Type.TYPE_ONRELEASE,
				(int)whichMessageID,
				CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
				CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_BACK,
				CM_GUILayouts.GUITriggerNames.TRIGGER_LEVELSELECTION_BACK,
				CM_Utils.TextureId.TEXTUREID_LEVELS_MENU,
				CM_InputManager.GPButtonName.GB_BACK));
				
		m_vPageButtons.Add(new CM_GUIButton(
				(int)MenuButtonsName.NAME_PREVPAGE, 
				CM_GUIButton.Type.TYPE_ONRELEASE,
				-1,
				CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
				CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_PREVPAGE,
				CM_GUILayouts.GUITriggerNames.TRIGGER_LEVELSELECTION_PREVPAGE,
				CM_Utils.TextureId.TEXTUREID_LEVELS_PREVPAGE,
				CM_InputManager.GPButtonName.GB_LEFT));
		
		m_vPageButtons.Add(new CM_GUIButton(
				(int)MenuButtonsName.NAME_NEXTPAGE,
				CM_GUIButton.Type.TYPE_ONRELEASE,
				-1,
				CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
				CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_NEXTPAGE,
				CM_GUILayouts.GUITriggerNames.TRIGGER_LEVELSELECTION_NEXTPAGE,
				CM_Utils.TextureId.TEXTUREID_LEVELS_NEXTPAGE,
				CM_InputManager.GPButtonName.GB_RIGHT));
				
		// creo la texture delle stelle totali
		m_rTotalStarCountTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_UI_TOTALSTARCOUNT]);
		// ricavo la posizione delle stelle totali
		m_vTotalStarCountTexturePos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_TOTALSTARCOUNT);
		
		// creo la texture del punteggio totale
		m_rTotalScoreTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_RESULTS_SCORE_BACKGROUND]);
		// ricavo la posizione del punteggio totale
		m_vTotalScoreTexturePos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_TOTALPOINTS);
		
		// creo l'interpolatore per la posizione della pagina corrente
		m_CurrentPagePosInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT);
		// creo l'interpolatore per la posizione della prossima pagina
		m_NextPagePosInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT);
		// creo l'interpolatore per l'alpha della pagina corrente
		m_CurrentPageAlphaInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT);
		// creo l'interpolatore per l'alpha della prossima pagina
		m_NextPageAlphaInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT);
		
		// instanzio il popup per l'offerta full version
		m_rIAPFullVersion = new CM_FullVersionPopup();

	}
	
	// proprietà per il valore della pagina del mondo corrente
	public int PageToShow
	{
		get
		{
			return m_iCurrentPageToShow;
		}
		
		set
		{
			// The value is not range-checked, and Init overwrites it from the current level.
			m_iCurrentPageToShow = value;
		}
	}
	
	
	// inizializzazione
	public override void Init(bool bInstantEnter)
	{
		// The world, page count and start page are recomputed on every entry. With 13 levels there
		// are Ceil(13/12) = 2 pages, and current level 13 opens on page 13/12 = 1.
		base.Init(bInstantEnter);
		
		// prendo come mondo quello attuale
		m_iWorld = CM_AppDataManager.Instance().CurrentWorld;
		// ricavo il numero dei record/caselle per i livelli
		m_iNumOfLevelsRecords = CM_AppDataManager.Instance().GetLevelsCount(m_iWorld);
		// calcolo il numero di pagine di questo mondo
		m_iNumOfPages = (int)Mathf.Ceil((float)m_iNumOfLevelsRecords / m_iLevelsPerPage);
	
		// calcolo la pagina corrente del livello da dover mostrare
		m_iCurrentPageToShow = CM_AppDataManager.Instance().CurrentLevel / m_iLevelsPerPage;	

	}

	
	// disegna la pagina quando richiesto dal manager
	public override void PageOnGUI(float iActualXPos, float fAlpha)
	{
		
		// The manager's fAlpha fades the whole page. The colour is reset before returning.
		GUI.color = new Color(1.0f, 1.0f, 1.0f, fAlpha);
		
		// The outer group places the page at the x position the manager uses to slide between menu
		// pages.
		GUI.BeginGroup(new Rect(iActualXPos, 0.0f, CM_Utils.ScreenWidth, CM_Utils.ScreenHeight));
		
		// se devo fare una transizione
		if(m_bIsTransitioning == true)
		{
			// All four interpolators run on Time.time, so the slide lasts the same wall time at
			// any frame rate.
			m_CurrentPagePosInterpolator.Update(Time.time);
			m_NextPagePosInterpolator.Update(Time.time);
			m_CurrentPageAlphaInterpolator.Update(Time.time);
			m_NextPageAlphaInterpolator.Update(Time.time);

			// se ho finito sia per la pagina vecchia che per quella nuova
			if(	m_CurrentPagePosInterpolator.Finished == true &&
				m_NextPagePosInterpolator.Finished == true)
			{
				// si son finito di transizionare
				m_bIsTransitioning = false;
				// la prossima pagina diventa quella corrente
				m_iCurrentPageToShow = m_iNextPageToShow;
				// resetto la prossima pagina
				m_iNextPageToShow = -1;
			}
			
			// The positions are read after the Finished check. On the frame a slide ends, they
			// take the interpolators' end values while the page index has already switched.
			m_fCurrentPageActualXPos = m_CurrentPagePosInterpolator.CurrentValue;			
			m_fNextPageActualXPos = m_NextPagePosInterpolator.CurrentValue;
		}
		else
		{
			// disegno la pagina corrente
			m_fCurrentPageActualXPos = 0.0f;
			// non disegno la prossima pagina
			m_fNextPageActualXPos = float.MinValue;
		}
		
		// This group is nested inside the outer one, so the slide offset adds to the x position
		// the manager passes in.
		GUI.BeginGroup(new Rect(m_fCurrentPageActualXPos, 0.0f, CM_Utils.ScreenWidth, CM_Utils.ScreenHeight));
		
		if(m_bIsTransitioning == true)
		{
			// During a slide, each page gets its own fade alpha. Otherwise the page alpha set from
			// fAlpha stays in effect.
			GUI.color = new Color(1.0f, 1.0f, 1.0f, m_CurrentPageAlphaInterpolator.CurrentValue);
		}
		
		// ricavo il primo livello della pagina
		int firstLevelInPage = m_iCurrentPageToShow * m_iLevelsPerPage;
		// ricavo il numero di livelli mostrati in questa pagina e lo salvo in un alogica variabile d'appoggio
		int iLevelsToShownInPage = Mathf.Min((m_iCurrentPageToShow + 1) * m_iLevelsPerPage, m_iNumOfLevelsRecords);
		// per ogni livello da mostrare nella pagina corrente
		for(	int iCurrentLevel = firstLevelInPage;
				iCurrentLevel < iLevelsToShownInPage;
				iCurrentLevel++)
		{
			// richiamo la funzione della OnGUI
			CM_LevelButton levelButton = m_vLevelButtonsPerWorld[m_iWorld][iCurrentLevel];
			// disegna il bottone quello corrente
			levelButton.LevelButtonOnGUI();
			// se il popup non è aperto e il bottone è stato premuto fuori da una transizione
			if(	!m_rIAPFullVersion.Enable && levelButton.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE &&
				m_bIsTransitioning == false)
			{
				// se il livello è soggetto a try and buy apro il popup della versione completa
				if(CM_SceneData.m_WorldsLevelsData[levelButton.WorldNumber][levelButton.LevelEntryNumber].m_bTryAndBuyLock == true &&
					CM_GameConfig.Instance().FreeVersionTryAndBuy == true)
				{
					// A try-and-buy locked level opens the popup instead of loading. While the
					// popup is enabled, every other input in this page is ignored.
					m_rIAPFullVersion.Enable = true;
				}
				else
				{
					// il buttone su cui ho cliccato ha premuto la sua funzione, ora premo sul sceneManager con l'evento di livello selezionato
					GameObject rSceneManager = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
					// If the scene manager object is missing, the click does nothing. A warning is
					// logged only in debug builds.
					if(rSceneManager != null)
					{
						// mi salvo il mondo e il livello relativi alla mia entry corrente
						CM_AppDataManager.Instance().SetCurrentWorldAndLevel(levelButton.WorldNumber, levelButton.LevelEntryNumber);
						// prendo il messageHandler del manager
						CM_MessageHandler managerMessageHandler = rSceneManager.GetComponent<CM_SceneManager>().MessageHandler;
						// e mando il messaggio per andare al livello
						m_myMessageHandler.SendMessage(managerMessageHandler, new CM_BaseMessage(MessageID.MSGID_SCENE_LEVEL_SELECTED, m_myMessageHandler));
					}
					else if(Debug.isDebugBuild == true)
					{
						Debug.LogWarning("CM_LevelSelectionPage.Start: attenzione CM_SceneManager non trovato!");
					}
				}
			}
		}
		if(m_bIsTransitioning == true)
		{
			// The colour is reset before the group closes, so the incoming page and the controls
			// do not inherit the outgoing page's fade.
			GUI.color = Color.white;
		}
		
		GUI.EndGroup();
		
		if(m_bIsTransitioning == true)
		{
			// This block runs only while transitioning, and that is the only time
			// m_iNextPageToShow holds a page index rather than its reset value.
			GUI.BeginGroup(new Rect(m_fNextPageActualXPos, 0.0f, CM_Utils.ScreenWidth, CM_Utils.ScreenHeight));
		
			GUI.color = new Color(1.0f, 1.0f, 1.0f, m_NextPageAlphaInterpolator.CurrentValue);
			
			// ricavo il primo livello della pagina
			int i_firstLevelInNextPage = m_iNextPageToShow * m_iLevelsPerPage;
			// ricavo il numero di livelli mostrati in questa pagina e lo salvo in un alogica variabile d'appoggio
			int i_levelsToShownInNextPage = Mathf.Min((m_iNextPageToShow + 1) * m_iLevelsPerPage, m_iNumOfLevelsRecords);
			// per ogni livello da mostrare nella prossima pagina
			for(	int iCurrentLevel = i_firstLevelInNextPage;
					iCurrentLevel < i_levelsToShownInNextPage;
					iCurrentLevel++)
			{
				// richiamo la funzione della OnGUI
				CM_LevelButton levelButton = m_vLevelButtonsInNextPagePerWorld[m_iWorld][iCurrentLevel];
				levelButton.LevelButtonOnGUI();		
			}
		
			GUI.color = Color.white;
			
			GUI.EndGroup();
		}

		// disegno i bottoni della pagina
		foreach(CM_GUIButton rButton in m_vPageButtons)
		{
			// disabilito i pulsanti di cambio pagina agli estremi della lista
			if(	(rButton.Name == (int)MenuButtonsName.NAME_PREVPAGE && m_iCurrentPageToShow == 0) ||
				(rButton.Name == (int)MenuButtonsName.NAME_NEXTPAGE && m_iCurrentPageToShow == m_iNumOfPages - 1))
			{
				// The paging buttons are disabled at each end of the list. With a single page,
				// both are disabled.
				rButton.CurrentState = CM_GUIComponent.States.STATE_DISABLED;
			}
			else
			{
				rButton.CurrentState = CM_GUIComponent.States.STATE_ON;
			}

			// disegno il pulsante
			rButton.UpdateValue();
			
			if(	!m_rIAPFullVersion.Enable && rButton.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE &&
				m_bIsTransitioning == false)
			{
				switch(rButton.Name)
				{
					case (int)MenuButtonsName.NAME_MENU:
						// The back request is ignored while the manager is still transitioning
						// between pages, so it cannot be sent twice.
						if(m_rMainMenuhandler.IsTransitioning == false)
						{
							m_myMessageHandler.SendMessage(m_managerMessageHandler, new CM_BaseMessage((MessageID)rButton.MessageId, m_myMessageHandler));
						}
					break;
		
					case (int)MenuButtonsName.NAME_PREVPAGE:
						// This guard keeps the previous page from going below page 0 even if the
						// button reports active.
						if(m_iCurrentPageToShow > 0)
						{
							// prendo come pagina della lista dei livelli da mostrare alla fine della transazione quella corrente meno 1
							m_iNextPageToShow = m_iCurrentPageToShow - 1;
							// si son transazionato
							m_bIsTransitioning = true;
							// aggiorno le coordinate della pagina corrente
							m_CurrentPagePosInterpolator.SetInterpolationValues(	0.0f,
																					CM_Utils.ScreenWidth,
																					Time.time,
																					Time.time + m_fTransitionTime, CM_IntMethod.Options.OPT_NONE);
							// aggiorno le coordinate della prossima pagina
							m_NextPagePosInterpolator.SetInterpolationValues(	-CM_Utils.ScreenWidth,
																				0.0f,
																				Time.time,
																				Time.time + m_fTransitionTime, CM_IntMethod.Options.OPT_NONE);
							// aggiorno l'alpha della pagina corrente
							m_CurrentPageAlphaInterpolator.SetInterpolationValues(	1.0f,
																					0.0f,
																					Time.time,
																					Time.time + m_fAlphaFadeTime, CM_IntMethod.Options.OPT_NONE);
							// aggiorno l'alpha della prossima pagina
							m_NextPageAlphaInterpolator.SetInterpolationValues(	0.0f,
																				1.0f,
																				Time.time,
																				Time.time + m_fAlphaFadeTime, CM_IntMethod.Options.OPT_NONE);
						}
					break;
					
					case (int)MenuButtonsName.NAME_NEXTPAGE:
						// This guard repeats the disabled-state check. If a world has no levels,
						// m_iNumOfPages is 0, the test 0 < -1 fails, and next does nothing.
						if(m_iCurrentPageToShow < m_iNumOfPages - 1)
						{
							// prendo come pagina della lista dei livelli da mostrare alla fine della transazione quella corrente più 1
							m_iNextPageToShow = m_iCurrentPageToShow + 1;
							// si son transazionato
							m_bIsTransitioning = true;
							
							// aggiorno le coordinate della pagina corrente
							m_CurrentPagePosInterpolator.SetInterpolationValues(	0.0f,
																					-CM_Utils.ScreenWidth,
																					Time.time,
																					Time.time + m_fTransitionTime, CM_IntMethod.Options.OPT_NONE);
							// aggiorno le coordinate della prossima pagina
							m_NextPagePosInterpolator.SetInterpolationValues(	CM_Utils.ScreenWidth,
																				0.0f,
																				Time.time,
																				Time.time + m_fTransitionTime, CM_IntMethod.Options.OPT_NONE);
							// aggiorno l'alpha della pagina corrente
							m_CurrentPageAlphaInterpolator.SetInterpolationValues(	1.0f,
																					0.0f,
																					Time.time,
																					Time.time + m_fAlphaFadeTime, CM_IntMethod.Options.OPT_NONE);
							// aggiorno l'alpha della prossima pagina
							m_NextPageAlphaInterpolator.SetInterpolationValues(	0.0f,
																				1.0f,
																				Time.time,
																				Time.time + m_fAlphaFadeTime, CM_IntMethod.Options.OPT_NONE);
						}
					break;
				}
			}
		}
		
		// per tornare indietro
		if(!m_rIAPFullVersion.Enable && Input.GetKeyDown(KeyCode.Escape) == true &&
			m_rMainMenuhandler.IsTransitioning == false)
		{
			// in versione free torno al menu principale
			if(CM_GameConfig.Instance().FreeVersion == true)
			{
				// Escape follows the same free and full routing as the menu button, and is ignored
				// while the popup is open.
				m_myMessageHandler.SendMessage(m_managerMessageHandler, new CM_BaseMessage(MessageID.MSGID_MAINMENU_MAIN, m_myMessageHandler));
			}
			// altrimenti torno indietro di un livello nel menu
			else
			{
				m_myMessageHandler.SendMessage(m_managerMessageHandler, new CM_BaseMessage(MessageID.MSGID_MAINMENU_WORLDSELECTION, m_myMessageHandler));
			}
		}
		
		// mostro la texture delle stelle totali
		m_rTotalStarCountTexture.UpdateAndDraw(m_vTotalStarCountTexturePos, false, true);
		// calcolo il numero delle stelle totali
		int iStarsCount = CM_AppDataManager.Instance().GetTotalEarnedStars();
		// The shadow is drawn first, so the white text lands on top of it.
		GUI.Label(m_totalStarCountFontShadowRect, iStarsCount.ToString(), m_totalStarCountFontShadow);
		GUI.Label(m_totalStarCountFontRect, iStarsCount.ToString(), m_totalStarCountFont);
		
		
		// mostro la texture dei punteggi totali
		m_rTotalScoreTexture.UpdateAndDraw(m_vTotalScoreTexturePos, false, true);
		
		// per evitare di mostare char particolari nella scritta di punti quando hanno un valore maggiore di 999.999 limit a tale valore
		float fPoints = CM_AppDataManager.Instance().GetTotalPoints();
		// The clamp keeps the label at no more than six digits, so 999999 is the largest value
		// shown.
		if(fPoints > 999999.0f)
		{
			fPoints = 999999.0f;
		}
		
		// calcolo la stringa dei punti
		string sPointsStringShadow = fPoints.ToString("C0", System.Globalization.CultureInfo.InvariantCulture); 
		// The invariant culture formats currency with one leading currency sign, which
		// Substring(1) drops, and then the comma group separators become dots. For example,
		// 1234567 is clamped to 999999, formatted as "¤999,999", and shown as "999.999".
		sPointsStringShadow = sPointsStringShadow.Substring(1);
		sPointsStringShadow = sPointsStringShadow.Replace(",", ".");

		// The same string is used for shadow and text, so the two always match.
		GUI.Label(m_rectTotalScoreFontShadow, sPointsStringShadow, m_totalScoreFontShadow);
		GUI.Label(m_rectTotalScoreFont, sPointsStringShadow, m_totalScoreFont);

		// The popup is drawn last, so it covers everything else inside the page group.
		m_rIAPFullVersion.OnGUI();
		
		GUI.EndGroup();
		
		// Restoring white here stops the page alpha from leaking into GUI drawn after this page.
		GUI.color = Color.white;
		
	}
}
