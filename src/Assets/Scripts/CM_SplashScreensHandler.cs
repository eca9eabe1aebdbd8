/*
 * Plays the startup splash sequence. Awake loads texture atlases and schedules one splash, plus a
 * second on gamepad platforms. OnGUI draws the splashes each frame. FixedUpdate tells the scene
 * manager the scene is complete once the last splash has ended.
 */
using UnityEngine;

public class CM_SplashScreensHandler : MonoBehaviour
{
	CM_SplashScreen m_rFirstSplash;
	CM_SplashScreen m_rSecondSplash;
    float           m_fEndSceneTime;
	protected CM_MessageHandler m_myMessageHandler;
	
	CM_SceneManager       		m_rSceneManager;

	float                       m_fFirstSplash_Timelength = 2.0f;
	float                       m_fSecondSplash_Timelength = 5.0f;
	float                       m_fFadeTime = 1.00f;

	public void Awake()
	{
		// Load specific textures
		if(CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_SPEN)
		{
			CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGB_SPEN);
		}

		// Load common textures
		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA);
		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_UI_1);
		
		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGB);
		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA_1);
		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA_2);
		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_RATE_1);
		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_RATE_2);

		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_IAP);
		
		// Splash times are absolute Time.time values taken here; starting at 0, the first splash
		// runs from 0 to 2 with no fade-in and fades out from 1.
		float fActualTime = Time.time;
				
		// First logo
		float fEndFirstSplashTime = fActualTime + m_fFirstSplash_Timelength;
		m_rFirstSplash = new CM_SplashScreen(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_SPLASH_BLACKBACKGROUND], fActualTime, fEndFirstSplashTime, 0.0f, m_fFadeTime);
		
		m_fEndSceneTime = fEndFirstSplashTime;
		
		// Second logo (if necessary)
		if(CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_GAMEPAD)
		{
			// The second splash starts one fade length before the first ends, so they cross-fade.
			// Starting at 0, it runs from 1 to 6, fades in from 1 to 2 and out from 5 to 6, and
			// the scene ends at 6 instead of 2.
			fActualTime = fEndFirstSplashTime - m_fFadeTime;
			float fEndSecondSplashTime = fActualTime + m_fSecondSplash_Timelength;
			m_rSecondSplash = new CM_SplashScreen(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_SPLASH_GAMEPAD], fActualTime, fEndSecondSplashTime, m_fFadeTime, m_fFadeTime);
			
			m_fEndSceneTime = fEndSecondSplashTime;
		}
		else
		{
			m_rSecondSplash = null;
		}

		m_myMessageHandler = new CM_MessageHandler();
	}

	public void Start()
	{
		GameObject p_SceneManager = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
		
		if(null != p_SceneManager)
		{
			m_rSceneManager = p_SceneManager.GetComponent<CM_SceneManager>();
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogWarning("CM_SplashScreensHandler.Start: attenzione CM_SceneManager non trovato!");
		}
	}
	
	public void OnEnable()
	{
	}

	public void OnDestroy()
	{
		m_myMessageHandler.RemoveFromDispatcher();
	}
	
	public void FixedUpdate()
	{
		// Needs the scene manager found in Start; without it the completion message is never sent.
		// Disabling the component afterwards makes the message go only once and also stops OnGUI.
		if(Time.time >= m_fEndSceneTime && null != m_rSceneManager)
		{
			m_myMessageHandler.SendMessage(m_rSceneManager.MessageHandler, new CM_BaseMessage(MessageID.MSGID_SCENE_COMPLETE, m_myMessageHandler));
			enabled = false;
		}
	}
	
	public void OnGUI()
	{
		GUI.depth = (int) CM_Utils.GUIDepth.GUI_MAINMENUPAGE;
		
		if(m_rFirstSplash != null)
		{
			// The second splash is drawn after the first, so it lands on top during the
			// cross-fade.
			m_rFirstSplash.SplashScreenOnGUI();
		}
		
		if(m_rSecondSplash != null)
		{
			m_rSecondSplash.SplashScreenOnGUI();
		}
	}
}
