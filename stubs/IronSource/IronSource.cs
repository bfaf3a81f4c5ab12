// Stand-in for the ironSource mediation SDK: a test ad network. Nothing is ready before init; after init a
// rewarded video is always available (placements never capped) and loadInterstitial makes an interstitial
// ready. Showing raises the SDK's events synchronously, in the SDK's order. PlayerLoop.Resetting puts the
// SDK back to its un-initialised state and clears the static events.
using System;
using UnityEngine;

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
}

public class IronSourcePlacement
{
    readonly string placementName, rewardName;
    readonly int rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName;
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }

    public string getPlacementName() { return placementName; }
    public string getRewardName() { return rewardName; }
    public int getRewardAmount() { return rewardAmount; }
    public override string ToString() { return placementName + " : " + rewardName + " : " + rewardAmount; }
}

public class IronSourceError
{
    readonly int code;
    readonly string description;

    public IronSourceError(int errorCode, string errorDescription)
    {
        code = errorCode;
        description = errorDescription;
    }

    public int getCode() { return code; }
    public int getErrorCode() { return code; }
    public string getDescription() { return description; }
    public override string ToString() { return code + " : " + description; }
}

public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent;
    public static event Action onRewardedVideoAdStartedEvent, onRewardedVideoAdEndedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    public static event Action onInterstitialAdReadyEvent, onInterstitialAdShowSucceededEvent, onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent, onInterstitialAdClosedEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent, onInterstitialAdShowFailedEvent;

    static IronSourceEvents() { PlayerLoop.Resetting += Clear; }

    internal static void Clear()
    {
        onRewardedVideoAdOpenedEvent = onRewardedVideoAdClosedEvent = null;
        onRewardedVideoAdStartedEvent = onRewardedVideoAdEndedEvent = null;
        onRewardedVideoAvailabilityChangedEvent = null;
        onRewardedVideoAdRewardedEvent = null;
        onRewardedVideoAdShowFailedEvent = null;
        onInterstitialAdReadyEvent = onInterstitialAdShowSucceededEvent = onInterstitialAdClickedEvent = null;
        onInterstitialAdOpenedEvent = onInterstitialAdClosedEvent = null;
        onInterstitialAdLoadFailedEvent = onInterstitialAdShowFailedEvent = null;
    }

    internal static void RewardedOpened() { onRewardedVideoAdOpenedEvent?.Invoke(); }
    internal static void RewardedStarted() { onRewardedVideoAdStartedEvent?.Invoke(); }
    internal static void RewardedEnded() { onRewardedVideoAdEndedEvent?.Invoke(); }
    internal static void RewardedClosed() { onRewardedVideoAdClosedEvent?.Invoke(); }
    internal static void Rewarded(IronSourcePlacement p) { onRewardedVideoAdRewardedEvent?.Invoke(p); }
    internal static void RewardedAvailability(bool a) { onRewardedVideoAvailabilityChangedEvent?.Invoke(a); }
    internal static void RewardedShowFailed(IronSourceError e) { onRewardedVideoAdShowFailedEvent?.Invoke(e); }
    internal static void InterstitialReady() { onInterstitialAdReadyEvent?.Invoke(); }
    internal static void InterstitialLoadFailed(IronSourceError e) { onInterstitialAdLoadFailedEvent?.Invoke(e); }
    internal static void InterstitialOpened() { onInterstitialAdOpenedEvent?.Invoke(); }
    internal static void InterstitialShowSucceeded() { onInterstitialAdShowSucceededEvent?.Invoke(); }
    internal static void InterstitialClosed() { onInterstitialAdClosedEvent?.Invoke(); }
    internal static void InterstitialShowFailed(IronSourceError e) { onInterstitialAdShowFailedEvent?.Invoke(e); }
}

public class IronSource
{
    static IronSource agent;
    bool initialized, rewardedRequested, interstitialRequested, interstitialReady;

    public static IronSource Agent
    {
        get
        {
            if (agent == null)
            {
                agent = new IronSource();
                PlayerLoop.Resetting -= Reset;
                PlayerLoop.Resetting += Reset;
            }
            return agent;
        }
    }

    static void Reset()
    {
        agent = null;
        IronSourceEvents.Clear();
    }

    public bool IsInitialized { get { return initialized; } }

    public void init(string appKey)
    {
        init(appKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL);
    }

    public void init(string appKey, params string[] adUnits)
    {
        initialized = true;
        rewardedRequested = adUnits.Length == 0 || Array.IndexOf(adUnits, IronSourceAdUnits.REWARDED_VIDEO) >= 0;
        interstitialRequested = adUnits.Length == 0 || Array.IndexOf(adUnits, IronSourceAdUnits.INTERSTITIAL) >= 0;
        Debug.Log("IronSource: init " + appKey);
        // The real SDK reports availability later, once a video has loaded. Here the event fires
        // inside init, before init returns.
        if (rewardedRequested) IronSourceEvents.RewardedAvailability(true);
    }

    /// <summary>
    /// Both methods are empty in this stub, while the real SDK uses them to follow network changes
    /// and app pause and resume.
    /// </summary>
    public void shouldTrackNetworkState(bool track) { }
    public void onApplicationPause(bool isPaused) { }

    public void loadInterstitial()
    {
        if (!initialized || !interstitialRequested)
        {
            IronSourceEvents.InterstitialLoadFailed(new IronSourceError(508, "Interstitial not initialised"));
            return;
        }
        // The real SDK loads in the background and raises the ready or load-failed event later.
        // This stub marks an interstitial ready and raises the ready event before returning.
        interstitialReady = true;
        IronSourceEvents.InterstitialReady();
    }

    public bool isInterstitialReady() { return interstitialReady; }

    public void showInterstitial() { showInterstitial("DefaultInterstitial"); }

    public void showInterstitial(string placementName)
    {
        if (!interstitialReady)
        {
            IronSourceEvents.InterstitialShowFailed(new IronSourceError(509, "No interstitial to show"));
            return;
        }
        interstitialReady = false;
        Debug.Log("IronSource: interstitial " + placementName);
        IronSourceEvents.InterstitialOpened();
        IronSourceEvents.InterstitialShowSucceeded();
        IronSourceEvents.InterstitialClosed();
    }

    public bool isRewardedVideoAvailable() { return initialized && rewardedRequested; }

    /// <summary>
    /// This always returns false, whereas the real SDK returns true once capping or pacing rules
    /// for the placement are reached.
    /// </summary>
    public bool isRewardedVideoPlacementCapped(string placementName) { return false; }

    public void showRewardedVideo() { showRewardedVideo("DefaultRewardedVideo"); }

    public void showRewardedVideo(string placementName)
    {
        if (!isRewardedVideoAvailable())
        {
            IronSourceEvents.RewardedShowFailed(new IronSourceError(509, "No rewarded video to show"));
            return;
        }
        Debug.Log("IronSource: rewarded video " + placementName);
        // In the real SDK these events come over the ad's lifetime as it plays and is closed. Here
        // they all fire before this call returns, as in showInterstitial.
        IronSourceEvents.RewardedOpened();
        IronSourceEvents.RewardedStarted();
        IronSourceEvents.RewardedEnded();
        IronSourceEvents.Rewarded(new IronSourcePlacement(placementName, "Virtual Item", 1));
        IronSourceEvents.RewardedClosed();
    }
}
