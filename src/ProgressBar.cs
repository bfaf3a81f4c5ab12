/*
 * Shows a 0–1 value on a main bar and an optional diff bar. With BarWidth set, each bar slides
 * left by the missing fraction of that width; without it, the bar is scaled on x.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour {
    public RectTransform Bar;

    [Header("Optional")]
    public RectTransform DiffBar;
    public RectTransform BarWidth;

    Vector3 OriginalBarPosition;

    void Awake () {
        OriginalBarPosition = Bar.localPosition;
    }
	
	public void UpdateProgress(float value01) {
        UpdateBar(Bar, value01);      
    }

    public void UpdateDiffProgress(float value01) {
        UpdateBar(DiffBar, value01);
    }

    void UpdateBar(RectTransform bar, float value01) {
        if(bar == null) return;

        // NaN becomes 0 and the value is clamped to 0..1 before use.
        if(float.IsNaN(value01)) value01 = 0;
        value01 = Mathf.Clamp01(value01);
        
        if(BarWidth != null) {
            var position = bar.localPosition;
            // With a width of 200 and a value of 0.25, the bar sits 150 left of its Awake
            // position, which is taken from Bar even for DiffBar.
            float moveX = BarWidth.rect.width * (1 - value01);
            position.x = OriginalBarPosition.x - moveX;
            bar.localPosition = position;
        } else {
            var scale = bar.localScale;
            scale.x = value01;
            bar.localScale = scale;
        }
    }

    public void Complete() {
        UpdateProgress(1);
    }
}
