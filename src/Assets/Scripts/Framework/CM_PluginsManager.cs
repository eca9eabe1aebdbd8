/*
 * Creates the enabled third-party plugin components on its own GameObject, picking them from
 * CM_GameConfig flags and the platform family. It then forwards pause and resume to each plugin in
 * list order. The list is built lazily by whichever of Awake, OnPause or OnResume runs first, so
 * forwarding works even if a pause arrives before Awake. Other code reaches the manager through
 * Instance, which looks it up on the scene manager object.
 */
using UnityEngine;
using System.Collections.Generic;

// Orchestrates necessary third party services.
public class CM_PluginsManager : MonoBehaviour
{
	private static CM_PluginsManager m_rReference = null;
	/// <summary>
	/// Stays null until InitializePlugins runs; that null check is what keeps the plugins from
	/// being built twice.
	/// </summary>
	private List<CM_BasePlugin> m_vPlugins;

	public GameObject m_rKamcordPrefab;

	public void Awake()
	{
		if(m_vPlugins == null)
		{
			InitializePlugins();
		}
	}

	// Use this for initialization
	public void Start()
	{
		
	}
	
	/// OnPause()
	/// Invocare OBBLIGATORIAMENTE quando l'applicazione Ã¨ in pausa, a seguito chiamata OnApplicationPause() monobehaviour.
	public void OnPause()
	{
		if(m_vPlugins == null)
		{
			InitializePlugins();
		}
		
		foreach(CM_BasePlugin rPlugin in m_vPlugins)
		{
			rPlugin.OnPause();	
		}
	}
	
	/// OnResume()
	/// Invocare OBBLIGATORIAMENTE quando l'applicazione riprende, a seguito chiamata OnApplicationPause() monobehaviour.
	public void OnResume()
	{
		if(m_vPlugins == null)
		{
			InitializePlugins();
		}
		
		foreach(CM_BasePlugin rPlugin in m_vPlugins)
		{
			rPlugin.OnResume();	
		}
	}
			
	private void InitializePlugins()
	{
		m_vPlugins = new List<CM_BasePlugin>();
		
		if(CM_GameConfig.Instance().UseFlurryPlugin)
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("CM_PluginsManager.InitializePlugins() -> Aggiungo la plugin Flurry");
			}
			
			m_vPlugins.Add(gameObject.AddComponent<CM_FlurryPlugin>());
		}
		
		if(CM_GameConfig.Instance().UseChartBoostPlugin)
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("CM_PluginsManager.InitializePlugins() -> Aggiungo la plugin ChartBoost");
			}
			
			m_vPlugins.Add(gameObject.AddComponent<CM_ChartBoostPlugin>());
		}
		
		if(CM_GameConfig.Instance().UseKamcordPlugin)
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("CM_PluginsManager.InitializePlugins() -> Aggiungo la plugin Kamcord");
			}
			
			// The prefab copy is made a child of this GameObject, so it is destroyed along with
			// the manager's object.
			GameObject rKamcordGO = Instantiate(m_rKamcordPrefab) as GameObject;
			rKamcordGO.transform.parent = gameObject.transform;
			rKamcordGO.name = "Kamcord";
			
			m_vPlugins.Add(gameObject.AddComponent<CM_KamcordPlugin>());
		}
		
		CM_GameConfig.Instance().UseGameCirclePlugin = false;
		if(CM_GameConfig.Instance().UseGameCirclePlugin)
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("CM_PluginsManager.InitializePlugins() -> Aggiungo la plugin GameCircle");
			}
			
			m_vPlugins.Add(gameObject.AddComponent<CM_GameCirclePlugin>());
		}
		
		// The SPen plugin is chosen by the platform family rather than by a config flag.
		if(CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_SPEN)
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("CM_PluginsManager.InitializePlugins() -> Aggiungo la plugin SPen");
			}
			
			m_vPlugins.Add(gameObject.AddComponent<CM_SPenPlugin>());
		}
	}
		
	public static CM_PluginsManager Instance()
	{
		// The lookup is retried on every call until it finds the component; a miss returns null
		// and logs an error only in debug builds.
		if(m_rReference == null)
		{
			GameObject rSceneManager = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
			if(rSceneManager != null)
			{
				m_rReference = rSceneManager.GetComponent<CM_PluginsManager>();
			}
		}
		
		if(Debug.isDebugBuild && m_rReference == null)
		{
			Debug.LogError("CM_PluginsManager.Instance() -> manager not found!");
		}
		
		return m_rReference;
	}
}
