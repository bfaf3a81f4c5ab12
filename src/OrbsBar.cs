/*
 * Animates a horizontal progress bar for an OrbsCollector's progress toward its next level. Each
 * onChanged event computes the clamped ratio and starts a 0.2 second animation from the bar's
 * current width, stopping any animation still running. A target of 0, which occurs right after a
 * level-up leaves no remainder, is animated as a fill to full and then snapped back to empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OrbsBar : MonoBehaviour
{
    [Header("Injections")]
    public OrbsCollector Target;
    public Image ScaleBar;
    public Image PositionBar;

    private Vector3 BarScale;
    Coroutine BarAnimation;
    private float targetScaleX;

    void Start()
    {
        Target.onChanged.AddListener(UpdateBars);
        SetBarValue(0f);
    }
    private void SetBarValue(float value)
    {
        // The value is written both as the ScaleBar's x scale and as 1 minus the PositionBar's
        // pivot x. For example, 0.25 gives a scale of 0.25 and a pivot of 0.75.
        var scale = ScaleBar.transform.localScale;
        scale.x = value;
        ScaleBar.transform.localScale = scale;

        var rectTransform = PositionBar.GetComponent<RectTransform>();
        var pivot = rectTransform.pivot;
        pivot.x = 1 - value;
        rectTransform.pivot = pivot;
    }

    private void UpdateBars()
    {
        // Past the last level the target is int.MaxValue, so the ratio stays near 0.
        float targetValue = (float)Target.CurrentOrbsValue / Target.TargetOrbsValue;
        targetValue = Mathf.Clamp01(targetValue);

        if (BarAnimation != null)
        {
            // Stopping the running animation keeps two coroutines from writing the bar at once.
            // The new one starts from whatever width was reached.
            StopCoroutine(BarAnimation);
        }

        BarAnimation = StartCoroutine(AnimateBar(targetValue, 0.2f));
    }

    IEnumerator AnimateBar(float toX, float time)
    {
        if (toX == 0)
        {
            toX = 1f;
        }

        float elapsedTime = 0f;

        float fromX = ScaleBar.transform.localScale.x;

        float valueX = fromX;

        while (elapsedTime < time)
        {
            float curve = Mathf.Clamp01(elapsedTime / time);
            valueX = Mathf.Lerp(fromX, toX, curve);

            elapsedTime += Time.deltaTime;

            SetBarValue(valueX);

            yield return null;
        }

        SetBarValue(toX);

        // Any animation that ends full, whether the ratio reached 1 or the 0 was replaced by 1,
        // resets the bar to empty.
        if (toX == 1f)
        {
            SetBarValue(0);
        }
    }

    void Update()
    {

    }
}
