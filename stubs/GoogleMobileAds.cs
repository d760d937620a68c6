// Stand-in for Google Mobile Ads, an ad service: loads, shows and closes ads at once, logging what
// it does.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public abstract class Ad
    {
        private readonly string description;
        protected bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
#pragma warning disable 67
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore 67

        protected Ad(string kind, string adUnitId)
        {
            description = "AdMob " + kind + " " + adUnitId;
        }

        /// <summary>
        /// Loading succeeds at once in this stub; the real SDK loads over the network and later
        /// raises OnAdLoaded or OnAdFailedToLoad.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Log("loaded");
            if (OnAdLoaded != null)
                OnAdLoaded(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
            Log("destroyed");
        }

        protected void Log(string what)
        {
            Debug.Log(description + " " + what);
        }
    }

    public class InterstitialAd : Ad
    {
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) : base("interstitial", adUnitId)
        {
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Opens the loaded ad, which is seen and dismissed at once; it is used up.
        /// </summary>
        public void Show()
        {
            if (!loaded)
                return;
            // Here the ad opens and closes within Show; the real one closes only when the user
            // dismisses it.
            loaded = false;
            Log("opened");
            if (OnAdOpening != null)
                OnAdOpening(this, EventArgs.Empty);
            Log("closed");
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base("banner", adUnitId)
        {
        }

        public void Show()
        {
            Log("shown");
        }

        public void Hide()
        {
            Log("hidden");
        }
    }
}
