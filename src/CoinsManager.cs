/*
 * Keeps the coin balance cached in memory and writes every change through to SaveManager.
 */
using UnityEngine;

public class CoinsManager : MonoBehaviour
{
    public int LevelUpReward;

    /// <summary>
    /// The value -1 means the balance has not been loaded yet. GetCurrentValue reads it from the
    /// save on first use.
    /// </summary>
    private int currentValue = -1;

    public void AddCoins(int coins)
    {
        currentValue = GetCurrentValue();
        currentValue += coins;

        GameManager.Instance.SaveManager.SetCoins(currentValue);
    }

    public void SpendCoins(int coins)
    {
        currentValue = GetCurrentValue();
        currentValue -= coins;

        // Spending more than the balance clamps it to zero instead of going negative.
        if(currentValue < 0)
        {
            Debug.LogWarning("Balance above zero!");
            currentValue = 0;
        }

        GameManager.Instance.SaveManager.SetCoins(currentValue);
    }

    public int GetCurrentValue()
    {
        if(currentValue < 0)
        {
            currentValue = GameManager.Instance.SaveManager.GetCoins();
        }

        return currentValue;
    }
}
