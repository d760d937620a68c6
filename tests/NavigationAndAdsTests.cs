/*
 * Tests for start-up, screen navigation and ads, read mostly from the captured console log through
 * Log, Count and BannersShown. Most tests load the start scene, which starts purchasing and ads
 * and pushes the menu. They then call AdsManager, push screens or run frames, and check log lines
 * and the names of the screens under the scene root. The two web banner tests talk to the local ad
 * server, which SceneTest sets up as the HTTP proxy.
 */
using System.Collections.Generic;
using System.Reflection;
using Ads;
using Controller;
using UnityEngine;
using Xunit;

public class NavigationAndAdsTests : SceneTest
{
    [Fact]
    public void StartInitialisesPurchasingAndAdsAndPushesTheMenu()
    {
        GameObject root = LoadStartScene();

        Assert.Contains("Purchasing: initializing", Log);
        Assert.Contains("interstitial YOUR_ADMOB_FULLSCREEN_AD_UNIT_ID loaded", Log);
        // Starting the scene shows exactly one banner, and the menu is the only screen.
        Assert.Equal(1, BannersShown());
        Assert.Equal(new[] { "MenuController(Clone)" }, Screens(root));
        Run(1);
        Assert.False(AdsManager.NoAdsPurchased);
    }

    [Fact]
    public void EachPushAddsANewCopyAndDestroyControllerRemovesIt()
    {
        GameObject root = Program.StartScene();
        // With heartControllerPrefab cleared, pushing HEART adds no screen, as the expected list
        // shows.
        root.GetComponent<NavigationController>().Set("heartControllerPrefab", null);
        Host.Load(root);

        Push(NavigationController.GAME_CONTROLLERS.GAME);
        Push(NavigationController.GAME_CONTROLLERS.HEART);
        Push(NavigationController.GAME_CONTROLLERS.GAME);
        Assert.Equal(new[] { "MenuController(Clone)", "GameController(Clone)", "GameController(Clone)" }, Screens(root));
        // destroyController removes only the top copy, leaving the earlier one.
        Game.GameController.SharedInstance.destroyController();
        Assert.Equal(new[] { "MenuController(Clone)", "GameController(Clone)" }, Screens(root));
    }

    [Fact]
    public void BoughtNoAdsTearsAllAdsDownAndKeepsThemAway()
    {
        // The item is marked bought before start-up, so the first purchase check finds it.
        AppStore.MarkBought(Constants.NO_ADS_TRADING_ITEM_ID);
        GameObject root = LoadStartScene();
        Run(0.1f);

        Assert.True(AdsManager.NoAdsPurchased);
        Assert.Contains("interstitial YOUR_ADMOB_FULLSCREEN_AD_UNIT_ID destroyed", Log);
        Assert.Equal(1, Count("Web banner destroyed"));
        int shown = BannersShown();
        AdsManager.ShowBanner();
        AdsManager.RequestFullscreen();
        // Once the purchase is seen, every ad call does nothing, and ShowFullScreen reports false.
        Assert.False(AdsManager.ShowFullScreen());
        // In 61 seconds the banner timer fires twice, but no banner is shown and no interstitial
        // is loaded again.
        Run(61);
        Assert.Equal(shown, BannersShown());
        Assert.Equal(1, Count("interstitial YOUR_ADMOB_FULLSCREEN_AD_UNIT_ID loaded"));
        Assert.Equal(new[] { "MenuController(Clone)" }, Screens(root));
        // Resuming from pause destroys the web banner a second time.
        Host.Pause(false);
        Assert.Equal(2, Count("Web banner destroyed"));
    }

    [Fact]
    public void OneBannerShowsAtOnceAndEveryThirtySecondsUntilHidden()
    {
        // Seeding the private rand makes the banner choice repeatable; with seed 2, exactly one of
        // the first two banners is the web one.
        typeof(AdsManager).GetField("rand", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new System.Random(2));
        LoadStartScene();

        // The first banner shows at start; the next one shows once 30 seconds have passed, so it
        // is missing at 29.9 s and present at 30.1 s.
        Run(29.9f);
        Assert.Equal(1, BannersShown());
        Run(0.2f);
        Assert.Equal(2, BannersShown());
        Assert.Equal(1, Count("Web banner shown: served banner"));
        AdsManager.HideBanner();
        // After HideBanner, 61 seconds pass without another banner.
        Run(61);
        Assert.Equal(2, BannersShown());
        AdsManager.DestroyAds();
        Assert.Contains("AdMob banner YOUR_ADMOB_BANNER_AD_UNIT_ID destroyed", Log);
        Assert.Contains("Web banner destroyed", Log);
    }

