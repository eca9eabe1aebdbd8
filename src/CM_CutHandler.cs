/*
 * Waits a fixed delay from Awake, then sends a scene-complete message to the scene manager and
 * disables itself, so the message goes out once. The scene manager is found by object name in
 * Start; if it is missing, only a debug warning is logged and nothing is ever sent.
 */
using UnityEngine;

public class CM_CutHandler : MonoBehaviour
{
	float m_fAnimStartTime;
	/// <summary>
	/// Delay in seconds, compared with Time.time.
	/// </summary>
	float m_animTimeLength = 4;
	
	protected CM_MessageHandler  m_myMessageHandler;
	private CM_SceneManager m_rSceneManager;

	public CM_CutHandler ()
	{
	}
	
	// Use this for initialization
	public void Awake ()
	{
		m_myMessageHandler = new CM_MessageHandler();
		
		m_fAnimStartTime = Time.time;
	}
	
	// Use this for initialization
	public void Start ()
	{
		GameObject rSceneManagerHandler = GameObject.Find( CM_Utils.m_sdictLabels [ CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER ] );
		
		if ( rSceneManagerHandler != null )
		{
			m_rSceneManager = rSceneManagerHandler.GetComponent <CM_SceneManager> ();
		}
		else if ( Debug.isDebugBuild )
		{
			Debug.LogWarning ( "CM_CutHandler.Start: attenzione CM_SceneManager non trovato!" );
		}
	}
	
	public void OnEnable ()
	{
	}
	
	public void OnDestroy ()
	{
		m_myMessageHandler.RemoveFromDispatcher();
	}
	
	public void FixedUpdate ()
	{
		if ( Time.time >= m_fAnimStartTime + m_animTimeLength && m_rSceneManager != null )
		{
			m_myMessageHandler.SendMessage ( m_rSceneManager.MessageHandler, new CM_BaseMessage ( MessageID.MSGID_SCENE_COMPLETE, m_myMessageHandler ) );
			
			// Disabling stops further FixedUpdate calls and repeat sends.
			enabled = false;
		}
	}
}
