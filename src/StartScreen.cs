/*
 * Main menu whose buttons switch GameManager to the maps, customization or prepare state. Show
 * refreshes the saved nickname, rank progress, markers for affordable unowned shop items and for
 * unplayed maps, and the rank needed for the next map.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartScreen : MonoBehaviour {
    [Header("Injections")]
    public Button StartButton;
    public Button MapsButton;
    public Button CustomizationButton;
    public InputField NameInput;
    public RankComponent Levels;
    public GameObject NewCustomsMark;
    public GameObject NewMapsMark;

    public NextMapUnlock NextMapUnlock;

    // Use this for initialization
    void Start () {
        StartButton.onClick.AddListener(StartGame);
        MapsButton.onClick.AddListener(OpenMaps);
        CustomizationButton.onClick.AddListener(OpenCustomization);
    }

    void OpenMaps()
    {
        GameManager.Instance.SetState(GameManager.GameState.Maps);
    }

    void OpenCustomization()
    {
        GameManager.Instance.SetState(GameManager.GameState.Customization);
    }

    public void Show()
    {
        NameInput.text = GameManager.Instance.SaveManager.GetName();
        Levels.SetCurrentRankProgress();

        bool hasCustoms = GameManager.Instance.Shop.HasAvailable();
        bool hasMaps = GameManager.Instance.Map.HasUnplayedAvailable();
        NewCustomsMark.SetActive(hasCustoms);
        NewMapsMark.SetActive(hasMaps);

        int rankReq = GameManager.Instance.Map.GetNextUnlock().RankRequired;
        NextMapUnlock.SetRankRequired(rankReq);
    }

    /// <summary>
    /// The typed name is applied to the current player and saved before the state changes, so the
    /// next Show restores it.
    /// </summary>
    void StartGame()
    {
        string name = NameInput.text;
        GameManager.Instance.CurrentPlayer.Name.SetUp(name);
        GameManager.Instance.SaveManager.SetName(name);
        GameManager.Instance.SetState(GameManager.GameState.Prepare);
    }
}
