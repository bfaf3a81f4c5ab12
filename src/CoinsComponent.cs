/*
 * Shows the coin balance and can count it up smoothly. Prepare captures the current balance and a
 * target, and Update then interpolates between them using a FlyAnimation's progress01. Once
 * progress reaches 1, the text is reloaded from the coin manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsComponent : MonoBehaviour
{
    public Text ValueText;

    private int fromCoins;

    private int targetCoins;

    private FlyAnimation ProgressSource;

    private void OnEnable()
    {
        // A nonzero targetCoins means a count-up is pending, so enabling the component does not
        // overwrite the old starting value.
        if(targetCoins != 0)
        {
            return;
        }

        UpdateValueText();
    }

    public static void UpdateAll()
    {
        foreach(var coinsComponent in FindObjectsOfType<CoinsComponent>())
        {
            coinsComponent.UpdateValueText();
        }
    }

    public void Prepare(int addCoins, FlyAnimation progressSource)
    {
        UpdateValueText();
        // Prepare must run before the coins are actually added, or fromCoins would already include
        // the reward.
        targetCoins = fromCoins + addCoins;

        ProgressSource = progressSource;
    }

    public void UpdateValueText()
    {
        if(GameManager.Instance == null)
        {
            return;
        }

        fromCoins = GameManager.Instance.Coins.GetCurrentValue();
        ValueText.text = fromCoins.ToString();
    }

    private void Update()
    {
        if(ProgressSource == null)
        {
            return;
        }

        // For example, from 100 with 50 added at progress 0.5 shows 125.
        float currentValue = fromCoins + ProgressSource.progress01 * (targetCoins - fromCoins);
        ValueText.text = Mathf.FloorToInt(currentValue).ToString();

        // The count-up only finishes when progress is exactly 1.
        if (ProgressSource.progress01 == 1f)
        {
            fromCoins = targetCoins;
            targetCoins = 0;
            ProgressSource = null;
            UpdateValueText();
        }
    }
}
