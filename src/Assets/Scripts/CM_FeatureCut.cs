using UnityEngine;

//Questo componente attende la fine dell'animazione della feature cut presente nella scena (o un tocco dello schermo)
//e comunica poi al CM_SceneManager il completamento della fase pre-livello
public class CM_FeatureCut : MonoBehaviour {

	//Dati
	private	CM_MessageHandler				m_myMessageHandler;
	private CM_SceneManager					m_rSceneManager;
	private GameObject						m_rAnimationObject;
	private bool							m_bClosing;
	private float							m_fEndTimeStamp;

	// m_aFeatureCutsLabels		Contains the labels of the difference feature cut animations in the scene
	private	CM_Utils.StringLabel[	]		m_aFeatureCutsLabels = { CM_Utils.StringLabel.LABEL_OBJECT_FEATURECUT_CAT, CM_Utils.StringLabel.LABEL_OBJECT_FEATURECUT_DOG, CM_Utils.StringLabel.LABEL_OBJECT_FEATURECUT_DOOR, CM_Utils.StringLabel.LABEL_OBJECT_FEATURECUT_FAN, CM_Utils.StringLabel.LABEL_OBJECT_FEATURECUT_RAT, CM_Utils.StringLabel.LABEL_OBJECT_FEATURECUT_RATS };

	//Funzioni
	public void Awake(){
		m_myMessageHandler = new CM_MessageHandler();
	}
		
	public void OnEnable(){
	}
	
	public void OnDestroy(){
		m_myMessageHandler.RemoveFromDispatcher ();
	}
	
	public void Start(){
		// Get the scene manager
		GameObject sceneManagerGameObject = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
		if (sceneManagerGameObject != null) {
			m_rSceneManager	= sceneManagerGameObject.GetComponent<CM_SceneManager> ();
		}
		else {
			//if sceneManager is null it's ok, this component won't opearte
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("CM_FeatureCut.Start: attenzione CM_SceneManager non trovato!");
			}
		}  



		// Finds the animation object
		foreach (CM_Utils.StringLabel label in m_aFeatureCutsLabels) {
			// The first label found, in array order, wins. GameObject.Find only returns active
			// objects.
			if (GameObject.Find(CM_Utils.m_sdictLabels[label]) != null) {
				m_rAnimationObject = GameObject.Find(CM_Utils.m_sdictLabels[label]);
				break;
			}
		}
		
		// Gets the end time
		if(m_rAnimationObject != null) {
			// The end time is now plus the length of the default clip. For example, Time.time 3.0
			// and a 4.5 s clip end at 7.5.
			m_fEndTimeStamp = Time.time + m_rAnimationObject.animation[m_rAnimationObject.animation.clip.name].length;
		}
		else {
			// m_fEndTimeStamp stays 0 here, so the first Update ends the pre-level phase
			// immediately.
			Debug.LogWarning("CM_FeatureCut.Start: attenzione FeatureCut non trovata!");
		}
	}
	
	public void	Update()	{
		if (!m_bClosing) {
			// Checks if the skip button was pressed or the time was over
			if (Time.time >= m_fEndTimeStamp || CM_InputManager.IsTouching) {
				// Without a scene manager nothing is sent, but m_bClosing is still set.
				if(m_rSceneManager != null) {
					m_myMessageHandler.SendMessage(m_rSceneManager.MessageHandler, new CM_BaseMessage(MessageID.MSGID_SCENE_COMPLETE_PRELEVEL, m_myMessageHandler));
				}
				// This guarantees the pre-level message is sent at most once.
				m_bClosing = true;
			}
		}
	}
	
}
