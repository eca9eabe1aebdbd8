/*
 * Static calls for interstitial ads with no state of their own. HasCachedInterstitial gives a
 * fixed answer and ShowInterstitial writes one log line. The cache, finish, fail-to-load and show
 * events each have an Add method and a matching Remove method, and all of them take the same
 * Action<string> type.
 */
using UnityEngine;

public class CM_ChartBoostWrapper
{
	//==============================
	// PUBLIC FUNCTIONS
	//==============================
	public static void Initialize()
	{
	}
	
	//----------------------------------------
	
	public static bool HasCachedInterstitial()
	{
		// The flag is fixed at true, so any caller that checks it before calling ShowInterstitial
		// always goes ahead.
		bool bHasCachedInt = true;
		return(bHasCachedInt);
	}
	
	//----------------------------------------
	
	public static void CacheInterstitial()
	{
	}
	
	//----------------------------------------
	
	public static void ShowInterstitial()
	{
		// This log line is the method's whole effect. Unlike the plugin logs elsewhere, it is not
		// wrapped in an isDebugBuild check, so it also prints in release builds.
		Debug.Log("ChartBoost: ShowInterstitial");
	}
	
	//----------------------------------------
	
	public static void AddDidCacheInterstitialEvent(System.Action<string> evtDidCacheInterstitialEvent)
	{
	}
	
	//----------------------------------------
	
	public static void AddDidFinishInterstitialEvent(System.Action<string> evtDidFinishInterstitialEvent)
	{
	}
	
	//----------------------------------------
	
	public static void AddDidFailToLoadInterstitialEvent(System.Action<string> evtDidFailToLoadInterstitialEvent)
	{
	}
	
	//----------------------------------------
	
	public static void AddDidShowInterstitialEvent(System.Action<string> evtDidShowInterstitialEvent)
	{
	}
	
	//----------------------------------------
	
	public static void RemoveDidCacheInterstitialEvent(System.Action<string> evtDidCacheInterstitialEvent)
	{
	}
	
	//----------------------------------------
	
	public static void RemoveDidFinishInterstitialEvent(System.Action<string> evtDidFinishInterstitialEvent)
	{
	}
	
	//----------------------------------------
	
	public static void RemoveDidFailToLoadInterstitialEvent(System.Action<string> evtDidFailToLoadInterstitialEvent)
	{
	}
	
	//----------------------------------------
	
	public static void RemoveDidShowInterstitialEvent(System.Action<string> evtDidShowInterstitialEvent)
	{
	}
}
