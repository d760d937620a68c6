/*
 * Static front for all ads, backed by one scene instance. Init must run first: it stores that
 * instance for coroutines and creates the AdMob wrapper, plus the web-based banner server when the
 * no-ads item is not owned. Banners switch between the two providers at random every 30 seconds.
 * Full-screen requests pick either an AdMob interstitial or a cross-promotion screen, and rewarded
 * videos go straight to AdMob. The no-ads purchase is read again from the purchasing plugin on
 * each check.
 */
using System;
using Ads;
using UnityEngine;
using GoogleMobileAds.Api;
using Object = System.Object;

public class AdsManager : MonoBehaviour
{
    #region MonoBehhaviourMethods

    public void Init() // Initilization default AdManager variationts
    {
        Instance = this;
        if (!NoAdsPurchased)
        {
            _webBasedAdsServer = new WebBasedAdsServer(Constants.WEB_BASED_SERVER_URL,
            Constants.WEB_BASED_SERVER_SLOT_ID, 30000);
        }

        _managerAdMob = new ManagerAdMob(Constants.ADMOB_BANNER_AD_UNIT_ID, Constants.ADMOB_FULLSCREEN_AD_UNIT_ID,
            Constants.ADMOB_REWARDEDVIDEO_AD_UNIT_ID, true);
    }

    #endregion

    private static System.Random rand = new System.Random();

    public static bool NoAdsPurchased
    {
        get
        {
            Purchasing.TradingItem noAds = Purchasing.UnityPluginsPurchase.Instance.GetTradingItem(Constants.NO_ADS_TRADING_ITEM_ID);
            // An unknown item counts as not purchased, so ads stay on.
            return noAds != null
            ? noAds.Purchased
            : false;
        }
    }

    private static bool showAdmob
    {
        get
        {
            // Next(0, 100) gives 0 to 99, and only 51 to 99 pass, so AdMob is picked about 49
            // times in 100.
            return rand.Next(0, 100) > 50;
        }
    }

    private static AdsManager Instance = null;

    private static ManagerAdMob _managerAdMob = null;

    private static WebBasedAdsServer _webBasedAdsServer = null;

    public static bool RewardedVideoLoaded // Returning true if rewardVideo loaded and ready to show
    {
        get { return _managerAdMob != null ? _managerAdMob.IsRewardVideoLoaded() : false; }
    }

    #region BannerRelatedMethods

    private System.Collections.IEnumerator ShowBannersCorutine() // Logic which will show Admob banner or Web based banner 
    {
        while (true)
        {
            ChangeBannerVisibility();
            // Loops until StopAllCoroutines; each pass picks the provider again, so the same one
            // may be kept.
            yield return new WaitForSeconds(30);
        }
    }

    public static void ShowBanner()
    {
        if (NoAdsPurchased)
            return;

        // Stopping first keeps a single rotation loop running even when ShowBanner is called
        // repeatedly.
        Instance.StopAllCoroutines();
        Instance.StartCoroutine(Instance.ShowBannersCorutine());

    }

    private void ChangeBannerVisibility()
    {
        if (showAdmob)
        {
            _webBasedAdsServer.HideBanner();
            _managerAdMob.ShowBanner();
        }
        else
        {
            _managerAdMob.HideBanner();
            _webBasedAdsServer.ShowBanner();
        }
    }

    public static void HideBanner() // Stop current showing ad banners and stop current coroutine
    {
        // The rotation loop is ended before hiding, or its next pass would show a banner again.
        Instance.StopAllCoroutines();
        if (_managerAdMob != null)
            _managerAdMob.HideBanner();
        if (_webBasedAdsServer != null)
            _webBasedAdsServer.HideBanner();
    }

    public static void DestroyAds()
    {
        Instance.StopAllCoroutines();
        HideBanner();
        if (_managerAdMob != null)
        {
            _managerAdMob.DestroyAd();
            _managerAdMob.DestroyInterstitial();
        }

        if (_webBasedAdsServer != null)
            _webBasedAdsServer.DestroyAd();
    }

    #endregion

    #region FullScreenRelatedMethods
    public static void RequestFullscreen() // Preloading fullscreen ad
    {
        if (NoAdsPurchased
        || _managerAdMob == null)
            return;

        _managerAdMob.RequestInterstitial();
    }

    public static void RequestRewardedVideo() // Preloading reward video 
    {
        if (_managerAdMob == null)
            return;

        _managerAdMob.PreloadRewardVideo();
    }

    public static bool ShowFullScreen(Action callbackToExecute = null) // Try to show fullscreen ad if no loded will show cross promo fullscreen, after fullscreen showed - execute callback to action
    {
        if (NoAdsPurchased
         || _managerAdMob == null)
            return false;

        bool fullScreenLoaded = _managerAdMob.IsFullScreenLoaded();
        // Range(0, 100) gives 0 to 99. With an interstitial loaded, values 51 to 99 (49 in 100)
        // still pick the cross promo; with none loaded, the cross promo is always used.
        bool loadCrossPromo = UnityEngine.Random.Range(0, 100) > 50 || !fullScreenLoaded;

        if (!loadCrossPromo && fullScreenLoaded)
        {
            _managerAdMob.ShowInterstitial(callbackToExecute);
            return true;
        }

        if (loadCrossPromo)
        {
            Controller.NavigationController.PushViewController(Controller.NavigationController.GAME_CONTROLLERS.CROSS_PROMO_FULLSCREEN);
            // On the cross-promo path the callback runs right after the screen is pushed, not when
            // that screen closes.
            if (callbackToExecute != null)
                callbackToExecute();
            return true;
        }

        return fullScreenLoaded;
    }
    #endregion

    #region RewardVideoRelatedMethods
    public static bool ShowRewardedVideo(Action<bool> callbackToExecute = null)
    {
        // There is no NoAdsPurchased check here, so rewarded videos stay available after the
        // no-ads purchase; the callback is passed on only when a video is loaded.
        bool rewarderVideoLoaded = _managerAdMob.IsRewardVideoLoaded();
        if (rewarderVideoLoaded)
            _managerAdMob.ShowRewardVideo(callbackToExecute);

        return rewarderVideoLoaded;
    }
    #endregion
}