    [Fact]
    public void FullScreenShowsTheInterstitialOrPushesCrossPromoAndRunsTheCallback()
    {
        GameObject root = LoadStartScene();
        int calls = 0;
        // This fixes Unity's random so that the first call shows the interstitial and the second
        // pushes the cross promo.
        UnityEngine.Random.InitState(1);

        Assert.True(AdsManager.ShowFullScreen(() => calls++));
        Assert.Contains("interstitial YOUR_ADMOB_FULLSCREEN_AD_UNIT_ID closed", Log);
        Assert.Equal(1, calls);
        Assert.True(AdsManager.ShowFullScreen(() => calls++));
        Assert.Equal(2, calls);
        Assert.Equal("CrossPromoFullscreen(Clone)", Screens(root)[1]);
        // Each call to RequestFullscreen loads the interstitial again, making two loads in total.
        AdsManager.RequestFullscreen();
        Assert.Equal(2, Count("interstitial YOUR_ADMOB_FULLSCREEN_AD_UNIT_ID loaded"));
    }

    [Fact]
    public void RewardedVideoPaysOnceWhenLoadedAndNothingOtherwise()
    {
        LoadStartScene();
        var rewards = new List<bool>();

        // Before a request nothing is loaded, so there is no reward; a loaded video pays once and
        // then is used up.
        Assert.False(AdsManager.ShowRewardedVideo(rewards.Add));
        AdsManager.RequestRewardedVideo();
        Assert.True(AdsManager.RewardedVideoLoaded);
        Assert.True(AdsManager.ShowRewardedVideo(rewards.Add));
        Assert.False(AdsManager.ShowRewardedVideo(rewards.Add));
        Assert.Equal(new[] { true }, rewards);
    }

    [Fact]
    public void CrossPromoHidesTheBannerOpensTheStoreAndBringsTheBannerBackOnClose()
    {
        GameObject root = LoadStartScene();
        Push(NavigationController.GAME_CONTROLLERS.CROSS_PROMO_FULLSCREEN);
        var crossPromo = root.transform.GetChild(1).GetComponent<CrossPromoController>();
        // Child 0 of the cross promo is the close button and child 1 opens the store.
        GameObject btnClose = crossPromo.transform.GetChild(0).gameObject;
        int shown = BannersShown();

        // While the cross promo is up, 31 seconds pass without a new banner.
        Run(31);
        Assert.Equal(shown, BannersShown());
        crossPromo.transform.GetChild(1).gameObject.SendMessage("OnClick");
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", Application.openedURL);
        crossPromo.Hide();
        // While the promo is hidden, close does nothing and both screens stay.
        btnClose.SendMessage("OnClick");
        Assert.Equal(2, root.transform.childCount);
        crossPromo.Show();
        btnClose.SendMessage("OnClick");
        Assert.Equal(new[] { "MenuController(Clone)" }, Screens(root));
        // Closing the shown promo pops it and brings one banner back.
        Assert.Equal(shown + 1, BannersShown());
    }

    [Fact]
    public void WebBannerForTheSlotIsFetchedShownHiddenAndDropped()
    {
        // The proxy routes this request to the local server, which knows this slot and returns
        // "served banner".
        var server = new WebBasedAdsServer(Constants.WEB_BASED_SERVER_URL, Constants.WEB_BASED_SERVER_SLOT_ID, 30000);

        server.ShowBanner();
        server.HideBanner();
        server.DestroyAd();
        Assert.Contains("Web banner shown: served banner", Log);
        Assert.Contains("Web banner hidden", Log);
        Assert.Contains("Web banner destroyed", Log);
    }

    [Fact]
    public void ServerThatDoesNotKnowTheSlotShowsNothingAndIsLogged()
    {
        new WebBasedAdsServer(Constants.WEB_BASED_SERVER_URL, "unknown", 30000).ShowBanner();

        // A slot the server does not know gets 404, and the failure is logged rather than thrown.
        Assert.Contains("failed: Response status code does not indicate success: 404", Log);
        Assert.DoesNotContain("Web banner shown", Log);
    }
}
