/*
 * Flashes an image that floats upward by half its height and fades out after a hold.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SizeUpEffect : MonoBehaviour {
    public float Duration;
    [Range(0,1)]
    public float AlphaChange;

    [Header("Injections")]
    public Image FloatingText;

    // Use this for initialization
    void Start () {
        var c = FloatingText.color;
        c.a = 0;
        FloatingText.color = c;
    }

    public void Show()
    {
        FloatingText.DOKill();
        FloatingText.rectTransform.DOKill();
        Color c = FloatingText.color;
        c.a = 1;
        FloatingText.color = c;
        c.a = 0;
        // The image stays opaque for the AlphaChange share of Duration, then fades over the rest:
        // Duration 1 and AlphaChange 0.3 give 0.3 s solid and a 0.7 s fade.
        float dt = Duration * AlphaChange;
        FloatingText.DOColor(c, Duration - dt).SetDelay(dt);
        FloatingText.rectTransform.anchoredPosition = new Vector2(0, 1);

        float moveHigher = FloatingText.rectTransform.sizeDelta.y * 0.5f;
        FloatingText.rectTransform.DOAnchorPosY(moveHigher, Duration);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
