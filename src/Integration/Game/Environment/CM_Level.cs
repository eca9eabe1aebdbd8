/*
 * Runs a single level's lifecycle as a state machine: intro, edit (idle), run (play), a wait for a
 * slow-motion or pause effect, and the end-of-level cut scene. Awake loads data, textures, music
 * and lightmaps and registers this object as the first level object; Start finds the scene nodes,
 * the scene manager and the tutorial, and picks the first state. Each FixedUpdate starts any
 * pending special-event coroutine, reads HUD messages, applies queued state changes on every
 * registered object, runs the current state's update, ticks the tutorial and checks rodent pairs
 * for brawls. When a run ends, UpdatePlayState turns the rodents' final-state messages into an
 * EndType, saves results and sends achievement messages. OnGUI sets Time.timeScale for
 * fast-forward, which the music updates then use to pause or resume tracks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Needs Awake to run before Start and before any other use: it creates m_vLevelObjects and the
/// message handler that the other methods read.
/// </summary>
public class CM_Level : CM_LevelObject {

	/// <summary>
	/// Values are cast to and from the int CurrentState of the base class, so their order matters:
	/// STATE_INTRO is 0 and STATE_COUNT is 5. STATE_IDLE is the phase in which the path is edited.
	/// </summary>
	public enum States           {
									  STATE_NONE = -1,
									  STATE_INTRO,
									  STATE_PLAY,
									  STATE_IDLE, ///edit
									  STATE_WAITTIMELAPSE,			           
									  STATE_ENDLEVELCUT,
									  STATE_COUNT
								  };
	/// <summary>
	/// Result of a run, chosen in UpdatePlayState from the rodents' final-state messages; END_NONE
	/// means the run is still going.
	/// </summary>
	public enum EndType           {
									  END_NONE = -1,
									  END_RAT_WON,
									  END_MOUSE_VS_CAT,
									  END_MOUSE_VS_RAT,
									  END_MOUSE_CONFUSED,
									  END_MOUSE_WON
								  };

    /// <summary>
    /// Links a label id to the GameObject found for that label. The object is null until Start
    /// looks it up, and stays null if no object has that name.
    /// </summary>
    private class BaseNodeInfo {
        public BaseNodeInfo(CM_Utils.StringLabel eNodeId, GameObject rNode) {
            m_eNodeId = eNodeId;
            m_rNode = rNode;
        }

        public CM_Utils.StringLabel m_eNodeId;
        public GameObject m_rNode;
    };

    /// <summary>
    /// Countdown values for the screenshot sequence driven by m_iFramesToWaitScreenshots: the count
    /// starts at 10, the flash shows down to 6, the capture happens at 3 and the canvas call at 0.
    /// </summary>
    private const int m_iStartFrame     = 10;
	private const int m_iEndFlashFrame  = 6;
	private const int m_iScreenshotFrame= 3;
	private const int m_iCanvasFrame    = 0;

    /// <summary>
    /// Scene roots that SetActiveToWorld switches on or off together. Start fills in each m_rNode
    /// by name.
    /// </summary>
    BaseNodeInfo[] m_vNodesToShutdown = new BaseNodeInfo[] { new BaseNodeInfo(CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_AI_NODE, null),
                                                         new BaseNodeInfo(CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_CAMERA_NODE, null),
                                                         new BaseNodeInfo(CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_NODE, null),
                                                         new BaseNodeInfo(CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_COSMETICS_NODE, null),
                                                         new BaseNodeInfo(CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_LABYRINTH_NODE, null),
                                                         new BaseNodeInfo(CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_OBJECTS, null),
                                                         new BaseNodeInfo(CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_LIGHTS, null),
                                                         new BaseNodeInfo(CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_CUSTOM_LIGHTS, null),
                                                         new BaseNodeInfo(CM_Utils.StringLabel.LABEL_OBJECT_FEEDBACK_CONTAINER, null),
                                                         new BaseNodeInfo(CM_Utils.StringLabel.LABEL_OBJECT_SMELLPARTICLES_NODE, null)
                                                       };

	/// <summary>
	/// Ambient colours that Start picks from according to the level's RuntimeAmbientLights setting.
	/// </summary>
	public Color m_DayAmbientColor;
	public Color m_NightAmbientColor;
    public Color m_ColdHotAmbientColor;
    public Color m_HotColdAmbientColor;
    public Color m_MazeAmbientColor;
    public Color m_SunsetAmbientColor;

    /// <summary>
    /// Prefab instantiated on entering STATE_ENDLEVELCUT; the copy is renamed to the final-cut
    /// label.
    /// </summary>
    public GameObject m_EndLevelScenarioPrefab;
	/// <summary>
	/// Volume given to the start jingle and to the edit and run tracks each time they start
	/// playing.
	/// </summary>
	public float m_MusicVolume  = 0.01f;
    public float m_SoundFXVolume = 1.0f;

    /// <summary>
    /// Time scale applied while in play: 1.0 normally, or m_fFastGameSpeed while the HUD
    /// fast-forward is held.
    /// </summary>
    private float m_fCurrentGameSpeed = 1.0f;
    /// <summary>
    /// Time.timeScale used during fast-forward; a value above 1 also makes the music updates pause
    /// their track.
    /// </summary>
    private float m_fFastGameSpeed    = 4.0f;
    /// <summary>
    /// Length, in real seconds, of the pause that follows a mouse win; no time scaling is applied.
    /// </summary>
    private readonly float m_fSpecialEventSimple   = 1.5f;
    /// <summary>
    /// Length, in real seconds, of the slow-motion effect (time scale 0.05) used for every other
    /// run ending.
    /// </summary>
    private readonly float m_fSpecialEventTimeLapse= 0.5f;
    /// <summary>
    /// Reset to END_NONE on every UpdatePlayState and kept once the state leaves play, so EndReason
    /// reports the final result afterwards.
    /// </summary>
    private EndType m_eEndType        = EndType.END_NONE;
    /// <summary>
    /// Screenshot countdown: -1 when idle, set to m_iStartFrame by the HUD snapshot message and
    /// lowered by one in each Update until it is back at -1.
    /// </summary>
    private int     m_iFramesToWaitScreenshots = -1;
    /// <summary>
    /// Index of the first world-0 level whose tutorial is TUTORIAL_TRACE; stays -1 if there is
    /// none, which then allows tracing on every world-0 level.
    /// </summary>
    private int m_iTraceLevelTutorial = -1;

    /// <summary>
    /// Every registered level object, in registration order. This object is added first, in Awake,
    /// so it is saved first in SaveAllCurrentStates.
    /// </summary>
    List<CM_LevelObject>   m_vLevelObjects;
	CM_PathManager         m_rPathManager;
	CM_PathPainter         m_rPathPainter;
	CM_FeedbackGenerator   m_rFeedbackGenerator;
	CM_PauseMenu           m_rGamePauseGUI;
	CM_WorldDescriptor     m_rWorldDescriptor;
	CM_CameraManager       m_rCameraManager;
	CM_LevelHUD			   m_rLevelHUD;
	/// <summary>
	/// True while one of the special-event coroutines runs; it blocks new events and holds
	/// STATE_WAITTIMELAPSE.
	/// </summary>
	bool				   m_bSpecialEventRunning = false;
	CM_SceneManager		   m_rSceneManager   = null;
	float                  m_fCurrentPlayTimestamp;		//Used to calculate the play time
	float                  m_fStartPlayTimestamp;		//Used to calculate the play time
	/// <summary>
	/// Objects with PROP_RODENT_TARGET, gathered once in Start and used for the pairwise brawl
	/// check; it can hold more than rats, because the rat-rat achievement checks both types.
	/// </summary>
	List<CM_LevelObject>   m_vRatsList;

    /// <summary>
    /// The edit and run sources are added in Awake with clips that depend on the level type; the
    /// start source is found among the existing components by its clip name.
    /// </summary>
    AudioSource            m_rMusicEdit      = null;
    AudioSource            m_rMusicRun       = null;
    AudioSource            m_rMusicStart     = null;

    /// <summary>
    /// Found in Awake by clip name; played while fast-forward is held in play, and stopped when a
    /// special event starts.
    /// </summary>
    AudioSource            m_rFastForwardLoop = null;

    /// <summary>
    /// Null from the end of Awake until Start calls GetLevelTutorial; the properties and updates
    /// that use it assume Start has run.
    /// </summary>
    CM_BaseLevelTutorial   m_rLevelTutorial = null;

    /// <summary>
    /// True while the countdown is at 2 or more, so it covers the capture at 3 and one more frame
    /// after it.
    /// </summary>
    public    bool         ShouldWaitScreenshot     { get { return (m_iFramesToWaitScreenshots >= m_iScreenshotFrame-1); } }
    /// <summary>
    /// True for countdown values 9, 8, 7 and 6.
    /// </summary>
    public    bool         ShouldShowFlashFeedback  { get { return ( m_iFramesToWaitScreenshots < m_iStartFrame && m_iFramesToWaitScreenshots >= m_iEndFlashFrame ); } }
    /// <summary>
    /// Goes from 0.75 down to 0 during the flash: (9-6)/(10-6)=0.75 on the first flash frame and
    /// (6-6)/4=0 on the last.
    /// </summary>
    public    float        FlashFeedbackColor       { get { return (float)(m_iFramesToWaitScreenshots-m_iEndFlashFrame)/(float)(m_iStartFrame-m_iEndFlashFrame); } }

    public    CM_PathManager       PathManager        { get { return m_rPathManager;     } }
	public    CM_PathPainter       PathPainter        { get { return m_rPathPainter;     } }
	public    CM_WorldDescriptor   WorldDescriptor    { get { return m_rWorldDescriptor; } }
	public    CM_CameraManager     CameraManager      { get { return m_rCameraManager;   } }
	public    CM_LevelHUD		   LevelHUD			  { get { return m_rLevelHUD;		 } }
	public    CM_PauseMenu         PauseMenu          { get { return m_rGamePauseGUI;    } }
	public    CM_FeedbackGenerator FeedbackGenerator  { get { return m_rFeedbackGenerator; } }
	public    CM_BaseLevelTutorial TutorialDirector   { get { return m_rLevelTutorial; } }
    /// <summary>
    /// Pause is read from the pause menu component's enabled flag; there is no separate field for
    /// it.
    /// </summary>
    public    bool                 Pause				{ get { return m_rGamePauseGUI.enabled; } }
	/// <summary>
	/// m_fCurrentPlayTimestamp is only updated in UpdatePlayState, so after a run ends this keeps
	/// that run's length until the next run resets the start time.
	/// </summary>
	public    float                PlayTime            { get { return (m_fCurrentPlayTimestamp-m_fStartPlayTimestamp); } }
	public    EndType              EndReason			{ get { return m_eEndType; } }
    /// <summary>
    /// Tracing is allowed when no scene manager object exists, or when the tutorial allows it on a
    /// level after world 0 or on world-0 level m_iTraceLevelTutorial or later. For example, with
    /// the trace tutorial at index 2, world-0 level 1 fails the test (1 &gt; 1 is false) and level
    /// 2 passes.
    /// </summary>
    public    bool                 CanTrace            {
                                                            get {
                                                                    bool bAllowTrace = false;
                                                                    GameObject tmpObj = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
                                                                    // The scene-manager check comes first, so with no
                                                                    // scene manager the result is true without the
                                                                    // tutorial being read.
                                                                    if( (tmpObj == null) ||
                                                                        (m_rLevelTutorial.CanTrace && (CM_AppDataManager.Instance().CurrentWorld > 0 || (CM_AppDataManager.Instance().CurrentWorld == 0 && CM_AppDataManager.Instance().CurrentLevel > m_iTraceLevelTutorial-1))) ){
                                                                        bAllowTrace = true;
                                                                    }
                                                                    return bAllowTrace;
                                                                }
                                                        }
    /// <summary>
    /// Decided by the tutorial object alone.
    /// </summary>
    public    bool                 CanUndo             { get { return m_rLevelTutorial.CanUndo; } }
    /// <summary>
    /// Drawing is also blocked while the main camera handler reports an active gesture, so a camera
    /// gesture never leaves a path stroke.
    /// </summary>
    public    bool                 CanDraw             { get { return (m_rLevelTutorial.CanDraw && !CameraManager.MainCameraHandler.GestureIsActive); } }
    /// <summary>
    /// Gestures need a touch platform and the path manager's approval; on any other platform the
    /// result is false.
    /// </summary>
    public    bool                 CanDoGestures       {
                                                            get {
                                                                    bool bCanGesture = false;
                                                                    if (CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_TOUCH && PathManager.CanDoGestures) {
                                                                            bCanGesture = true;
                                                                    }
                                                                    return bCanGesture;
                                                                }
                                                        }
    
	/// <summary>
	/// Extra lightmaps for the end cut scene, appended after the scene's own lightmaps by
	/// SetLightmaps in Awake.
	/// </summary>
	static readonly CM_Utils.TextureId[] m_svFinalCutLightmaps = { CM_Utils.TextureId.TEXTUREID_LIGHTMAPS_MOUSELOSE,
                                                                   CM_Utils.TextureId.TEXTUREID_LIGHTMAPS_MOUSEWIN,
                                                                   CM_Utils.TextureId.TEXTUREID_LIGHTMAPS_RATWIN
                                                                 };

	#region BASE
	/// <summary>
	/// The order matters: level data is loaded and the current level set before the world and level
	/// indices are used to choose music.
	/// </summary>
	public override void Awake() {
		m_eObjectType = CM_LevelObject.Type.TYPE_LEVEL_MANAGER;

		// The SPen textures are loaded only on that platform; the HUD and UI textures below are
		// loaded on every platform.
		CM_Utils.InitializeScreenStuff();
		CM_AppDataManager.Instance().LoadLevelsData();
		CM_AppDataManager.Instance().LoadAchievementsData();
		CM_AppDataManager.Instance().SetCurrentLevelPlayed();

        if (CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_SPEN){
            CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGB_SPEN);
            CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA_SPEN);
        }

        CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA);
        CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_UI_1);
        CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGB);
        CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA_1);
        CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA_2);

        // The list is created here and this object is registered first, before any other object
        // could add itself.
        m_vLevelObjects         = new List<CM_LevelObject>();
        // The message handler is created right after registration; every later step that sends
        // messages depends on it.
        RegisterLevelObject(this);
		m_rMessageHandler       = new CM_MessageHandler();
		m_rPathManager          = gameObject.GetComponent<CM_PathManager>();
		m_rPathPainter          = gameObject.GetComponent<CM_PathPainter>();
		m_rFeedbackGenerator    = gameObject.GetComponent<CM_FeedbackGenerator>();
		m_rGamePauseGUI         = gameObject.GetComponent<CM_PauseMenu>();

        // Both lookups go by fixed scene names; Awake fails if either node is missing.
        m_rWorldDescriptor      = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_LABYRINTH_NODE]).GetComponent<CM_WorldDescriptor>();
        m_rCameraManager        = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_CAMERA_NODE]).GetComponent<CM_CameraManager>();
        m_rLevelHUD             = gameObject.GetComponent<CM_LevelHUD>();

        // Sources whose clip matches neither name are ignored, and the references stay null if no
        // source matches.
        AudioSource[] vMusicSource = GetComponents<AudioSource>();
        for( int i=0; i<vMusicSource.Length; ++i ){
            if (vMusicSource[i].clip.name == CM_Utils.m_sdictMusicNames[CM_Utils.MusicId.MUSICID_JINGLE_START]) {
                m_rMusicStart = vMusicSource[i];
            }else if( vMusicSource[i].clip.name == CM_Utils.m_sdictSoundNames[CM_Utils.SFXId.SFX_HUD_FASTFORWARD_LOOP] ) {
                m_rFastForwardLoop = vMusicSource[i];
            }
        }

        // Maze levels get the maze edit and run tracks; every other level type gets the standard
        // world-0 tracks. Both sources are added without starting playback.
        if (CM_SceneData.m_WorldsLevelsData[CM_AppDataManager.Instance().CurrentWorld][CM_AppDataManager.Instance().CurrentLevel].m_LevelType == LevelType.TYPE_MAZE){
            m_rMusicEdit = gameObject.AddComponent<AudioSource>();
            m_rMusicEdit.clip = Resources.Load(CM_Utils.m_sdictMusicNames[CM_Utils.MusicId.MUSICID_WORLD0_MAZE_EDIT]) as AudioClip;
            m_rMusicRun  = gameObject.AddComponent<AudioSource>();
            m_rMusicRun.clip = Resources.Load(CM_Utils.m_sdictMusicNames[CM_Utils.MusicId.MUSICID_WORLD0_MAZE_RUN]) as AudioClip;
        }else{
            m_rMusicEdit = gameObject.AddComponent<AudioSource>();
            m_rMusicEdit.clip = Resources.Load(CM_Utils.m_sdictMusicNames[CM_Utils.MusicId.MUSICID_WORLD0_EDIT]) as AudioClip;
            m_rMusicRun  = gameObject.AddComponent<AudioSource>();
            m_rMusicRun.clip = Resources.Load(CM_Utils.m_sdictMusicNames[CM_Utils.MusicId.MUSICID_WORLD0_RUN]) as AudioClip;
        }

        // Multi-touch is turned off when each level loads.
        CM_InputManager.DisableMultiTouch();
        // Adds the three end cut-scene lightmaps to whatever lightmaps the scene already has.
        SetLightmaps(m_svFinalCutLightmaps);

        CM_AudioManager.Instance.SoundFXVolume = m_SoundFXVolume;

        // The loop condition stops at the first match, so if several world-0 levels use the trace
        // tutorial, the lowest index is kept.
        for (int i = 0; i < CM_SceneData.m_WorldsLevelsData[0].Length && m_iTraceLevelTutorial < 0; ++i) {
            if( CM_SceneData.m_WorldsLevelsData[0][i].m_eTutorialName == TutorialName.TUTORIAL_TRACE ){
                m_iTraceLevelTutorial = i;
            }
        }

        // Cleared here and created in Start, after m_rSceneManager is known, because
        // GetLevelTutorial depends on it.
        m_rLevelTutorial = null;
	}

	/// <summary>
	/// Reads scene objects that other components set up in their own Awake, then picks the first
	/// state and the ambient light.
	/// </summary>
	public override void Start() {
        // Each node is looked up once here; a missing node leaves null, which SetActiveToWorld
        // skips.
        for (int i = 0; i < m_vNodesToShutdown.Length; ++i) {
            m_vNodesToShutdown[i].m_rNode = GameObject.Find(CM_Utils.m_sdictLabels[m_vNodesToShutdown[i].m_eNodeId]);
        }

		// Without a scene manager the level runs alone: it skips the intro, uses the base
		// tutorial, allows tracing and uses day lighting.
		GameObject tmpObj     = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
		if( tmpObj != null ){
			m_rSceneManager   = tmpObj.GetComponent<CM_SceneManager>();
		}else if( Debug.isDebugBuild ){
			Debug.LogWarning("CM_LevelObject.Start: attenzione CM_SceneManager non trovato!");
		}

		// Must come after the scene-manager lookup above, since GetLevelTutorial chooses between
		// the level's tutorial and the base one based on it.
		m_rLevelTutorial = GetLevelTutorial();
		// The list is built once, so objects registered after Start are not part of the brawl
		// check.
		m_vRatsList		 = GetLevelObjectsWithProperty(Property.PROP_RODENT_TARGET);

		// The pause menu starts hidden; it is shown again by Escape in Update or by the HUD
		// in-game menu message.
		if (m_rGamePauseGUI) {
			m_rGamePauseGUI.enabled = false;
		}

        // A restart or a standalone scene goes straight to editing, so the intro and its jingle
        // play only on a fresh entry.
        if (CM_AppDataManager.Instance().RestartLevel != CM_AppDataManager.RestartType.RESTART_NONE || m_rSceneManager == null){
            CurrentState = (int)States.STATE_IDLE;
        }else{
		    CurrentState = (int)States.STATE_INTRO;
        }

		// The session-start message is sent only when the plugin exists and this is not a restart,
		// so restarts don't open a new session.
		if( CM_FlurryPlugin.Instance() != null ){
            if (CM_AppDataManager.Instance().RestartLevel == CM_AppDataManager.RestartType.RESTART_NONE) {
			    m_rMessageHandler.SendMessage(CM_FlurryPlugin.Instance().MessageHandler, new CM_BaseMessage(MessageID.MSGID_FLURRY_START_LEVEL_SESSION, m_rMessageHandler) );
            }
		}

        int iAmbientSound = CM_AudioManager.Instance.GetHashCode();

        // The ambient colour is chosen from the level data; a value that matches none of the six
        // cases leaves RenderSettings.ambientLight unchanged.
        if(m_rSceneManager!=null) {
            RuntimeAmbientLights eLightType = CM_SceneData.m_WorldsLevelsData[CM_AppDataManager.Instance().CurrentWorld][CM_AppDataManager.Instance().CurrentLevel].m_RuntimeAmbientLight;

            if (eLightType == RuntimeAmbientLights.RUNLIGHTS_DAY) {
                RenderSettings.ambientLight = m_DayAmbientColor;
            }
            else if (eLightType == RuntimeAmbientLights.RUNLIGHTS_NIGHT){
                RenderSettings.ambientLight = m_NightAmbientColor;
            }
            else if (eLightType == RuntimeAmbientLights.RUNLIGHTS_COLDHOT) {
                RenderSettings.ambientLight = m_ColdHotAmbientColor;
            }
            else if (eLightType == RuntimeAmbientLights.RUNLIGHTS_HOTCOLD) {
                RenderSettings.ambientLight = m_HotColdAmbientColor;
            }
            else if (eLightType == RuntimeAmbientLights.RUNLIGHTS_MAZE) {
                RenderSettings.ambientLight = m_MazeAmbientColor;
            }
            else if (eLightType == RuntimeAmbientLights.RUNLIGHTS_SUNSET) {
                RenderSettings.ambientLight = m_SunsetAmbientColor;
            }

        }else{
            // A standalone scene always uses the day colour.
            RenderSettings.ambientLight = m_DayAmbientColor;
        }
	}

    /// <summary>
    /// Releases the two clips that Awake loaded with Resources.Load.
    /// </summary>
    public override void OnDestroy() {
        Resources.UnloadAsset(m_rMusicEdit.clip);
        Resources.UnloadAsset(m_rMusicRun.clip);
    }



    /// <summary>
    /// Entering the intro announces the intro phase and switches music to the start jingle only.
    /// </summary>
    void InitializeIntroState() {		
		m_rMessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_GAME_START_INTRO_PHASE, m_rMessageHandler) );
                 
        m_rMusicRun.Stop();
        m_rMusicEdit.Stop();
        m_rMusicStart.Play();
        m_rMusicStart.volume = m_MusicVolume;
	}

	/// <summary>
	/// Waits for a rodent to send MSGID_RODENT_END_INTRO_STATE; until then the state stays at
	/// intro.
	/// </summary>
	void UpdateIntroState() {
		CM_BaseMessage rMsg = m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_RODENT_END_INTRO_STATE);

		if (rMsg != null) {
            CurrentState = (int)States.STATE_IDLE;
            m_rMusicStart.Stop();
		}
	}

	/// <summary>
	/// Entering edit announces the edit phase, resets the HUD and stops any recording that the play
	/// state started.
	/// </summary>
	void InitializeIdleState() {
		m_rMessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_GAME_START_EDIT_PHASE, m_rMessageHandler) );

		m_rLevelHUD.Init();

        if (CM_KamcordPlugin.Instance() != null) {
            CM_KamcordPlugin.Instance().StopRecording();
        }

    }

	/// <summary>
	/// Keeps only the edit track active; it is paused rather than stopped when fast-forward raises
	/// the time scale above 1, and resumed once the scale is back at 1 or below.
	/// </summary>
	void UpdateIdleState() {
        // Handling music when editing
        if (m_rMusicRun != null && m_rMusicRun.isPlaying) {
            m_rMusicRun.Stop();
        }

        // Time.timeScale is set to 1 or m_fFastGameSpeed in OnGUI, so this follows the
        // fast-forward button.
        if (Time.timeScale <= 1.0f) {
            if (m_rMusicEdit != null && !m_rMusicEdit.isPlaying) {
                m_rMusicEdit.volume = m_MusicVolume;
                m_rMusicEdit.Play();
            }
        }
        else {
            if (m_rMusicEdit != null && m_rMusicEdit.isPlaying) {
                m_rMusicEdit.Pause();
            }
        }
	}
	
	/// <summary>
	/// Time.fixedTime is recorded so PlayTime and the consumed-time result can measure the run.
	/// </summary>
	void InitializePlayState() {
		m_fStartPlayTimestamp = Time.fixedTime;
		m_rMessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_GAME_START_RUN_PHASE, m_rMessageHandler) );

        if (CM_KamcordPlugin.Instance() != null) {
            CM_KamcordPlugin.Instance().StartRecording();
        }

        // The path and the tutorial trail are saved at the start of each run.
        m_rPathManager.SaveTrail();
        m_rLevelTutorial.ForceSaveTrail();
    }

	void UpdatePlayState() {
        // Handle time for level duration
		m_fCurrentPlayTimestamp = Time.fixedTime;
        
        // Handling music when running
        if (m_rMusicEdit != null && m_rMusicEdit.isPlaying) {
            // The edit track is stopped, not paused, so it starts from the beginning when editing
            // resumes.
            m_rMusicEdit.Stop();
        }

        // The run track is handled like the edit track in UpdateIdleState: paused above time scale
        // 1, resumed at 1 or below.
        if (Time.timeScale <= 1.0f) {
            if (m_rMusicRun != null && !m_rMusicRun.isPlaying) {
                m_rMusicRun.volume = m_MusicVolume;
                m_rMusicRun.Play();
            }
        }else{
            if (m_rMusicRun != null && m_rMusicRun.isPlaying) {
                m_rMusicRun.Pause();
            }
        }



		// Check if a rodent reached the end level state
		List<CM_BaseMessage> vFinalStateMsgs = m_rMessageHandler.ReceivedMessagesWithID(MessageID.MSGID_RODENT_FINAL_STATE);
		// Reset on every step, so an END_NONE result means no final-state message arrived on this
		// step.
		m_eEndType = EndType.END_NONE;
		// A rat reaching the cheese sets END_RAT_WON but the loop goes on; the first mouse message
		// ends the loop and its result wins. For example, [rat at cheese, mouse in cat brawl]
		// gives END_MOUSE_VS_CAT, and [mouse at cheese, rat at cheese] gives END_MOUSE_WON because
		// the rat is never looked at.
		foreach (CM_BaseMessage rbaseMsg in vFinalStateMsgs) {
			bool bMouseFound = false;
			// The message must be a CM_LevelMessage whose object is a CM_Rodent; types other than
			// rat and mouse fall through the switch unchanged.
			CM_Rodent rRodent = ((CM_LevelMessage)rbaseMsg).m_rLevelObject as CM_Rodent;
			switch ( rRodent.m_eRodentType ) {
				case CM_Rodent.RodentType.RODTYPE_RAT:   if ( rRodent.FinalReason == CM_Rodent.FinalStateReason.REASON_CHEESE ) {
															m_eEndType = EndType.END_RAT_WON;
														 }
														 break;
				case CM_Rodent.RodentType.RODTYPE_MOUSE: if ( rRodent.FinalReason == CM_Rodent.FinalStateReason.REASON_CHEESE ) {
															m_eEndType = EndType.END_MOUSE_WON;
														 }else if ( rRodent.FinalReason == CM_Rodent.FinalStateReason.REASON_CAT_BRAWL ) {
															m_eEndType = EndType.END_MOUSE_VS_CAT;
														 }else if ( rRodent.FinalReason == CM_Rodent.FinalStateReason.REASON_RAT_BRAWL ) {
															m_eEndType = EndType.END_MOUSE_VS_RAT;
														 }
														 bMouseFound = true;
														 break;
			}
			// A mouse whose final reason matches none of the three cases still ends the loop,
			// leaving whatever value an earlier rat message set.
			if ( bMouseFound ) {
				break;
			}
		}

		// Any end result is handled on this step; the state then moves to STATE_WAITTIMELAPSE, so
		// this block runs once per run.
		if( m_eEndType != EndType.END_NONE ){
            // A mouse win gets the short real-time pause; every other result gets the slow-motion
            // time-lapse.
            if (m_eEndType == EndType.END_MOUSE_WON) {
                // Done during every user run if Mouse wins
                MessageHandler.SendMessage(MessageHandler, new CM_BaseMessage(MessageID.MSGID_SPECIAL_EVENT_SIMPLE, MessageHandler));

                // Achievements
                MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_MOUSE_WIN, MessageHandler));

                // Flurry event
                if (CM_FlurryPlugin.Instance() != null) {
                    MessageHandler.SendMessage(CM_FlurryPlugin.Instance().MessageHandler, new CM_BaseMessage(MessageID.MSGID_FLURRY_END_LEVEL_SESSION, MessageHandler));
                }

                // Consumed smell is the total minus what is left; for example, a total of 100 with
                // 35 left records 65. The time is measured from the fixedTime stored in
                // InitializePlayState.
                CM_AppDataManager.Instance().SetCurrentLevelConsumedSmellAndTime(m_rPathManager.TotalSmellAmount - m_rPathManager.ActualSmellAmount, (Time.fixedTime - m_fStartPlayTimestamp));
                CM_AppDataManager.Instance().SaveLevelsData();

                /////////////////////////////////////////////////////////////
                // Achievements
                List<CM_LevelObject> vRatList = GetLevelObjectsWithType(CM_LevelObject.Type.TYPE_RAT);
                // Any rat on the level is enough for this achievement.
                if (vRatList.Count > 0) {
                    MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_WIN_AGAINST_RATS, MessageHandler));
                }

                List<CM_LevelObject> vCatList = GetLevelObjectsWithType(CM_LevelObject.Type.TYPE_CAT);
                if (vCatList.Count > 1) { //Greater than 1 is at least 2 cats
                    MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_WIN_AGAINST_2CATS, MessageHandler));
                }

                CM_AppDataManager rAppData = CM_AppDataManager.Instance();
                int iWorld = rAppData.CurrentWorld;
                int iLevel = rAppData.CurrentLevel;
                // The checks below compare this level's name and the saved stars, cups and points
                // against fixed targets.
                LevelName eLevelName = CM_SceneData.m_WorldsLevelsData[iWorld][iLevel].m_eLevelName;

                // Finishing the trace tutorial level with a mouse win is enough for this
                // achievement.
                if (CM_SceneData.m_WorldsLevelsData[iWorld][iLevel].m_eTutorialName == TutorialName.TUTORIAL_TRACE) {
                    MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_TRACE_TUTORIAL_COMPLETED, MessageHandler));
                }

                // The false argument is passed the same way to HasCup and GetLevelEarnedStars in
                // these checks.
                if (eLevelName == LevelName.world_0_ratto_wandering && rAppData.HasCup(iWorld, iLevel, false)) {
                    MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_PUZZLE_SOLVER, MessageHandler));
                }

                if (eLevelName == LevelName.world_0_gatto_con_ratto_dispari && rAppData.GetLevelEarnedStars(iWorld, iLevel, false) == CM_AppDataManager.m_iStarsPerLevel) {
                    MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_3_STAR_HERO, MessageHandler));
                }

                if (eLevelName == LevelName.world_0_cane_gatto_ratto_cunicolo && rAppData.HasCup(iWorld, iLevel, false)) {
                    MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_HIGH_PERFORMER, MessageHandler));
                }

                // A fixed points target of 510 for the named level; the level below uses the same
                // target.
                if (eLevelName == LevelName.world_0_final && rAppData.GetLevelPoints(iWorld, iLevel) >= 510.0f) {
                    MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_PERFECTIONIST_1, MessageHandler));
                }

                if (eLevelName == LevelName.world_1_due_ratti_corri_chiudi_porta && rAppData.GetLevelPoints(iWorld, iLevel) >= 510.0f) {
                    MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_PERFECTIONIST_2, MessageHandler));
                }

                // Only worlds 0 and 1 have achievements for completing a world, collecting all
                // stars and collecting all cups; other worlds send nothing here.
                if (rAppData.IsWorldCompleted(iWorld)) {
                    if (iWorld == 0) {
                        MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_TRAVELLER, MessageHandler));
                    } else if (iWorld == 1) {
                        MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_RATS_KILLER, MessageHandler));
                    }
                }

                // Sent when the stars earned in the world equal the stars available there, that
                // is, all of them.
                if (rAppData.GetWorldAvailableStars(iWorld) == rAppData.GetEarnedStarsPerWorld(iWorld)) {
                    if (iWorld == 0) {
                        MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_COLLECTOR_1, MessageHandler));
                    } else if (iWorld == 1) {
                        MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_COLLECTOR_2, MessageHandler));
                    }
                }

                // Same test as the stars above, applied to cups.
                if (rAppData.GetWorldAvailableCups(iWorld) == rAppData.GetEarnedCupsPerWorld(iWorld)) {
                    if (iWorld == 0) {
                        MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_TIME_WALKER_1, MessageHandler));
                    } else if (iWorld == 1) {
                        MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_TIME_WALKER_2, MessageHandler));
                    }
                }

                // The points target is checked against the current world's total, with no test of
                // which world it is.
                if (rAppData.GetEarnedPointPerWorld(iWorld) >= 26000.0f) {
                    MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_FIRST_AMONG, MessageHandler));
                }

                if (eLevelName == LevelName.world_1_due_ratti_maze && rAppData.GetLevelEarnedStars(iWorld, iLevel, false) == CM_AppDataManager.m_iStarsPerLevel) {
                    MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_MAZE_KING, MessageHandler));
                }

                if (eLevelName == LevelName.world_1_due_ratti_salotto && rAppData.HasCup(iWorld, iLevel, false)) {
                    MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_OUT_OF_MY_WAY, MessageHandler));
                }

                if (eLevelName == LevelName.world_1_due_ratti_meccanismo_boss && rAppData.GetLevelPoints(iWorld, iLevel) >= 1000.0f) {
                    MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_MIRACLE, MessageHandler));
                }

                // The leaderboard gets the total points across all levels, not this level's score.
                CM_SocialDataManager.Instance().ReportLeaderboardScore(rAppData.GetTotalPoints());
            }
            else {
                // Sent to this object's own handler; FixedUpdate starts the slow-motion coroutine
                // when it reads this message.
                MessageHandler.SendMessage(MessageHandler, new CM_BaseMessage(MessageID.MSGID_SPECIAL_EVENT_TIMELAPSE, MessageHandler));
            }
            
            // The wait state holds the level until the special-event coroutine finishes.
            CurrentState = (int)States.STATE_WAITTIMELAPSE;
		}
	}

    void InitializeWaitTimeLapse() {
	}

	/// <summary>
	/// Sends MSGID_SLOWDOWN on each fixed step while the event runs, then moves to the cut scene
	/// once m_bSpecialEventRunning is false.
	/// </summary>
	void UpdateWaitTimeLapse() {
		if( !m_bSpecialEventRunning ){
			CurrentState = (int) States.STATE_ENDLEVELCUT;
		}else{
			// Sent with a null receiver, like the other phase messages in this class.
			MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_SLOWDOWN, MessageHandler));
		}
	}

	/// <summary>
	/// Announces the final phase and creates the cut scene from the prefab, renamed so it can be
	/// found by its label.
	/// </summary>
	void InitializeEndLevelCutState() {
		m_rMessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_GAME_FINAL_PHASE, m_rMessageHandler));     
        // A new copy is made each time the state is entered.
        GameObject rScenarioNode = Instantiate(m_EndLevelScenarioPrefab) as GameObject;
        rScenarioNode.name = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINAL_CUT];
	}

	void UpdateEndLevelCutState() {
	}

	/// <summary>
	/// At most one HUD message is handled per fixed step, in this order: play, stop, menu,
	/// snapshot, camera. If play and stop both arrive, play wins.
	/// </summary>
	void DigestMessagesFromHUD() {
		// Moving between edit and play is driven only by these HUD messages.
		if ( MessageHandler.ReceivedMessageWithID(MessageID.MSGID_HUD_PLAY) != null ){
			CurrentState = (int)States.STATE_PLAY;
		}else if ( MessageHandler.ReceivedMessageWithID(MessageID.MSGID_HUD_STOP) != null ){
			CurrentState = (int)States.STATE_IDLE;
		}else if ( MessageHandler.ReceivedMessageWithID(MessageID.MSGID_HUD_INGAMEMENU) != null ){
			m_rGamePauseGUI.enabled = true;
		}else if ( MessageHandler.ReceivedMessageWithID(MessageID.MSGID_HUD_SNAPSHOT) != null ){
			// The snapshot countdown starts only on mouse-and-keyboard platforms; on other
			// platforms the message is ignored.
			if( CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD ){
				m_iFramesToWaitScreenshots = m_iStartFrame;
                CM_AppDataManager.Instance().ScreeenshotUsed = true;
            }
		}else if ( MessageHandler.ReceivedMessageWithID(MessageID.MSGID_HUD_CAMERA) != null ){
			// Switching to the next camera is allowed only during a run.
			if( m_rCameraManager != null && CurrentState == (int)States.STATE_PLAY ){
				MessageHandler.SendMessage(m_rCameraManager.MessageHandler, new CM_BaseMessage(MessageID.MSGID_TO_NEXT_CAMERA, MessageHandler));
			}
		}else if ( MessageHandler.ReceivedMessageWithID(MessageID.MSGID_HUD_FASTFORWARD) != null ){
		}else if ( MessageHandler.ReceivedMessageWithID(MessageID.MSGID_HUD_SMELLSHIFT) != null ){
		}
	}

    /// <summary>
    /// Calls SaveCurrentState on every registered object, so each one applies its queued state
    /// change before the state updates run.
    /// </summary>
    public void SaveAllCurrentStates() {
        foreach (CM_LevelObject rObject in m_vLevelObjects) {
            rObject.SaveCurrentState();
        }
    }

	/// <summary>
	/// Duplicates are not checked, so an object registered twice is saved twice on each step.
	/// </summary>
	public void RegisterLevelObject(CM_LevelObject rLevelObject) {
		m_vLevelObjects.Add(rLevelObject);
	}

	/// <summary>
	/// Returns a new list in registration order on each call; it is empty when nothing matches.
	/// </summary>
	public List<CM_LevelObject> GetLevelObjectsWithType(CM_LevelObject.Type eType ) {
		List<CM_LevelObject> vRetList = new List<CM_LevelObject>();

		foreach (CM_LevelObject rObject in m_vLevelObjects ){
			if( rObject.ObjectType == eType ){
				vRetList.Add(rObject);
			}
		}

		return vRetList;
	}

	/// <summary>
	/// Like GetLevelObjectsWithType, but filters by HasProperty, so one object can appear in
	/// several property lists.
	/// </summary>
	public List<CM_LevelObject> GetLevelObjectsWithProperty(CM_LevelObject.Property eProperty ) {
		List<CM_LevelObject> vRetList = new List<CM_LevelObject>();

		foreach( CM_LevelObject rObject in m_vLevelObjects ){
			if( rObject.HasProperty(eProperty) ){
				vRetList.Add(rObject);
			}
		}

		return vRetList;
	}

    /// <summary>
    /// Nodes not found in Start are skipped; this has no effect if it is called before Start has
    /// resolved the nodes.
    /// </summary>
    public void SetActiveToWorld(bool bActive) {
        for(int i=0; i<m_vNodesToShutdown.Length; ++i) {
            if( m_vNodesToShutdown[i].m_rNode ){
                m_vNodesToShutdown[i].m_rNode.SetActive(bActive);
            }
        }
    }

    /// <summary>
    /// Keeps the scene's lightmaps at their indices and appends the new ones after them. For
    /// example, a scene with 2 lightmaps ends up with 5, and the three final-cut maps sit at
    /// indices 2, 3 and 4.
    /// </summary>
    void SetLightmaps(CM_Utils.TextureId[] vLightmapsToAdd) {
        LightmapData[] vOriginal = LightmapSettings.lightmaps;
        // The array is rebuilt rather than extended because LightmapSettings.lightmaps is assigned
        // as a whole.
        LightmapData[] vLighmapsOutput = new LightmapData[vOriginal.Length + vLightmapsToAdd.Length];

        for(int i=0; i<vOriginal.Length; ++i) {
            vLighmapsOutput[i] = vOriginal[i];
        }

        // Only lightmapFar is set on each new entry.
        for(int j=0; j<vLightmapsToAdd.Length; ++j) {
            LightmapData sData    = new LightmapData();
            sData.lightmapFar     = Resources.Load(CM_Utils.m_sdictTextureNames[vLightmapsToAdd[j]], typeof(Texture2D)) as Texture2D;
            vLighmapsOutput[vOriginal.Length + j] = sData;
        }

        LightmapSettings.lightmaps = vLighmapsOutput;
    }

    /// <summary>
    /// Chooses the tutorial class from the current level's tutorial name. A standalone scene, or a
    /// level with no matching name, gets the plain CM_BaseLevelTutorial.
    /// </summary>
    CM_BaseLevelTutorial GetLevelTutorial() {
        CM_BaseLevelTutorial rRetLevelTutorial = null;
		int  iSelectedWorld, iSelectedLevel;
		// With no scene manager the indices are -1, which routes to the base tutorial before the
		// level data is indexed.
		if( m_rSceneManager != null ){
			iSelectedWorld = CM_AppDataManager.Instance().CurrentWorld;
			iSelectedLevel = CM_AppDataManager.Instance().CurrentLevel;
		}else{
			iSelectedWorld = -1;
			iSelectedLevel = -1;
		}

        // Negative indices are handled here, so the lookups below are done only with valid world
        // and level numbers.
        if( iSelectedWorld < 0 || iSelectedLevel < 0 ){
			rRetLevelTutorial = new CM_BaseLevelTutorial(this);
		}else if( CM_SceneData.m_WorldsLevelsData[iSelectedWorld][iSelectedLevel].m_eTutorialName == TutorialName.TUTORIAL_DRAW ){
            rRetLevelTutorial = new CM_LevelTutorial_W1L1(this);
        }else if( CM_SceneData.m_WorldsLevelsData[iSelectedWorld][iSelectedLevel].m_eTutorialName == TutorialName.TUTORIAL_UNDO ){
			rRetLevelTutorial = new CM_LevelTutorial_W1L2(this);
		}else if( CM_SceneData.m_WorldsLevelsData[iSelectedWorld][iSelectedLevel].m_eTutorialName == TutorialName.TUTORIAL_TRACE ){
			rRetLevelTutorial = new CM_LevelTutorial_W1L3(this);
		}else{
			rRetLevelTutorial = new CM_BaseLevelTutorial(this);
		}

        return rRetLevelTutorial;
	}
    #endregion //BASE



    #region UPDATE
    /// <summary>
    /// Per-frame work: the tutorial update, opening the pause menu with Escape, and the screenshot
    /// countdown.
    /// </summary>
    public override void Update() {
        base.Update();

        // Runs before the Escape check so the hint-menu state is current for this frame.
        m_rLevelTutorial.Update();

        // Escape opens the pause menu only when it is not already open and the tutorial hint menu
        // is not showing.
        if (!m_rLevelTutorial.HintMenuEnabled && !Pause){
            if (Input.GetKeyDown(KeyCode.Escape)) {
                m_rGamePauseGUI.enabled = true;
            }
        }

        // The countdown runs only with the SPen plugin or on mouse and keyboard, the cases where a
        // snapshot can be started.
        if (CM_SPenPlugin.Instance() != null || CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD) {
            // Lowers the count once per frame and stops at -1. From 10 it reaches the flash frames
            // 9 to 6, the capture at 3 and the canvas call at 0.
            if (m_iFramesToWaitScreenshots >= 0) {
                --m_iFramesToWaitScreenshots;
            }

            // The capture runs when the count is 3, after the flash frames (6 to 9) have ended, so
            // the flash overlay is not in the image.
            if (m_iFramesToWaitScreenshots == m_iScreenshotFrame) {
                Application.CaptureScreenshot("screenshot.png");
            }

            // The canvas is opened only on the SPen platform, 3 frames after the capture.
            if (m_iFramesToWaitScreenshots == m_iCanvasFrame && CM_SPenPlugin.Instance() != null) {
                CM_SPenPlugin.Instance().goToSCanvas();
            }
        }
    }

	/// <summary>
	/// The order of steps matters: special events are started, HUD messages are read, state changes
	/// are applied, the current state is updated, then the tutorial and brawl checks run.
	/// </summary>
	public override void FixedUpdate() {
        // New events don't start while one is running or while fast-forward is held; the simple
        // event is checked before the time-lapse one.
        if (!m_bSpecialEventRunning && !m_rLevelHUD.FastForwardPressed) {
            if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_SPECIAL_EVENT_SIMPLE) != null){
                StartCoroutine( SpecialEventSimple(m_fSpecialEventSimple) );
            }
			else if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_SPECIAL_EVENT_TIMELAPSE) != null){
                StartCoroutine( SpecialEventTimeLapse(m_fSpecialEventTimeLapse) );
            }
		}

		// HUD messages are read before the state changes are applied, so a play or stop request is
		// applied on this same step.
		DigestMessagesFromHUD();

		// Applies queued state changes on every object, this one included, which runs the matching
		// Initialize method before the per-state update below.
		SaveAllCurrentStates();
		// Exactly one update runs per step, for the state that SaveAllCurrentStates just applied.
		switch ((States)CurrentState){
			case States.STATE_INTRO         : UpdateIntroState();         break;
			case States.STATE_IDLE          : UpdateIdleState();          break;
			case States.STATE_PLAY          : UpdatePlayState();          break;
			case States.STATE_WAITTIMELAPSE : UpdateWaitTimeLapse();      break;
			case States.STATE_ENDLEVELCUT   : UpdateEndLevelCutState();   break;
			default: break;
		}
		// The tutorial's fixed update runs after the level's state update.
		m_rLevelTutorial.FixedUpdate();

		//Check collison between rats
		for( int i=0; i<m_vRatsList.Count; ++i ){
			// Each unordered pair is tested once, j starting after i; with three rodents the pairs
			// are (0,1), (0,2) and (1,2). Rodents in a terminal state are skipped.
			CM_Rodent rRat1 = m_vRatsList[i] as CM_Rodent;
			if( !rRat1.InTerminalState ){
				// The inner loop is skipped when the first rodent is already in a terminal state.
				for( int j=i+1; j<m_vRatsList.Count; ++j ){
					CM_Rodent rRat2 = m_vRatsList[j] as CM_Rodent;
					if( !rRat2.InTerminalState ){
						Vector3 vRatPos = rRat2.transform.position;
						//Control distance and path (there are not wall or doors that divide them)
						if( CM_Utils.PointsAreClose(rRat1.transform.position,rRat2.transform.position, 1.5f) && rRat1.CheckFreePath(vRatPos, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_OBSTACLE]) && rRat1.CheckFreePath(vRatPos, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_WALL_ENABLE]) && rRat1.CheckFreePath(vRatPos, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_DOOR])) {
							// The rodent with the lower list index gets MASTER and the other gets
							// SLAVE. A brawl needs the two within 1.5 units with no obstacle,
							// enabled wall or door between them.
							m_rMessageHandler.SendMessage(rRat1.MessageHandler, new CM_LevelMessage(MessageID.MSGID_RODENT_BRAWL_MASTER,m_rMessageHandler,this));
							m_rMessageHandler.SendMessage(rRat2.MessageHandler, new CM_LevelMessage(MessageID.MSGID_RODENT_BRAWL_SLAVE, m_rMessageHandler,this));

                            // Achievements
	                        if( rRat1.ObjectType == Type.TYPE_RAT && rRat2.ObjectType == Type.TYPE_RAT ) {
                                // Sent only when both rodents are rats; a mouse-and-rat pair still
                                // brawls but earns nothing.
                                MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_ACHIEV_RAT_RAT_BRAWL, MessageHandler));
	                        }
		                }
					}
				}
			}
		}

		// The base fixed update runs last, after all of this level's own work.
		base.FixedUpdate();
	}
    #endregion //UPDATE



    #region GUI
    /// <summary>
    /// Acts only on Repaint events, so it runs once per drawn frame and only during play.
    /// </summary>
    void OnGUI() {
        // Other event types such as Layout are ignored, so the time scale and loop sound are set
        // once per repaint.
        if( Event.current.type == EventType.Repaint && CurrentState == (int)States.STATE_PLAY ){
            m_fCurrentGameSpeed = 1.0f;
            if( m_rLevelHUD.FastForwardPressed ){
                m_fCurrentGameSpeed = m_fFastGameSpeed;
            }

            // A time scale of 0 is kept, so a pause set elsewhere is not overridden by the speed
            // setting.
            if ( Time.timeScale > 0.0f ){
                Time.timeScale = m_fCurrentGameSpeed;
            }

            // The loop sound follows the button: started when it is pressed and stopped when it is
            // released.
            if( m_rLevelHUD.FastForwardPressed ){
                if( m_rFastForwardLoop != null && !m_rFastForwardLoop.isPlaying ) {
                    m_rFastForwardLoop.Play();
                }
            } else if( m_rFastForwardLoop != null && m_rFastForwardLoop.isPlaying ) {
                m_rFastForwardLoop.Stop();
            }
        }
    }
    #endregion //GUI



    #region Coroutines
    /// <summary>
    /// Holds m_bSpecialEventRunning true for fTime real seconds without touching the time scale;
    /// realtimeSinceStartup keeps the wait length independent of Time.timeScale.
    /// </summary>
    IEnumerator SpecialEventSimple(float fTime) {
        if( m_rFastForwardLoop ) {
            m_rFastForwardLoop.Stop();
        }

		// Set before the first yield, so UpdateWaitTimeLapse sees the event as running from the
		// next fixed step.
		m_bSpecialEventRunning = true;
        // The end time is taken from realtimeSinceStartup, so 1.5 seconds stays 1.5 seconds even
        // with the time scale changed.
        float pauseEndTime = Time.realtimeSinceStartup + fTime;
        while( Time.realtimeSinceStartup < pauseEndTime ){
            yield return 0;
        }

		m_bSpecialEventRunning = false;
    }

	/// <summary>
	/// Slows the game to 5% speed for fTime real seconds, then sets the time scale back to 1.0.
	/// </summary>
	IEnumerator SpecialEventTimeLapse(float fTime) {
        if( m_rFastForwardLoop ) {
            m_rFastForwardLoop.Stop();
        }

		m_bSpecialEventRunning = true;
		// At 0.05, the 0.5 real seconds of this event are about 0.025 seconds of game time.
		Time.timeScale      = 0.05f;
		float pauseEndTime  = Time.realtimeSinceStartup + fTime;
		while( Time.realtimeSinceStartup < pauseEndTime ){
			yield return 0;
		}
		// The time scale is set to exactly 1.0, not to the value it had before, so a fast-forward
		// speed is not brought back.
		Time.timeScale = 1.0f;

		m_bSpecialEventRunning = false;
	}
	#endregion //Coroutines

    /// <summary>
    /// Applies pending state changes before the base class saves its own state; each requested
    /// state's Initialize method runs here.
    /// </summary>
    public override void SaveCurrentState() {
        if( m_vChangeStateRequest.Count > 0 ){
            // Only the last request counts; with two requests in one step, the earlier one is
            // dropped and its Initialize method never runs.
            NextState = m_vChangeStateRequest[m_vChangeStateRequest.Count-1];
            if( Debug.isDebugBuild && m_vChangeStateRequest.Count > 1 ){
                Debug.LogWarning("ATTENZIONE "+name+" ha subito piu di un cambio di stato nello stesso frame.");
            }

            // The list is cleared before the Initialize call, so a request made during
            // initialization waits for the next SaveCurrentState.
            m_vChangeStateRequest.Clear();
            switch ((States)NextState) {
                case States.STATE_INTRO         : InitializeIntroState();           break;
                case States.STATE_IDLE          : InitializeIdleState();            break;
                case States.STATE_PLAY          : InitializePlayState();            break;
                case States.STATE_WAITTIMELAPSE : InitializeWaitTimeLapse();        break;
                case States.STATE_ENDLEVELCUT   : InitializeEndLevelCutState();     break;
                default: break;
            }
        }

        // The base save runs after NextState is set and its Initialize method has run.
        base.SaveCurrentState();
    }
}
