/*
 * Shows a level-up popup with the saved rank and a coin reward, and pays that reward when the
 * player presses Continue. Show stores the reward it displays, so Continue later adds exactly the
 * amount shown, then refreshes the coin displays and hides the popup.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpPopup : MonoBehaviour
{
    public Text RankText;

    public Text RewardCoinsText;
    public Button ContinueButton;

    private int rewardCoins;

    private void Start()
    {
        // Start runs only the first time the object is active, so the listener is registered once
        // even though the popup is shown and hidden many times.
        ContinueButton.onClick.AddListener(Continue);
    }

    private void Continue()
    {
        GameManager.Instance.Coins.AddCoins(rewardCoins);
        // The coins are added first so that the refresh picks up the new total.
        CoinsComponent.UpdateAll();
        Hide();
    }

    private void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);

        int rank = GameManager.Instance.SaveManager.GetRank();

        RankText.text = rank.ToString();
        rewardCoins = GameManager.Instance.Coins.LevelUpReward;
        RewardCoinsText.text = "+" + rewardCoins;
    }
}
