using UnityEngine;

public class CM_SceneManager : MonoBehaviour 
{
	/* CONSTANTS AND TYPES */	
	public enum Scenes
	{
		SCENE_NULL = -1,
		SCENE_ZERO,
		SCENE_MAINMENU,
		SCENE_SPLASHSCREEN,
		SCENE_LEVEL,
		SCENE_INTRO,
	}
	
	public enum LoadingType
	{
		LOADTYPE_ASYNC,
		LOADTYPE_SYNC,
	}

	/* CLASSES AND HANDLES */
	public struct SceneData
	{
		public Scenes m_eSceneId;
		public CM_Utils.StringLabel m_eNameId;
		public LoadingType m_eLoadingType;

		public SceneData(Scenes eSceneName, CM_Utils.StringLabel eNameId, LoadingType eLoadingType)
		{
			m_eSceneId = eSceneName;
			m_eNameId = eNameId;
			m_eLoadingType = eLoadingType;
		}
	}
	
	// Associates old scene with the message returned with new scene that can load
	public struct KeyValueDestination
	{
		public MessageID Key;
		public Scenes CurrentScene;
		public Scenes SceneToGo;
		
		public KeyValueDestination(MessageID i_key, Scenes i_currentscene, Scenes i_scenetogo)
		{
			this.Key = i_key;
			this.CurrentScene = i_currentscene;
			this.SceneToGo = i_scenetogo;
		}
	}
	
	/* PRIVATE MEMBERS */
	private AsyncOperation m_asyncOperation;
	private CM_MessageHandler m_rMessageHandler;
	private CM_LoadingScreen m_rLoadingScreen;
	private Scenes m_eCurrentScene;
	private bool m_bOnSystemPause;
	private bool m_b_Received_OnFocus_False_After_OnPause_False;

	private SceneData[] m_aSceneData = 	{	new SceneData(Scenes.SCENE_ZERO, CM_Utils.StringLabel.LABEL_SCENE_ZERO, LoadingType.LOADTYPE_SYNC),
											new SceneData(Scenes.SCENE_MAINMENU, CM_Utils.StringLabel.LABEL_SCENE_MAINMENU, LoadingType.LOADTYPE_SYNC),
											new SceneData(Scenes.SCENE_SPLASHSCREEN, CM_Utils.StringLabel.LABEL_SCENE_SPLASHSCREEN, LoadingType.LOADTYPE_SYNC),
											new SceneData(Scenes.SCENE_LEVEL, CM_Utils.StringLabel.LABEL_SCENE_LEVEL, LoadingType.LOADTYPE_ASYNC),
											new SceneData(Scenes.SCENE_INTRO, CM_Utils.StringLabel.LABEL_SCENE_INTRO, LoadingType.LOADTYPE_SYNC),
										};
	
	private KeyValueDestination[] m_aKeyValues = { new KeyValueDestination(MessageID.MSGID_NONE, Scenes.SCENE_ZERO, Scenes.SCENE_MAINMENU),
												   new KeyValueDestination(MessageID.MSGID_SCENE_LEVEL_SELECTED, Scenes.SCENE_MAINMENU, Scenes.SCENE_LEVEL),
												   new KeyValueDestination(MessageID.MSGID_SCENE_BACK, Scenes.SCENE_LEVEL, Scenes.SCENE_MAINMENU),
												   new KeyValueDestination(MessageID.MSGID_SCENE_NEXTLEVEL, Scenes.SCENE_LEVEL, Scenes.SCENE_LEVEL),
												   new KeyValueDestination(MessageID.MSGID_SCENE_REPEATLEVEL, Scenes.SCENE_LEVEL, Scenes.SCENE_LEVEL),
												   new KeyValueDestination(MessageID.MSGID_SCENE_BACK, Scenes.SCENE_LEVEL, Scenes.SCENE_MAINMENU),
												   new KeyValueDestination(MessageID.MSGID_SCENE_COMPLETE, Scenes.SCENE_SPLASHSCREEN, Scenes.SCENE_INTRO),
												   new KeyValueDestination(MessageID.MSGID_SCENE_COMPLETE, Scenes.SCENE_INTRO, Scenes.SCENE_MAINMENU),
												   new KeyValueDestination(MessageID.MSGID_SCENE_COMPLETE_PRELEVEL, Scenes.SCENE_LEVEL, Scenes.SCENE_LEVEL)
												 };
	
	private MessageID m_eLastMessage = MessageID.MSGID_NONE;
	
	/* PUBLIC MEMBERS */
	public Scenes m_eStartScene = Scenes.SCENE_MAINMENU;
	private bool m_bInitializationSucceded = true;
	
	private CM_Pointer m_rPointerManager;

	/* PROPERTIES */
	public CM_MessageHandler MessageHandler
	{
		get{ return m_rMessageHandler; }
	}
	
