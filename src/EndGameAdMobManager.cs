/*
 * Runs Google Mobile Ads as a single object kept across scenes. The first instance initializes the
 * SDK and loads an interstitial and a rewarded video; later instances switch themselves off.
 * GameOver shows interstitials at most once per 60 seconds, and they are reloaded after closing,
 * or three seconds after a failure. Unless ads are removed, rewarded videos are requested only
 * after an interstitial has loaded, are retried on failure, and mute the game sound while open.
 * RequestBanner creates banners on demand and DestroyBanner removes them.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class EndGameAdMobManager : MonoBehaviour
{
    /// <summary>
    /// When set, requests use the static test unit IDs below instead of the configured ones.
    /// </summary>
    public bool testAd = true;
    /// <summary>
    /// When set, requests register the simulator and this device's upper-cased unique identifier as
    /// test devices.
    /// </summary>
    public bool testDevice = true;
    public string appIDAndroid = "YOUR_ADMOB_APP_ID_ANDROID";
    public string appIDIOS = "YOUR_ADMOB_APP_ID_IOS";

    public string rewardedVideoIDAndroid = "YOUR_REWARDED_VIDEO_AD_UNIT_ID_ANDROID";
    public string rewardedVideoIDIOS = "YOUR_REWARDED_VIDEO_AD_UNIT_ID_IOS";
    static string testRewardedVideoIDAndroid = "ca-app-pub-3940256099942544/5224354917";
    static string testRewardedVideoIDIOS = "ca-app-pub-3940256099942544/1712485313";

    public string bannerIDAndroid = "YOUR_BANNER_AD_UNIT_ID_ANDROID";
    public string bannerIDIOS = "YOUR_BANNER_AD_UNIT_ID_IOS";
    static string testBannerIDAndroid = "ca-app-pub-3940256099942544/6300978111";
    static string testBannerIDIOS = "ca-app-pub-3940256099942544/2934735716";

    public string interstitialIDAndroid = "YOUR_INTERSTITIAL_AD_UNIT_ID_ANDROID";
    public string interstitialIDIOS = "YOUR_INTERSTITIAL_AD_UNIT_ID_IOS";
    static string testInterstitialIDAndroid = "ca-app-pub-3940256099942544/1033173712";
    static string testInterstitialIDIOS = "ca-app-pub-3940256099942544/4411468910";

    public bool isGameAds = true;

    private BannerView bannerView;
    public RewardBasedVideoAd rewardBasedVideo;
    private InterstitialAd interstitial;

    /// <summary>
    /// Set one minute before the class is first used, so the first game over already meets the
    /// 60-second gap.
    /// </summary>
    static DateTime lastShowTime = DateTime.Now.AddMinutes(-1);
    /// <summary>
    /// Set to the instance that initialized the SDK.
    /// </summary>
    public static EndGameAdMobManager activeManager = null;
    /// <summary>
    /// When true, interstitials and banners are not requested, and rewarded videos do not wait for
    /// an interstitial.
    /// </summary>
    public static bool removed = false;

    /// <summary>
    /// Static, so the flag outlives scene loads; a manager in a reloaded scene finds it set and
    /// deactivates itself.
    /// </summary>
    private static bool mobileAdsInitialized = false;
    public bool show;
    /// <summary>
    /// Sound volume saved when a rewarded video opens and restored when it closes.
    /// </summary>
    int preShowVolume;

    public void Awake()
    {        
        if (mobileAdsInitialized)
        {
            gameObject.SetActive(false);
            return;
        }

        // Kept across scene loads because later copies deactivate themselves.
        DontDestroyOnLoad(gameObject);
        activeManager = this;
        MobileAds.Initialize(appIDAndroid);
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        mobileAdsInitialized = true;

        // The interstitial is created before RequestRewardBasedVideo runs, because that method
        // reads interstitial.IsLoaded when ads are not removed.
        if (!removed)
            RequestInterstitial();

        // Handlers are added once here rather than per request, since every load reuses the same
        // rewardBasedVideo object.
        InitializeRewardedVideoEvents();
        RequestRewardBasedVideo();
    }

    private void RequestInterstitial()
    {
        string adIDAndroid;

        if (testAd)
        {
            adIDAndroid = testInterstitialIDAndroid;
        }
        else
        {
            adIDAndroid = interstitialIDAndroid;
        }

        // An InterstitialAd loads only once, so each request destroys the old one and builds a new
        // one with its own handlers.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }

        interstitial = new InterstitialAd(adIDAndroid);
        InitializeInterstitialEvents();
        AdRequest request;

        if (testDevice)
        {
            print("TestDevice interstitial request");
            request = new AdRequest.Builder()
            .AddTestDevice("SIMULATOR")      // My test device.
            .AddTestDevice(SystemInfo.deviceUniqueIdentifier.ToUpper())
            .Build();
        }
        else
        {
            print("RealDevice interstitial request");
            request = new AdRequest.Builder().Build();
        }

        print("AdRequest for interstitial is generated, loading ad");       
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    private void InitializeRewardedVideoEvents()
    {
        // Raised when an ad is loaded into the reward based video ad.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Raised when an ad fails to load into the reward based video ad.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Raised when the reward based video ad is opened.
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Raised when the reward based video ad starts playing.
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Raised when the user is rewarded by the reward based video ad.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Raised when the reward based video ad is closed.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Raised when the reward based video ad makes the user leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
    }

    private void InitializeInterstitialEvents()
    {
        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleOnInterstitialAdLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleOnInterstitialAdFailedToLoad;
        // Called when an ad is shown.
        interstitial.OnAdOpening += HandleOnInterstitialAdOpened;
        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleOnInterstitialAdClosed;
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
    }

    private void HandleOnAdLeavingApplication(object sender, EventArgs e)
    {
        print("Interstitial ad is clicked");        
    }

    private void HandleOnInterstitialAdClosed(object sender, EventArgs e)
    {
        print("Interstitial ad is closed, it will be loaded again");
        // Loads the next interstitial as soon as one closes, so the next GameOver can find one
        // ready.
        RequestInterstitial();
    }

    private void HandleOnInterstitialAdOpened(object sender, EventArgs e)
    {
        print("Interstitial ad is opened");        
    }

    private void HandleOnInterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        print("Failed to load interstitial ad: " + e.Message + "\nIt will be loaded again after 3 secs");
        // Retries by name after 3 seconds; each failure schedules one more try.
        Invoke("RequestInterstitial", 3f);
    }

    private void HandleOnInterstitialAdLoaded(object sender, System.EventArgs e)
    {
        print("Interstitial ad is loaded");
    }


    private void RequestRewardBasedVideo()
    {

        // While an interstitial is expected but not loaded, the rewarded request is put off and
        // checked again every 3 seconds.
        if(!removed && !interstitial.IsLoaded())
        {
            Invoke("RequestRewardBasedVideo", 3f);
            return;
        }

        string adID;

        if (testAd)
        {
            adID = testRewardedVideoIDAndroid;
        }
        else
        {
            adID = rewardedVideoIDAndroid;
        }

        AdRequest request;

        if (testDevice)
        {
            print("TestDevice rewarded video");
            request = new AdRequest.Builder()
            .AddTestDevice("SIMULATOR")      // My test device.
            .AddTestDevice(SystemInfo.deviceUniqueIdentifier.ToUpper())
            .Build();
        }
        else
        {
            print("RealDevice rewarded video");
            request = new AdRequest.Builder().Build();
        }

        print("AdRequest for rewardBasedVideo is generated, loading ad");
        rewardBasedVideo.LoadAd(request, adID);
    }

    public void RequestBanner()
    {
        if (removed) return;

        string adIDAndroid;

        if (testAd)
        {
            adIDAndroid = testBannerIDAndroid;
        }
        else
        {
            adIDAndroid = bannerIDAndroid;
        }

        if (bannerView != null)
        {
            bannerView.Destroy();
        }

        // A smart banner docked at the bottom; any earlier banner is destroyed just above, so only
        // one exists.
        bannerView = new BannerView(adIDAndroid, AdSize.SmartBanner, AdPosition.Bottom);
        print("Smart banner heigth (pre-load): " + bannerView.GetHeightInPixels());

        AdRequest request;
        if (testDevice)
        {
            print("TestDevice Banner");
            request = new AdRequest.Builder()
            .AddTestDevice("SIMULATOR")      // My test device.
            .AddTestDevice(SystemInfo.deviceUniqueIdentifier.ToUpper())
            .Build();
        }
        else
        {
            print("RealDevice Banner");
            request = new AdRequest.Builder().Build();
        }

        // Handlers are added to each new BannerView, since every request makes a new object.
        print("AdRequest for banner is generated, loading ad");
        // Register for ad events.
        bannerView.OnAdFailedToLoad += HandleBannerFailedToLoad;
        bannerView.OnAdLoaded += HandleBannerLoaded;

        // Load a banner ad.
        bannerView.LoadAd(request);
    }

    private void HandleBannerLoaded(object sender, EventArgs e)
    {
        print("Smart banner heigth (post-load): " + bannerView.GetHeightInPixels());
    }

    
    public void HandleBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("Banner loading Failed");
        print("HandleBannerFailedToLoad event received with message: " + args.Message);
    }

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        print("Video loaded");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("Video Failed");
        print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
        // Retries by name after 3 seconds, like the interstitial.
        Invoke("RequestRewardBasedVideo", 3f);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("Video opened");
        // Game audio is muted while the video plays and restored in HandleRewardBasedVideoClosed.
        preShowVolume = SoundManagerScript.volume;
        SoundManagerScript.SetVolume(0);
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("Video started");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        print("Video is closed, it will be loaded again");
        SoundManagerScript.SetVolume(preShowVolume);
        // Asks for the next video at once, though the interstitial check may put the request off.
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward args)
    {
        // The reward is only logged here.
        string type = args.Type;
        double amount = args.Amount;
        print("Video revarded " + amount);
        print("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
    }

    public static void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }

    public void GameOver()
    {   
        // Shows a loaded interstitial at most once per 60 seconds. With game overs at 40 and 70
        // seconds after the last show, the first is skipped and the second shows the ad and resets
        // the timer.
        if(interstitial.IsLoaded())
        {
            if ((DateTime.Now - lastShowTime).TotalSeconds > 60)
            {
                lastShowTime = DateTime.Now;
                interstitial.Show();
            }
        }
    }

    public void GameOver(float delay)
    {
        // Runs the ad check by name after delay seconds.
        Invoke("GameOver", delay);
    }

    void Update()
    {
    }

    public void DestroyBanner()
    {
        // Removes the current banner if one was requested.
        if (bannerView != null)
        {
            bannerView.Destroy();
            print("Banner is destroyed");
        }
    }

    public void ShowRewardedBasedVideo()
    {
        // Does nothing if no video has loaded yet, and the caller gets no signal either way.
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }
}
