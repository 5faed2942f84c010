// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): no network; a load succeeds about two seconds after its request, on
// the frame loop, and shows raise the ad's events.
using System;
using System.Collections.Generic;

#pragma warning disable 67
namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public enum AdPosition { Bottom }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }

            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public static class MobileAds
    {
        /// <summary>
        /// Does nothing in this stub, while the real call starts the Mobile Ads SDK.
        /// </summary>
        public static void Initialize(string appId) { }
    }

    public class AdBase
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        protected bool loaded;
        // Loads on their way, with the time each comes in.
        static List<(AdBase ad, float time)> loading = new List<(AdBase, float)>();

        public bool IsLoaded() { return loaded; }

        public void Destroy()
        {
            loaded = false;
            loading.RemoveAll(l => l.ad == this);
        }

        protected void Load() { loading.Add((this, UnityEngine.Time.time + 2)); }

        internal static void Step()
        {
            for (int i = 0; i < loading.Count; i++)
                if (loading[i].time <= UnityEngine.Time.time)
                {
                    var ad = loading[i].ad;
                    loading.RemoveAt(i--);
                    ad.loaded = true;
                    ad.OnAdLoaded?.Invoke(ad, EventArgs.Empty);
                }
        }

        protected void Open()
        {
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
        }

        protected void Close() { OnAdClosed?.Invoke(this, EventArgs.Empty); }
    }

    public class InterstitialAd : AdBase
    {
        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { Load(); }

        public void Show()
        {
            if (!loaded) return;
            // In this stub the ad opens and closes within this one call, while a real interstitial
            // closes only when the user dismisses it.
            Open();
            Close();
        }
    }

    public class RewardBasedVideoAd : AdBase
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId) { Load(); }

        public void Show()
        {
            if (!loaded) return;
            Open();
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            // The reward is fixed here, while a real reward comes from the ad unit's settings.
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 50 });
            Close();
        }
    }

    public class BannerView : AdBase
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) { Load(); }

        // A smart banner on a 1920 px high screen: its size gives the height, loaded or not.
        public float GetHeightInPixels() { return 168; }
    }
}
