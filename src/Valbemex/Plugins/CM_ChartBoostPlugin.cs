using UnityEngine;

/// <summary>
/// CM chart boost plugin.
/// </summary>
public class CM_ChartBoostPlugin : CM_BasePlugin
{
    #region Attributes

    /// <summary>
    /// Starts at the maximum so the first ShowAds call passes the counter check without waiting for
    /// any calls to be counted.
    /// </summary>
    private int     m_iCounter              = int.MaxValue;
    private float   m_fNextAdsTimestamp     = -1.0f;

    #endregion


    #region Static Methods
    /// <summary>
    /// Returns the singleton instance of the plugin.
    /// </summary>
    /// <returns>The instance.</returns>
    public static CM_ChartBoostPlugin Instance()
    {
        // Holds null until some instance's Awake has run, and then the most recently awakened one.
        return sm_rPluginReference;
    }// !Instance()
    #endregion


    #region Singleton

    // static reference to the plugin
    private static CM_ChartBoostPlugin sm_rPluginReference = null;

    #endregion


    #region Unity overridden methods

    public void Awake()
    {
        // set the singleton reference
        sm_rPluginReference = this;

        // Initializes the chartboost plugin
        CM_ChartBoostWrapper.Initialize();

        // These four registrations are paired one for one with the removals in OnDestroy; keep
        // both lists in step.
        CM_ChartBoostWrapper.AddDidCacheInterstitialEvent(DidCacheInterstitialEvent);
        CM_ChartBoostWrapper.AddDidFinishInterstitialEvent(DidFinishInterstitialEvent);
        CM_ChartBoostWrapper.AddDidFailToLoadInterstitialEvent(DidFailToLoadInterstitialEvent);
        CM_ChartBoostWrapper.AddDidShowInterstitialEvent(DidShowInterstitialEvent);

        m_fNextAdsTimestamp = float.MinValue;
        // Awake sets the same opening state as the field initializers: the first ShowAds call is
        // not held back by time or count.
        m_iCounter          = int.MaxValue;
    }// !Awake()

    public void Start()
    {

    }// !Start()

    /// <summary>
    /// Removes exactly the handlers added in Awake, so the wrapper no longer calls back into this
    /// destroyed object.
    /// </summary>
    public void OnDestroy()
    {
        CM_ChartBoostWrapper.RemoveDidCacheInterstitialEvent( DidCacheInterstitialEvent );
        CM_ChartBoostWrapper.RemoveDidFinishInterstitialEvent( DidFinishInterstitialEvent );
        CM_ChartBoostWrapper.RemoveDidFailToLoadInterstitialEvent( DidFailToLoadInterstitialEvent ); 
        CM_ChartBoostWrapper.RemoveDidShowInterstitialEvent( DidShowInterstitialEvent );
    }// !OnDestroy()

    #endregion


    #region Methods

    /// <summary>
    /// Shows the advs.
    /// </summary>
    public void ShowAds()
    {
        // Both the cooldown and the call count must be satisfied. For example, with a limit of 3,
        // a shown ad resets the count to 0, and three held-back calls raise it to 3.
        if (Time.time >= m_fNextAdsTimestamp &&
            m_iCounter >= CM_GameConfig.ChartBoostLevelCounterLimit)
        {
            if (!CM_ChartBoostWrapper.HasCachedInterstitial())
            {
                // Only asks for an ad to be loaded. The timestamp and counter are left untouched,
                // so the next ShowAds call tries again. DidCacheInterstitialEvent shows the ad
                // once it has loaded.
                CM_ChartBoostWrapper.CacheInterstitial();
            }// !if
            else
            {
                CM_ChartBoostWrapper.ShowInterstitial();

                // Mirrors the reset in DidCacheInterstitialEvent; both show paths must start the
                // same cooldown.
                m_fNextAdsTimestamp = Time.time + CM_GameConfig.ChartBoostNextAdsTimeLength;
                m_iCounter = 0;
            }// !else
        }
        else
        {
            // Counts every held-back call, including calls blocked only by the cooldown.
            m_iCounter++;
        }// !else
    }// !ShowAds()

    /// <summary>
    /// Callback event for cache interstitial.
    /// </summary>
    /// <param name="strLocation">String location.</param>
    private void DidCacheInterstitialEvent(string strLocation)
    {
        if (Debug.isDebugBuild)
            Debug.Log("CM_ChartBoostPlugin.DidCacheInterstitialEvent() -> " + strLocation);

        // Showing straight from this callback means an ad requested by ShowAds appears as soon as
        // it loads, with no second ShowAds call.
        CM_ChartBoostWrapper.ShowInterstitial();

        m_fNextAdsTimestamp = Time.time + CM_GameConfig.ChartBoostNextAdsTimeLength;
        m_iCounter = 0;
    }// !DidCacheInterstitialEvent() strLocation

    /// <summary>
    /// Callback event for end interstitial.
    /// </summary>
    /// <param name="strLocation">String location.</param>
    private void DidFinishInterstitialEvent(string strLocation)
    {
        if (Debug.isDebugBuild)
            Debug.Log("CM_ChartBoostPlugin.DidFinishInterstitialEvent() -> " + strLocation);
    }// !DidFinishInterstitialEvent() strLocation

    /// <summary>
    /// Callback event for fail interstitial.
    /// </summary>
    /// <param name="strLocation">String location.</param>
    private void DidFailToLoadInterstitialEvent(string strLocation)
    {
        if (Debug.isDebugBuild)
            Debug.Log("CM_ChartBoostPlugin.DidFailToLoadInterstitialEvent() -> " + strLocation);
    }// !DidFailToLoadInterstitialEvent() strLocation

    /// <summary>
    /// Callback event for show interstitial.
    /// </summary>
    /// <param name="strLocation">String location.</param>
    private void DidShowInterstitialEvent(string strLocation)
    {
        if (Debug.isDebugBuild)
            Debug.Log("CM_ChartBoostPlugin.DidShowInterstitialEvent() -> " + strLocation);
    }// !DidShowInterstitialEvent() strLocation

    #endregion
}// !CM_ChartBoostPlugin
