/*
 * Runs a countdown on unscaled time after Show, so it keeps going while time scale is changed. The
 * timer image drains over ReviveTime and the Skip button appears after SkipTime. Expiry or Skip
 * ends the match, while Revive stops the timer and shows a rewarded ad whose callback is
 * GameManager.Revive.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReviveScreen : MonoBehaviour {
    public float ReviveTime;
    public float SkipTime;

    [Header("Injections")]
    public Image ReviveTimer;
    public Button ReviveButton;
    public Button SkipButton;

    [Header("Runtime")]
    public float StartTime;
    public bool IsTimerActive;
    public float TimePassed;
    public bool IsReviveExpired;
    public bool IsSkipShown;

	// Use this for initialization
	void Start () {
        ReviveButton.onClick.AddListener(Revive);
        SkipButton.onClick.AddListener(Continue);
	}
	
	// Update is called once per frame
	void Update () {
		if(!IsTimerActive) return;

        // update time passed
        TimePassed = Time.unscaledTime - StartTime;
        UpdateTimer();

        // check revive expired
        if(!IsReviveExpired && TimePassed >= ReviveTime) {
            IsReviveExpired = true;
            FinishTimer();
        }

        // check skip show
        if(!IsSkipShown && TimePassed >= SkipTime) {
            IsSkipShown = true;
            SkipButton.gameObject.SetActive(true);
        }
	}

    public void Show() {
        TimePassed = 0;
        StartTime = Time.unscaledTime;
        SkipButton.gameObject.SetActive(false);
        UpdateTimer();
        IsTimerActive = true;
    }

    void FinishTimer() {
        Continue();
    }

    void Revive() {
        IsTimerActive = false;
        GameGlobal.Instance.ShowRewardedAd(GameGlobal.REWARD_PLACEMENT_REVIVE, GameManager.Instance.Revive);
    }

    void Continue() {
        GameManager.Instance.SetState(GameManager.GameState.MatchEnd);
    }

    /// <summary>
    /// Disabling the screen stops the timer, so Update does nothing until Show runs again.
    /// </summary>
    private void OnDisable() {
        IsTimerActive = false;
    }

    void UpdateTimer() {
        // With ReviveTime 5 and 2 seconds passed, the fill is 3 / 5 = 0.6.
        float timeLeft = Mathf.Clamp(ReviveTime - TimePassed, 0, ReviveTime);
        ReviveTimer.fillAmount = timeLeft / ReviveTime;
    }
}
