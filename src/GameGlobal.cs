/*
 * Wraps the IronSource ad SDK in a singleton that persists across scenes and hands each ad result
 * to a one-shot callback. Each Show method stores its callback, then either shows the ad or
 * finishes at once. Later SDK events route to the same finish methods, which invoke the stored
 * callback and clear it so a later event cannot fire it again.
 */
using System;
using UnityEngine;

public class GameGlobal : MonoBehaviour
{
    public const string REWARD_PLACEMENT_REVIVE       = "Revive";
    public const string REWARD_PLACEMENT_X2_COINS     = "X2coins";
    public const string REWARD_PLACEMENT_100C_BONUS_SHOP  = "100с_bonus_shop";
    public const string REWARD_PLACEMENT_ROULETTE     = "Roulette";
    public const string REWARD_PLACEMENT_SPIN_AGAIN   = "Spin_again";

    public static GameGlobal Instance;

    private Action<bool> AfterRewardAction;
    private Action AfterInterstitialAction;
    
    private bool IsAdsDisabled;
    private bool rewardedVideoFinished;

    private void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else
        {
            // Only this component is destroyed, not its GameObject; the surviving instance is
            // asked to load a fresh interstitial.
            Destroy(this);
            Instance.Refresh();
        }
    }

    public void SetAdsDisabled()
    {
        this.IsAdsDisabled = true;
    }

    private void Start()
    {
        string appKey = "";
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            appKey = "YOUR_IOS_APP_KEY";
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            appKey = "YOUR_ANDROID_APP_KEY";
        }
        // On any other platform, Start returns before init, so no SDK handlers are subscribed and
        // no interstitial is loaded.
        if (string.IsNullOrEmpty(appKey))
            return;
        
        IronSource.Agent.init(appKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL);
        IronSource.Agent.shouldTrackNetworkState(true);

        //Add RewardedVideo Events
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;

        //Add Interstitial Events
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        
        Refresh();
    }

    private void Refresh()
    {
        IronSource.Agent.loadInterstitial();
    }

    private void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);
    }
    
    public void ShowFullscreenAdAfterMatch(Action afterInterstitialAction)
    {
        this.AfterInterstitialAction = afterInterstitialAction;

        var placement = "After_Match";
        // IsAdsDisabled only suppresses interstitials; rewarded videos ignore it. When nothing is
        // shown, the callback runs immediately, so the caller continues without waiting for an
        // event.
        if (IronSource.Agent.isInterstitialReady() && !IsAdsDisabled) {
            IronSource.Agent.showInterstitial(placement);
        }
        else
        {
            FinishInterstitial();
        }
    }
    
    public bool IsRewardAvailable(string placement)
    {
        // In the editor, rewarded video is always reported unavailable, which sends ShowRewardedAd
        // to its fallback branch.
        if (Application.isEditor)
            return false;

        return IronSource.Agent.isRewardedVideoAvailable() && !IronSource.Agent.isRewardedVideoPlacementCapped(placement);
    }

    public void ShowRewardedAd(string placement, Action<bool> afterRewardAction)
    {
        this.AfterRewardAction = afterRewardAction;

        if (IsRewardAvailable(placement))
        {
            // The flag is reset for each show and then set by the ended or rewarded event; the
            // closed event reports whatever value it holds.
            rewardedVideoFinished = false;
            IronSource.Agent.showRewardedVideo(placement);
        }
        else
        {
            // Fallback without an ad: the callback gets true in the editor and false on devices.
            FinishRewarded(Application.isEditor);
        }
    }

    #region RewardEvents

    void RewardedVideoAdOpenedEvent() {
    }
    void RewardedVideoAdClosedEvent() {
        FinishRewarded(rewardedVideoFinished);
    }
    void RewardedVideoAvailabilityChangedEvent(bool available) {
    }
    void RewardedVideoAdStartedEvent() {
    }
    void RewardedVideoAdEndedEvent() {
        rewardedVideoFinished = true;
    }
    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement) {
        rewardedVideoFinished = true;
    }
    void RewardedVideoAdShowFailedEvent(IronSourceError error) {
        // A failed show reports no reward; if a closed event follows, the callback has already
        // been cleared.
        FinishRewarded(false);
    }
    
    #endregion
    
    #region InterstitialEvents
    
    void InterstitialAdReadyEvent() {
    }
    void InterstitialAdLoadFailedEvent(IronSourceError error) {
    }
    void InterstitialAdShowSucceededEvent() {
    }
    void InterstitialAdShowFailedEvent(IronSourceError error) {
        FinishInterstitial();
    }
    void InterstitialAdClickedEvent() {
    }
    void InterstitialAdOpenedEvent() {
    }
    void InterstitialAdClosedEvent() {
        // Both a close and a show failure end the interstitial flow, so the caller resumes either
        // way.
        FinishInterstitial();
    }
    #endregion

    void FinishRewarded(bool rewarded)
    {
        this.AfterRewardAction?.Invoke(rewarded);
        this.AfterRewardAction = null;
    }
    void FinishInterstitial()
    {
        this.AfterInterstitialAction?.Invoke();
        this.AfterInterstitialAction = null;
    }

    public void ShowRateApp()
    {
        Debug.Log("Rate App triggered");
        
        // The review dialog is requested only on iOS; other platforms just log.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            RabaGames.RateInsideAppiOS.DisplayReviewDialog();
        }
    }
}
