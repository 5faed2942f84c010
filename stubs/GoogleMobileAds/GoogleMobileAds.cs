// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): no network; loads succeed at once, shows raise the ad's events.
using System;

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
        public static void Initialize(string appId) { }
    }

    public class AdBase
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        protected bool loaded;

        public bool IsLoaded() { return loaded; }

        public void Destroy() { loaded = false; }

        protected void Load()
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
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
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 50 });
            Close();
        }
    }

    public class BannerView : AdBase
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) { Load(); }

        // A smart banner on a 1920 px high screen.
        public float GetHeightInPixels() { return loaded ? 168 : 0; }
    }
}
