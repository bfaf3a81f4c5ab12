/*
 * Switches UI screens to match the game state and plays effects on player events. SetState turns
 * on only the screen that matches the state, turns the others off, and shows the HUD only during
 * gameplay.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class GameCanvas : MonoBehaviour
{
    [Header("Injections")]
    public SizeUpEffect GrowEffect;
    public ScreenEffects ScreenEffects;
    public PlayersCounter PlayersCounter;
    public PlayerDirections PlayerDirections;
    public LevelUpPopup LevelUp;
    public WheelManager Wheel;
    
    [Header("Screens")]
    public StartScreen StartScreen;
    public MapsScreen MapsScreen;
    public CustomizationScreen CustomizationScreen;
    public TutorialScreen TutorialScreen;
    public GameObject GameHUD;
    public ReviveScreen ReviveScreen;
    public GameOverScreen WinScreen;
    
    private void Start()
    {
        // Binds the grow effect to whichever player GameManager reports as current when Start
        // runs.
        GameManager.Instance.CurrentPlayer.onGrow.AddListener(ShowGrow);
    }

    public void SetState(GameManager.GameState currentState)
    {
        bool isTitle = currentState == GameManager.GameState.Title;
        this.StartScreen.gameObject.SetActive(isTitle);
        // Each screen is activated before Show is called, so Show runs on an active object;
        // screens for other states are deactivated without any call.
        if(isTitle) StartScreen.Show();
        
        bool isMaps = currentState == GameManager.GameState.Maps;
        this.MapsScreen.gameObject.SetActive(isMaps);
        if(isMaps) MapsScreen.Show();

        bool isCustomization = currentState == GameManager.GameState.Customization;
        this.CustomizationScreen.gameObject.SetActive(isCustomization);
        if(isCustomization) CustomizationScreen.Show();
        
        // The Prepare state shows the tutorial screen, and Finish below shows WinScreen.
        bool isTutorial = currentState == GameManager.GameState.Prepare;
        this.TutorialScreen.gameObject.SetActive(isTutorial);
        if(isTutorial) TutorialScreen.Show();

        bool isRevive = currentState == GameManager.GameState.Revive;
        this.ReviveScreen.gameObject.SetActive(isRevive);
        if(isRevive) ReviveScreen.Show();

        bool isWin = currentState == GameManager.GameState.Finish;
        this.WinScreen.gameObject.SetActive(isWin);
        if(isWin) WinScreen.Show();
        
        GameHUD.gameObject.SetActive(currentState == GameManager.GameState.Gameplay);
    }

    private void ShowGrow()
    {
        this.GrowEffect.Show();
    }

    /// <summary>
    /// This is not tied to a state; callers trigger the level-up popup directly.
    /// </summary>
    public void ShowLevelUp()
    {
        this.LevelUp.Show();
    }
}
