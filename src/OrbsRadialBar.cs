/*
 * Shows a collector's progress toward its next level as the fill amount of a circular image. The
 * image redraws on each onChanged event and follows a player's character across the ground plane
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrbsRadialBar : MonoBehaviour
{
    [Header("Injections")]
    public Player FollowTo;

    public OrbsCollector Target;
    public Image CircleImage;

    void Start()
    {
        Target.onChanged.AddListener(UpdateBars);
        SetBarValue(0f);
    }
    private void SetBarValue(float value)
    {
        CircleImage.fillAmount = value;
    }

    private void UpdateBars()
    {
        // Past the last level the target is int.MaxValue, so the fill stays near 0.
        float targetValue = (float)Target.CurrentOrbsValue / Target.TargetOrbsValue;
        targetValue = Mathf.Clamp01(targetValue);

        SetBarValue(targetValue);
    }

    void Update()
    {
        // The bar's own height is kept. Only x and z follow the character, and the character's
        // scale is copied onto the bar.
        var fromPosition = transform.position;
        fromPosition.x = FollowTo.Character.transform.position.x;
        fromPosition.z = FollowTo.Character.transform.position.z;

        transform.position = fromPosition;

        transform.localScale = FollowTo.Character.transform.localScale;
    }
}