	public MessageID LastMessage
	{
		get{ return m_eLastMessage; }
	}
	
	public CM_Pointer PointerManager
	{
		get{ return m_rPointerManager; }
	}
	
	public void Awake()
	{
		if(CM_GameConfig.Instance().UseAppUpPlugin)
		{
			m_bInitializationSucceded = CM_AppUpPlugin.Initialize();
		}
		
		if(m_bInitializationSucceded)
		{
			Application.targetFrameRate = 2000;
			
			// Inizializzo la struttura contenente le dimensioni dello schermo utilizzata nel gioco
			CM_Utils.InitializeScreenStuff();
			
			// Rendo l'oggetto contenente lo SceneManager indistruttibile.
			// Significa che se distrugga la scena attiva lo SceneManager non verrà distrutto!
			DontDestroyOnLoad(this.gameObject);

			// Disabilitazione del multitouch
			CM_InputManager.DisableMultiTouch();
			CM_InputManager.InitializeGamepadPointer(new Vector3(CM_Utils.ScreenWidth * 0.5f, CM_Utils.ScreenHeight * 0.5f));
			
			if(CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_SPEN)
			{
				CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGB_SPEN);
				CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA_SPEN);
			}
			
			CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA);
			CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_UI_1);
			CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGB);
			CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA_1);
			CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA_2);
			CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_RATE_1);
			CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_RATE_2);
			CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_IAP);
			
			// Istanzio subito il MessageDispatcher in modo da registrare i Message Handles in
			// tutta tranquillità. GRAZIE AL CAXXO dei Lifecycles di Unity!!!!
			CM_MessageDispatcher.Instance();
	
			// Loading dei dati dell'applicazione
			CM_AppDataManager.Instance().LoadLevelsData();
			CM_AppDataManager.Instance().LoadAchievementsData();
			
			CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_NONE, Vector3.zero);
			m_rPointerManager = gameObject.GetComponent<CM_Pointer>();
					
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
	}
	
	public void OnApplicationPause(bool bPause)
	{
		if(bPause)
		{
			// Si tratta di un override fatto per motivi di testing e di logica di recovery durante l'utilizzo
			// del volume. Dobbiamo stare molto attenti in sede di rilascio del prodotto, dato che se vogliamo
			// supportare l'audio in background dobbiamo ricordarci di gestire lo "Stop" del sunto audio.
			CM_AudioManager.Instance.DisableAudioStatus();
			
			CM_PluginsManager.Instance().OnPause();
			m_bOnSystemPause = true;
		}
		else
		{
			if(!m_b_Received_OnFocus_False_After_OnPause_False)
			{
				CM_AudioManager.Instance.RestoreAudioStatus();
				CM_PluginsManager.Instance().OnResume();
			}
			
			m_b_Received_OnFocus_False_After_OnPause_False = false;
			m_bOnSystemPause = false;
		}
	}
	
	public void OnApplicationFocus(bool bFocus)
	{
		if(!bFocus)
		{
			if(m_bOnSystemPause)
			{
				m_b_Received_OnFocus_False_After_OnPause_False = true;
			}
		}
		else
		{
			CM_AudioManager.Instance.RestoreAudioStatus();
			CM_PluginsManager.Instance().OnResume();
		}
	}
	
	public void OnDestroy()
	{
		if(m_bInitializationSucceded)
		{
			// Salvataggio dei dati dell'applicazione
			CM_AppDataManager.Instance().SaveLevelsData();
			CM_AppDataManager.Instance().SaveAchievementsData();
			
			// Rimuovo tutti i MessageHandlers in modo da pulire il Dispatcher.
			m_rMessageHandler.RemoveFromDispatcher();
		
			// Ripristino dello sleep del dispositivo
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			
			if (CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_SPEN)
			{
				CM_TextureManager.Instance.UnloadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGB_SPEN);
				CM_TextureManager.Instance.UnloadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA_SPEN);
			}
			
			CM_TextureManager.Instance.UnloadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA);
			CM_TextureManager.Instance.UnloadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_UI_1);
			CM_TextureManager.Instance.UnloadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGB);
			CM_TextureManager.Instance.UnloadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA_1);
			CM_TextureManager.Instance.UnloadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA_2);
			CM_TextureManager.Instance.UnloadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_RATE_1);
			CM_TextureManager.Instance.UnloadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_RATE_2);
			CM_TextureManager.Instance.UnloadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_IAP);
		}
	}

	// Use this for initialization
	// Perchè il Manager è nella prima scena, e quindi dobbiamo aspettare di inizializzare
	// le scene successive. Va bene, soprattutto perchè setta le dimensioni della schermo, e
	// queste non dovrebbero cambiare!!!
	public void Start()
	{
		if(!m_bInitializationSucceded)
		{
			Application.Quit();
		}
		else
		{
			m_eLastMessage = MessageID.MSGID_NONE;
		
			// Creo il MessageHandle
			m_rMessageHandler = new CM_MessageHandler();
			
			// Prendo il Component al momento dell'inizio, NON PRIMA!!!
			m_rLoadingScreen = gameObject.GetComponent<CM_LoadingScreen>();
		
			// Inizializzo qui la scena corrente perchè devo invocare load-start scene!
			m_eCurrentScene = Scenes.SCENE_ZERO;
		
			// Carico la scena iniziale di default
			LoadScene(m_eStartScene);

			// Istanziamento di test del social manager (quindi anche del GameCenter nel caso di iOS)
			CM_SocialDataManager.Instance();
		}
	}
		
	// Update is called once per frame
	public void Update() 
	{
		if(m_bInitializationSucceded)
		{
			// Cheat for deleting the saved app data
			if(Debug.isDebugBuild)
			{
				if(Input.GetKeyDown(KeyCode.F12))
				{
					PlayerPrefs.DeleteAll();
					PlayerPrefs.Save();
					CM_AppDataManager.Instance().LoadLevelsData();
					CM_AppDataManager.Instance().LoadAchievementsData();
				}
				
				if(Input.GetKeyDown(KeyCode.F6))
				{
					CM_AppDataManager.Instance().PrintAchievementData();
				}
			}
			
			CM_InputManager.UpdateGamepadPointer();
		}
	}
	
	public void FixedUpdate()
	{
		if(m_bInitializationSucceded)
		{
			// Questa sezione mi gestisce l'apparizione e lo spegnimento delle schermata di caricamento
			// in base allo stato del loading asincrono.
			if(m_asyncOperation != null)
			{
				if(m_asyncOperation.progress >= 1.0f)
				{
					m_rLoadingScreen.enabled = false;
					m_rLoadingScreen.LoadingOperation = m_asyncOperation = null;
				}
				else if(m_rLoadingScreen.enabled == false)
				{
					m_rLoadingScreen.LoadingOperation = m_asyncOperation;
					m_rLoadingScreen.enabled = true;
				}
			}
		
			// Devo controllare se ci sono messaggi nello stack dei messages handler!
			if(m_rMessageHandler.HasMessages)
			{
				// Iterator per vedere associazione messaggio e scena da caricare, in base alla scena corrente.
				for(int i = 0; i < m_aKeyValues.Length; i++)
				{
					if(m_aKeyValues[i].CurrentScene == m_eCurrentScene)
					{
						if(m_rMessageHandler.ReceivedMessageWithID(m_aKeyValues[i].Key) != null)
						{
							m_eLastMessage = m_aKeyValues[i].Key;
							
							LoadScene( m_aKeyValues[i].SceneToGo );
							
							break;
						}
					}
				}
			}
		}
	}
	
	private string GetSceneName(Scenes eScene)
	{
		string sSceneName = string.Empty;
		if(eScene != Scenes.SCENE_NULL && m_aSceneData[(int)eScene].m_eSceneId == eScene)
		{
			if(eScene == Scenes.SCENE_LEVEL)
			{
				LevelStaticData rData = CM_SceneData.m_WorldsLevelsData[CM_AppDataManager.Instance().CurrentWorld][CM_AppDataManager.Instance().CurrentLevel];
				if(CM_AppDataManager.Instance().RestartLevel == CM_AppDataManager.RestartType.RESTART_NONE &&
					rData.m_ePreLevelCut != FeatureCut.FEATURECUT_NONE &&
					m_eLastMessage != MessageID.MSGID_SCENE_COMPLETE_PRELEVEL)
				{
					sSceneName = rData.m_ePreLevelCut.ToString();				
				}
				else
				{
					sSceneName = rData.m_eLevelName.ToString();
				}
			}
			else
			{
				sSceneName = CM_Utils.m_sdictLabels[m_aSceneData[(int)eScene].m_eNameId];
			}
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_SceneManager.GetSceneName: attenzione! non riesco a trovare il nome della scena!");
			Debug.Break();
		}
		
		return sSceneName;
	}
	
	private void LoadScene(Scenes eNextScene)
	{
		if(eNextScene != Scenes.SCENE_NULL)
		{	
			if(m_aSceneData[(int)eNextScene].m_eLoadingType == LoadingType.LOADTYPE_SYNC)
			{
				Application.LoadLevel(GetSceneName(eNextScene));
				m_asyncOperation = null;
			}
			else if(m_aSceneData[(int)eNextScene].m_eLoadingType == LoadingType.LOADTYPE_ASYNC)
			{
				m_asyncOperation = Application.LoadLevelAsync(GetSceneName(eNextScene));
			}
			
			Time.timeScale = 1.0f;
			m_eCurrentScene = eNextScene;
		}
	}
}
