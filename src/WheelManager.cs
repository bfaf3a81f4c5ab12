/*
 * Runs a prize wheel. Show randomizes the start angle. SpinWheel picks a landing angle clear of
 * segment borders, shifts it to a low prize when the player already holds many coins, and tweens
 * there. FinishSpin then pays out and animates the coins, after which the spin-again and cancel
 * buttons appear. Each frame the arrow is pushed up near borders and falls back by a fixed step.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class WheelManager : MonoBehaviour
{
    [System.Serializable]
    public struct WheelPrize
    {
        public int Coins;
        public WheelSegment Segment;
    }

    /// <summary>
    /// spins is the number of whole turns added to each spin; spinTime is the tween duration in
    /// seconds.
    /// </summary>
    public float spins, spinTime;
    public AnimationCurve spinCurve;
    /// <summary>
    /// How many payouts per Show leave the spin-again button interactable.
    /// </summary>
    public int spinAgainNumber;

    /// <summary>
    /// Prize i covers local angles from i*SegmentAngle up to (i+1)*SegmentAngle.
    /// </summary>
    public WheelPrize[] Prizes;

    [Header("Cap")]
    public int CapIfPlayerHasCoinsValue;
    public int CapPrizeCoinsValue;

    /// <summary>
    /// True only if some prize is at or below CapPrizeCoinsValue. Without one, the cap loop in
    /// SpinWheel could never stop, so the cap is skipped.
    /// </summary>
    private bool hasCap;

    [Header("Angles")]
    public float SegmentAngle;
    public float SegmentFragmentAngle;
    /// <summary>
    /// Width of the zone at the start of each fragment where the arrow is pushed and the wheel is
    /// not allowed to stop.
    /// </summary>
    public float SegmentFragmentUnsafeAngle;
    public float ArrowMaxAngle;
    /// <summary>
    /// Degrees the arrow falls back per frame.
    /// </summary>
    public float ArrowGravityAngle;

    [Header("Injections")]
    public Transform Rotating;
    public Transform Arrow;
    public Button SpinButton;
    public Button SpinAgainButton;
    public Button CancelSpinButton;
    public FlyAnimation PrizeFlyCoins;

    private WheelPrize wonPrize;

    private float ArrowRotation;

    /// <summary>
    /// Holds int.MaxValue until Show sets it, so spin again stays interactable if the wheel is used
    /// without Show.
    /// </summary>
    private int spinAgainLeft = int.MaxValue;

    void Start()
    {
        SpinButton.onClick.AddListener(SpinWheel);

        foreach (var entity in Prizes)
        {
            entity.Segment.Coins.text = entity.Coins.ToString();

            if (!hasCap && entity.Coins <= CapPrizeCoinsValue)
                hasCap = true;
        }

        if (!hasCap)
            Debug.LogWarning("Wheel Cap is broken");

        SpinAgainButton.onClick.AddListener(AddSpinAfterReward);
        CancelSpinButton.onClick.AddListener(Hide);
    }

    private void AddSpinAfterReward()
    {
        GameGlobal.Instance.ShowRewardedAd(GameGlobal.REWARD_PLACEMENT_SPIN_AGAIN, SpinAgainRewarded);
    }

    /// <summary>
    /// Spinning comes back only if the rewarded ad reports that it finished.
    /// </summary>
    private void SpinAgainRewarded(bool finished)
    {
        if (!finished)
            return;

        UpdateButtons(true, false);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        spinAgainLeft = spinAgainNumber;
        gameObject.SetActive(true);
        Rotating.Rotate(0, 0, 360 * UnityEngine.Random.value);

        UpdateButtons(true, false);
    }


    void Update()
    {
        float obstacle = GetObstacle01(Rotating.transform.localEulerAngles.z);
        float desiredArrowR = ArrowMaxAngle * obstacle;

        // Vibrates on each frame the arrow is being pushed further, checked before ArrowRotation
        // changes.
        if (desiredArrowR > ArrowRotation)
            GameManager.Instance.Vibration.AnimationTick();

        // The arrow decays by a fixed step, and any drop below the target is lifted back up on the
        // next check.
        if (desiredArrowR < ArrowRotation)
            ArrowRotation -= ArrowGravityAngle;

        if (desiredArrowR > ArrowRotation)
            ArrowRotation = desiredArrowR;

        Arrow.transform.localEulerAngles = new Vector3(0, 0, ArrowRotation);
    }

    private void SpinWheel()
    {
        UpdateButtons(false, false);
        // DOKill(true) completes any running spin first, so the current angle below is its final
        // one.
        Rotating.DOKill(true);

        Vector3 spinRotation = Vector3.zero;
        // The value is negative, so the wheel turns clockwise: spins 5 with random 0.3 gives -1908
        // degrees.
        spinRotation.z = -360f * (spins + UnityEngine.Random.value);

        // Predicts the landing angle in [0,360). For example, 100 + (-1908) = -1808, and -1808 %
        // 360 = -8, which becomes 352.
        float totalAngle = Rotating.localEulerAngles.z;
        totalAngle += spinRotation.z;
        totalAngle %= 360;
        while (totalAngle < 0)
            totalAngle += 360;

        // Extends the spin in unsafe-width steps until the landing angle is clear of every border
        // zone.
        while(GetObstacle01(totalAngle) > 0)
        {
            spinRotation.z -= SegmentFragmentUnsafeAngle;
            totalAngle -= SegmentFragmentUnsafeAngle;
            while (totalAngle < 0)
                totalAngle += 360;
        }

        // With SegmentAngle 45, a landing angle of 352 gives index 7.
        int prizeIndex = Mathf.FloorToInt(totalAngle / SegmentAngle);
        wonPrize = Prizes[prizeIndex];

        if (hasCap && GameManager.Instance.Coins.GetCurrentValue() >= CapIfPlayerHasCoinsValue)
        {
            Debug.Log("Bad fortune cap activated");

            // Moves to the next prize, wrapping after the last, and adds SegmentAngle to the spin
            // each time until the prize fits under the cap.
            while (wonPrize.Coins > CapPrizeCoinsValue)
            {
                if (prizeIndex == Prizes.Length - 1)
                    prizeIndex = 0;
                else
                    prizeIndex++;

                spinRotation.z += SegmentAngle;

                wonPrize = Prizes[prizeIndex];
            }
        }

        Debug.Log("Prize will be: " + wonPrize.Coins);

        // The rotation is added to the current angle, and SetUpdate(true) makes the tween ignore
        // Time.timeScale.
        Rotating.DOLocalRotate(spinRotation, spinTime, RotateMode.LocalAxisAdd).SetEase(spinCurve).SetUpdate(true).OnComplete(FinishSpin);
    }

    private float GetObstacle01(float angle)
    {
        // Position within the current fragment. The result falls from 1 at the fragment start to 0
        // at the unsafe width: fragment 15, unsafe 4 and angle 32 give 2, so 0.5.
        angle %= SegmentFragmentAngle;

        angle = Math.Abs(angle);

        if (angle < SegmentFragmentUnsafeAngle)
            return 1 - angle / SegmentFragmentUnsafeAngle;

        return 0;
    }

    private void FinishSpin()
    {
        int prize = wonPrize.Coins;

        CoinsComponent[] _coins = GameObject.FindObjectsOfType<CoinsComponent>();

        for (int i = 0; i < _coins.Length; i++)
            _coins[i].Prepare(prize, PrizeFlyCoins);

        // Integer division gives 3 fly coins per full 25: 110 gives 12, and anything under 25
        // gives none.
        PrizeFlyCoins.Prepare(prize / 25 * 3);
        PrizeFlyCoins.Animate(OnPrizeAnimated);

        // Coins are added at once, not when the animation ends.
        GameManager.Instance.Coins.AddCoins(prize);
        GameManager.Instance.Vibration.AnimationFinished();
    }

    private void OnPrizeAnimated()
    {
        // Both buttons restart from scale 0; when spin again is still allowed, the cancel button
        // waits 1.8 s.
        CancelSpinButton.transform.DOKill(false);
        CancelSpinButton.transform.localScale = Vector3.zero;

        SpinAgainButton.transform.DOKill(false);
        SpinAgainButton.transform.localScale = Vector3.zero;

        UpdateButtons(false, true);

        // Checked before the decrement, so spinAgainNumber 2 allows two interactable payouts after
        // Show and greys the button on the third.
        bool interactable = spinAgainLeft > 0;
        spinAgainLeft--;
        UIHelper.Instance.SetButtonInteraction(SpinAgainButton, interactable);

        float delay = interactable ? 1.8f : 0f;

        CancelSpinButton.transform.DOScale(1, 0.15f).SetDelay(delay).SetUpdate(true);
        SpinAgainButton.transform.DOScale(1, 0.15f).SetUpdate(true);
    }

    private void UpdateButtons(bool spinAvailable, bool afterSpin)
    {
        SpinButton.gameObject.SetActive(spinAvailable);
        SpinAgainButton.gameObject.SetActive(afterSpin);
        CancelSpinButton.gameObject.SetActive(afterSpin);
        // Each time the post-spin buttons appear, the spin-again show is reported through its
        // TrackedButton.
        if (afterSpin)
            SpinAgainButton.GetComponent<TrackedButton>().Show();
    }
}
