/*
 * Animates a results line counting up to a prepared value, starting any synced animations
 * alongside it, and reports completion through a callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class StatsLineUI : MonoBehaviour, IAnimationWithCallback {
    public Text TitleText;
    public Text ValueText;

    private int preparedValue;
    private int shownValue;
    private Action animationCallback;
    private List<IAnimationWithCallback> syncedStart = new List<IAnimationWithCallback>();

    public void ReplaceInTitle(string stringValue)
    {
        // Uses the current title as a format string, filling its {0}; the result replaces the
        // title.
        TitleText.text = string.Format(TitleText.text, stringValue);
    }

    public void PrepareValue(int value)
    {
        preparedValue = value;
    }

    void Update()
    {
        ValueText.text = "+"+shownValue;
    }

    public void Animate(Action callback)
    {
        animationCallback = callback;
        // Counts at 180 per second, so a value of 360 takes 2 s. Independent update keeps the
        // count running while Time.timeScale is 0.
        float duration = preparedValue / 180f;
        DOTween.To(() => shownValue, (x) => shownValue = x, preparedValue, duration).SetUpdate(isIndependentUpdate: true)
            .OnComplete(FinishAnimation);
        foreach (var item in syncedStart)
        {
            // Synced animations get no callback, so only this line's completion is reported.
            item.Animate(null);
        }
    }

    public void AddSyncStart(IAnimationWithCallback another)
    {
        syncedStart.Add(another);
    }

    void FinishAnimation()
    {
        if (animationCallback != null)
        {
            animationCallback();
        }
        // Cleared so the callback fires once per Animate.
        animationCallback = null;
    }
}
