/*
 * Debug panel with buttons for adding coins, adding a rank, showing the wheel and applying a grow
 * modifier to the current player. The static fields outlive this component. When the repeat toggle
 * is on, a new Cheats instance restores the last modifier value in its Start and applies it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cheats : MonoBehaviour
{
    public Button SwitchPanelButton;
    public GameObject Panel;

    [Header("Panel")]
    public Button AddCoinsButton;
    public InputField AddCoinsValue;
    public Button ModGrowButton;
    public InputField ModGrowValue;
    public Toggle RepeatModToggle;
    public Button AddLevelButton;
    public Button ShowWheelButton;

    private static bool IsRepeat;
    private static float ModGrowSavedValue;
    private static int AddCoinsSavedValue;


    void Start()
    {
        SwitchPanelButton.onClick.AddListener(SwitchPanel);
        AddCoinsButton.onClick.AddListener(AddCoins);
        AddLevelButton.onClick.AddListener(AddLevel);
        ShowWheelButton.onClick.AddListener(ShowWheel);

        ModGrowButton.onClick.AddListener(ModGrow);

        // The toggle is set from the static flag before its listener is attached, so restoring the
        // state does not trigger RepeatMod.
        RepeatModToggle.isOn = IsRepeat;
        RepeatModToggle.onValueChanged.AddListener(RepeatMod);

        if (IsRepeat)
        {
            ModGrowValue.text = ModGrowSavedValue.ToString();
            ModGrow();
        }
    }

    private void RepeatMod(bool isOn)
    {
        IsRepeat = isOn;

    }

    private void ModGrow()
    {
        // float.Parse throws on empty or non-numeric text, and the value is saved before it is
        // applied so that a later repeat can reuse it.
        ModGrowSavedValue = float.Parse(ModGrowValue.text);
        GameManager.Instance.CurrentPlayer.OrbsCollector.ApplyModificator(ModGrowSavedValue);
    }

    private void SwitchPanel()
    {
        Panel.SetActive(!Panel.activeSelf);
    }

    private void ShowWheel()
    {
        GameManager.Instance.UI.Wheel.Show();
    }

    private void AddLevel()
    {
        GameManager.Instance.SaveManager.AddRank();
        // The rank and coin counters shown on screen are refreshed by hand after the saved data
        // changes.
        RankComponent.UpdateAll();
    }

    private void AddCoins()
    {
        // int.Parse throws on empty or non-numeric input. Negative values are passed through to
        // AddCoins unchanged.
        int coins = int.Parse(AddCoinsValue.text);
        GameManager.Instance.Coins.AddCoins(coins);
        CoinsComponent.UpdateAll();
    }
}
