/*
 * Shows a timed gift button that unlocks when a countdown ends and, when reward ads are turned on,
 * only once a rewarded video is also loaded. Awake hooks the countdown's start, tick and finish
 * events; ad events are hooked one second later through Invoke. Claiming goes through
 * ConfirmGettingGift and then GetGift. GetGift either fires OnGettingGift and restarts the timer
 * at once, or shows a video and leaves both steps to the reward and close callbacks. The private
 * ready flag is set only by Ready and cleared on timer start or failed checks, and it gates both
 * claim methods.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class Gift : MonoBehaviour {
    public bool rewardAdsUsing = false;
    public TimeRemaining timeRemaining;
    public string restFormat = "HH:mm:ss";
    public Image giftImage;
    public Color activeColor;
    public Color unactiveColor;
    public Text restText;
    public ConfirmDialog confirmDialog;

    private Animation anim;
    private bool useAnimation = true;
    public string readyAnimationName = "Ready";
    public string idleAnimationName = "Pulsing";
    public GameObject[] activeWhenReady;

    public void ActiveWhenReadySetActive(bool active) {
        foreach (GameObject g in activeWhenReady) {
            g.SetActive(active);
        }
    }

    public UnityEvent OnGettingGift;

    private Vector3 startScale;

    void Awake() {
        anim = GetComponent<Animation>();
        startScale = transform.localScale;
        timeRemaining.enabled = true;
        timeRemaining.OnStart += TimeRemaining_OnStart;
        timeRemaining.OnTick += TimeRemaining_OnTick;
        timeRemaining.OnFinish += TimeRemaining_OnFinish;
        // Ad handlers are attached after a one-second delay through Invoke, and that call reads
        // the ad manager's static instance at that moment.
        if (rewardAdsUsing) Invoke("InitializeEvents", 1f);
    }

    void InitializeEvents() {
        EndGameAdMobManager.activeManager.rewardBasedVideo.OnAdClosed += RewardBasedVideo_OnAdClosed;
        EndGameAdMobManager.activeManager.rewardBasedVideo.OnAdRewarded += RewardBasedVideo_OnAdRewarded;
        EndGameAdMobManager.activeManager.rewardBasedVideo.OnAdLoaded += RewardBasedVideo_OnAdLoaded;
    }

    private void OnDestroy() {
        if (rewardAdsUsing) {
            EndGameAdMobManager.activeManager.rewardBasedVideo.OnAdClosed -= RewardBasedVideo_OnAdClosed;
            EndGameAdMobManager.activeManager.rewardBasedVideo.OnAdRewarded -= RewardBasedVideo_OnAdRewarded;
            EndGameAdMobManager.activeManager.rewardBasedVideo.OnAdLoaded -= RewardBasedVideo_OnAdLoaded;
        }
    }

    /// <summary>
    /// Set by the rewarded callback when the reward amount is positive and consumed by the close
    /// callback, so only a granted reward restarts the timer.
    /// </summary>
    bool rewarded = false;

    /// <summary>
    /// Closing without a reward just re-runs CheckReadyState, which leaves the gift claimable if it
    /// still qualifies.
    /// </summary>
    void RewardBasedVideo_OnAdClosed(object sender, System.EventArgs e) {
        if (rewarded) {
            rewarded = false;
            timeRemaining.StartTimer();
            print("Starting timer again, add coins");
            // The gift event is raised a tenth of a second later through Invoke rather than inside
            // the ad callback itself.
            Invoke("InvokeOnGettingGift", 0.1f);
        }else CheckReadyState();
    }

    void InvokeOnGettingGift() {
        OnGettingGift.Invoke();
    }

    void TimeRemaining_OnTick(TimeSpan rest) {
        // The remaining TimeSpan becomes a DateTime with the same ticks so DateTime format strings
        // apply; for 1 h 2 min 3 s, the default HH:mm:ss gives 01:02:03.
        DateTime t = new DateTime(rest.Ticks);
        restText.text = t.ToString(restFormat);
        print("Timer tick");
    }

    void TimeRemaining_OnStart() {
        ready = false;
        giftImage.color = unactiveColor;
        restText.enabled = true;
        ActiveWhenReadySetActive(false);
        if (useAnimation) {
            // Stopping the animation can leave the pulse mid-scale, so the scale saved in Awake is
            // restored.
            anim.Stop();
            transform.localScale = startScale;
        }
        print("Timer started");
    }

    void TimeRemaining_OnFinish() {
        print("Timer finished");
        CheckReadyState();
    }

    public void CheckReadyState() {
        // Ready needs an idle countdown and, with ads on, a loaded video; a missing ad manager
        // counts as not loaded and shows Wait... instead.
        if (timeRemaining.state == TimeRemaining.RemainingState.Idle) {
            if (!rewardAdsUsing || (EndGameAdMobManager.activeManager != null && EndGameAdMobManager.activeManager.rewardBasedVideo.IsLoaded())) {
                Ready();
            } else {
                ready = false;
                restText.text = "Wait...";
                giftImage.color = unactiveColor;
                print("Gift waiting ads");
            }
        } else {
            ready = false;
            print("Timer isn't completed");
        }
    }

    void RewardBasedVideo_OnAdLoaded(object sender, System.EventArgs e) {
        CheckReadyState();
    }

    public void Ready() {
        giftImage.color = activeColor;
        restText.text = "Ready!";
        ActiveWhenReadySetActive(true);
        if (useAnimation) {
            // The ready clip starts at once and stops any other clip, and the idle clip is queued
            // to follow it.
            anim.PlayQueued(readyAnimationName, QueueMode.PlayNow, PlayMode.StopAll);
            anim.PlayQueued(idleAnimationName);
        }
        ready = true;
        print("Gift Is Ready");
    }

    bool ready = false;

    public void GetGift() {
        if (ready) {
            if (rewardAdsUsing) {
                // With ads on, nothing is granted here; the reward and close callbacks restart the
                // timer and raise the gift event.
                EndGameAdMobManager.activeManager.ShowRewardedBasedVideo();
            } else {
                OnGettingGift.Invoke();
                timeRemaining.StartTimer();
            }
        }
    }

    void RewardBasedVideo_OnAdRewarded(object sender, GoogleMobileAds.Api.Reward e) {
        if (e.Amount > 0) rewarded = true;
    }

    public void ConfirmGettingGift() {
        if (ready) {
            SoundManagerScript.buttonAudioSource.Play();
            if (confirmDialog != null && rewardAdsUsing) {
                // With ads on and a dialog set, GetGift runs only as the dialog's confirm
                // callback.
                confirmDialog.Show("Don't skip ads and get 50 coins!", GetGift);
            } else GetGift();
        }
    }

    void Update() {

    }

    void OnEnable() {
        // Scale and rotation are reset each time the object is enabled, and the idle clip resumes
        // if the gift was ready.
        transform.localScale = startScale;
        transform.rotation = Quaternion.identity;
        if (ready && useAnimation) {
            anim.Play(idleAnimationName);
        }
    }

    Boost coinBoost;

    public void GetCoins(int coins) {
        // The boost's value holds the coin amount; coins are credited immediately, while the
        // visual opening follows two seconds later.
        coinBoost = DropManager.current.GetBoostByName("CoinGift");
        coinBoost.value = coins;
        coinBoost.count = 1;
        coinBoost.Activate();
        Invoke("OpenCoinBoost", 2f);
        CoinManager.Transact(coins);
    }

    void OpenCoinBoost() {
        // Vector3.up here is screen point (0, 1) at a depth of one unit, which is at the
        // bottom-left corner of the screen.
        Vector3 pos = Camera.main.ScreenToWorldPoint(Vector3.up);
        coinBoost.Open(pos, 1);
        // Opens one item, then value minus one more, so for 50 coins the two calls pass 1 and 49.
        coinBoost.Open(pos, (int)coinBoost.value - 1);
    }
}
