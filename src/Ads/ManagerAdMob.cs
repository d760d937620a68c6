/*
 * Wraps the Google Mobile Ads SDK for one banner, one interstitial and a second interstitial
 * loaded from the rewarded-video unit. Each full-screen ad is replaced by a new object on every
 * load request, with its old handlers removed first. The banner is built once on first show and
 * reused until it is destroyed. A show call stores the caller's callback in a field, and the ad's
 * close handler calls it and then clears it, so only the latest caller is notified and only once.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

namespace Ads
{
    public class ManagerAdMob
    {
        /// <summary>
        /// The constructor replaces these start values with its arguments.
        /// </summary>
        private string InterstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        private string BannerAdUnitId = "YOUR_BANNER_AD_UNIT_ID";
        private string RewardVideoAdUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";
        /// <summary>
        /// Both callbacks start as no-ops so that the close handlers have something to call before
        /// any show request.
        /// </summary>
        private Action<bool> OnAdRewarded = (sucsess) => { };
        private Action OnFullScreenClosed = () => { };

        #region private variables
        private InterstitialAd interstitial;
        private InterstitialAd rewardedInterstitialAd;
        private BannerView bannerView;
        private bool active = false;
        #endregion

        #region Constructors
        public ManagerAdMob(string BannerAdUnitId, string InterstitialAdUnitId, string RewardedVideoAdUnit, bool preloadFullScreen = false)
        {
            this.BannerAdUnitId = BannerAdUnitId;
            this.InterstitialAdUnitId = InterstitialAdUnitId;
            this.RewardVideoAdUnitId = RewardedVideoAdUnit;

            // With preloading on, an interstitial request starts at construction so that one may
            // be ready for the first show.
            if (preloadFullScreen)
                RequestInterstitial();
        }
        #endregion

        private void DisposeInterstitialActions()
        {
            if (interstitial != null)
            {
                interstitial.OnAdOpening -= HandleVideoOpened;
                interstitial.OnAdClosed -= HandleFullScreenClosed;
                interstitial.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
                interstitial.OnAdLoaded -= HandleOnAdLoaded;
            }
        }

        /// <summary>
        /// Only unhooks event handlers; neither ad object is destroyed here.
        /// </summary>
        public void Dispose()
        {
            DisposeInterstitialActions();

            if (rewardedInterstitialAd != null)
            {
                rewardedInterstitialAd.OnAdClosed -= HandleRewardBasedVideoClosed;
            }
        }

        #region RewardVideo
        public bool IsRewardVideoLoaded()
        {
            // Returns false until PreloadRewardVideo has created the ad, and also while that ad is
            // still loading.
            return rewardedInterstitialAd != null ? rewardedInterstitialAd.IsLoaded() : false;
        }

        public void ShowRewardVideo(Action<bool> OnAdRewarded)
        {
            if (IsRewardVideoLoaded())
            {
                // The callback is stored only when the ad is actually shown, so a call made with
                // nothing loaded never receives a reward callback.
                this.OnAdRewarded = OnAdRewarded;
                rewardedInterstitialAd.Show();
            }
            else
            {
                OnAdRewarded = (sucsess) => { };
            }
        }

        private void HandleRewardBasedVideoOpened(object sender, EventArgs args)
        {
        }

        private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
        {
            // The reward callback gets true on every close of this ad, and is then reset to a
            // no-op so a later close gives no second reward.
            if (OnAdRewarded != null)
                OnAdRewarded(true);
            ResetRewardVideoCallback();
        }

        public void PreloadRewardVideo()
        {
            // Each preload creates a new ad, so the previous one is unhooked and destroyed first.
            if (rewardedInterstitialAd != null)
            {
                rewardedInterstitialAd.OnAdClosed -= HandleRewardBasedVideoClosed;
                rewardedInterstitialAd.Destroy();
            }

            // The rewarded slot uses the interstitial API with the rewarded unit id, and handles
            // only the close event.
            rewardedInterstitialAd = new InterstitialAd(RewardVideoAdUnitId);

            rewardedInterstitialAd.OnAdClosed += HandleRewardBasedVideoClosed;

            AdRequest request = new AdRequest.Builder().Build();
            rewardedInterstitialAd.LoadAd(request);
        }

        public void ResetRewardVideoCallback()
        {
            OnAdRewarded = (sucsess) => { };
        }
        #endregion

        #region FullScreen
        public bool IsFullScreenLoaded()
        {
            return interstitial.IsLoaded();
        }

        private void InitInterstitial()
        {
            // These four handlers are removed again in DisposeInterstitialActions; the two lists
            // must match, or replaced ads keep calling into this object.
            interstitial = new InterstitialAd(InterstitialAdUnitId);
            interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            interstitial.OnAdLoaded += HandleOnAdLoaded;
            interstitial.OnAdOpening += HandleVideoOpened;
            interstitial.OnAdClosed += HandleFullScreenClosed;
        }

        public void RequestInterstitial()
        {
            // Every request works on a fresh InterstitialAd, with the previous one's handlers
            // removed and the ad destroyed.
            DisposeInterstitialActions();
            DestroyInterstitial();
            InitInterstitial();
            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);
        }

        private void HandleOnAdLoaded(object sender, EventArgs args)
        {
            Debug.Log("Admob OnAdLoaded event received.");
        }

        private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            // Both the banner and the interstitial use this handler, so the message does not tell
            // which one failed.
            Debug.Log("Admob Banner Failed to load: " + args.Message);
        }

        private void HandleVideoOpened(object sender, EventArgs args)
        {
            Debug.Log("ADMOB VIDEO OPENED");
        }

        private void HandleVideoClosed(object sender, EventArgs args)
        {
        }

        private void HandleFullScreenClosed(object sender, EventArgs args)
        {
            Debug.Log("ADMOB FulScreen CLOSED");
            if (OnFullScreenClosed != null)
                OnFullScreenClosed();
            // Cleared after one call, so a later close with no new ShowInterstitial call runs
            // nothing.
            OnFullScreenClosed = null;
        }

        public void ShowInterstitial(Action OnFullScreenClosed)
        {
            // If nothing is loaded, the callback is neither stored nor run, and the caller gets no
            // signal from this method.
            if (interstitial != null && interstitial.IsLoaded())
            {
                this.OnFullScreenClosed = OnFullScreenClosed;
                interstitial.Show();
            }
        }

        public void DestroyInterstitial()
        {
            if (interstitial != null)
            {
                interstitial.Destroy();
            }
        }

        #endregion

        #region Banner
        private void RequestBanner()
        {
            if (bannerView == null)
            {
                // Created once as a smart-size banner at the screen bottom; later calls reuse it
                // until _DestroyBanner clears the field.
                bannerView = new BannerView(BannerAdUnitId, AdSize.SmartBanner, AdPosition.Bottom);
                AdRequest request = new AdRequest.Builder().Build();
                bannerView.LoadAd(request);
                bannerView.OnAdLoaded += HandleOnAdLoaded;
                bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            }
        }

        private void _ShowBanner()
        {
            RequestBanner();
            if (bannerView != null)
            {
                active = true;
                bannerView.Show();
            }
        }

        private void _DestroyBanner()
        {
            if (bannerView != null)
            {
                bannerView.OnAdLoaded -= HandleOnAdLoaded;
                bannerView.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
                bannerView.Destroy();
                // Clearing the field lets the next ShowBanner build and load a new banner.
                bannerView = null;
            }
        }

        private void _Hide()
        {
            if (bannerView != null)
            {
                active = false;
                bannerView.Hide();
            }
        }

        public void ShowBanner()
        {
            _ShowBanner();
        }

        public void HideBanner()
        {
            _Hide();
        }
        public void DestroyAd()
        {
            // Tears down only the banner; the interstitial and rewarded ads are left as they are.
            active = false;
            _DestroyBanner();
        }
        #endregion
        public bool isActive()
        {
            return active;
        }
    }
}
