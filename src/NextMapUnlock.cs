/*
 * Loops a shake animation on this transform and shows a label for the rank that unlocks the next
 * map. Each cycle tilts around z by ShakeStrength and scales to ShakeScale over 10% of
 * ShakeDuration, after ShakeDelay. It then springs back to the starting rotation and scale 1 with
 * an elastic ease over the remaining 90%, and its completion starts the next cycle. The delay
 * therefore repeats on every cycle.
 */
using DG.Tweening;
using UnityEngine;

public class NextMapUnlock : MonoBehaviour
{
    public float ShakeDuration;
    public float ShakeStrength;
    public float ShakeElasticity;
    public int ShakeVibrato;
    public float ShakeScale;
    public float ShakeDelay;

    public GameObject Level5;
    public GameObject Level30;

    Vector3 StartRotation;

    private void Start()
    {
        // The rotation is captured once, so every cycle returns to the same pose instead of
        // drifting.
        StartRotation = transform.localEulerAngles;

        ShakeItBaby();
    }

    private void ShakeItBaby()
    {
        var rotationTarget = StartRotation;
        rotationTarget.z += ShakeStrength;
        var duration = ShakeDuration * 0.1f;
        transform.DOLocalRotate(rotationTarget, duration).SetDelay(ShakeDelay).OnComplete(ShakeItBack);
        transform.DOScale(ShakeScale, duration).SetDelay(ShakeDelay);
    }

    private void ShakeItBack()
    {
        var duration = ShakeDuration * 0.9f;
        transform.DOLocalRotate(StartRotation, duration).SetEase(Ease.OutElastic).OnComplete(ShakeItBaby);
        transform.DOScale(1f, duration);
    }

    void Update()
    {

    }

    public void SetRankRequired(int rank)
    {
        // Only ranks 5 and 30 have a label object. Any other rank hides both.
        Level5.SetActive(rank == 5);
        Level30.SetActive(rank == 30);
    }
}
