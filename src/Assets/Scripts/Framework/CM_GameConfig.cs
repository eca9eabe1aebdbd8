using UnityEngine;

// Build settings of the game: platform, plug-ins in use, debug switches and the full version purchase.
public class CM_GameConfig
{
	private static CM_GameConfig m_rSingleton = null;

	// Plug-in settings
	public static readonly int								ChartBoostLevelCounterLimit	= 3;
	public static readonly float							ChartBoostNextAdsTimeLength	= 180.0f;
	public static readonly string							FlurryApiKey_iOS			= "FLURRY_API_KEY_PLACEHOLDER";
	public static readonly string							FacebookAppID				= "000000000000000";
	public static readonly string							FacebookGameLinkURL			= "http://website.example/";
	public static readonly Kamcord.YouTubeVideoCategory		KamcordYoutubeCategory		= Kamcord.YouTubeVideoCategory.Games;
	public static readonly string							KamcordYoutubeTags			= "From Cheese, puzzle, mice, cheese";

	// Store product that unlocks the full version
	public static readonly string							FullVersionProductId		= "fromcheese_full_version";

	// Platform
	public CM_Utils.PlatformFamily	PlatformFamily			= CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD;

	// Plug-ins
	public bool						UseFlurryPlugin			= true;
	public bool						UseChartBoostPlugin		= true;
	public bool						UseKamcordPlugin		= true;
	public bool						UseGameCenterPlugin		= true;
	public bool						UseAppUpPlugin			= false;
	public bool						UseAdMobPlugin			= false;
	public bool						UseGameCirclePlugin		= false;

	// Debug
	public bool						IsBeta					= false;
	public bool						DebugLevelsData			= false;
	public bool						DebugAchievementData	= false;
	public bool						DEBUG_ForceLevelsUnlock	= false;

	// Free version with try-and-buy locks until the store reports the full version bought
	public bool FreeVersion
	{
		get { return !StoreBinding.IsPurchased(FullVersionProductId); }
	}

	public bool FreeVersionTryAndBuy
	{
		get { return FreeVersion; }
	}

	public void PurchaseFullVersion()
	{
		if(StoreBinding.RequestPurchase(FullVersionProductId) && Debug.isDebugBuild)
		{
			Debug.Log("CM_GameConfig.PurchaseFullVersion() -> full version purchased");
		}
	}// !PurchaseFullVersion()

	public static CM_GameConfig Instance()
	{
		if(null == m_rSingleton)
		{
			m_rSingleton = new CM_GameConfig();
		}
		return m_rSingleton;
	}// !Instance()
}// !CM_GameConfig
