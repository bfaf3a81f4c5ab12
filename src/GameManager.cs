using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the match flow from title to results: places the player and the bots, counts knockouts
/// and frags, handles revive, the final place and the scene reset back to the title.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum GameState
    {
        Title,
        Maps,
        Customization,
        Prepare,
        Gameplay,
        Revive,
        MatchEnd,
        Finish,
    }

    public static GameManager Instance;

    /// <summary>
    /// The state to open after the next scene load. Static, so it survives ResetScene.
    /// </summary>
    private static GameState stateAfterLoad = GameState.Title;

    [Header("Injections")]
    public SaveManager SaveManager;
    public MapManager Map;
    public ShopManager Shop;
    public CoinsManager Coins;
    public VibrationManager Vibration;
    public ScoreManager Score;
    public GameCanvas UI;
    public GameCamera GameCamera;
    public Player CurrentPlayer;

    [Header("Runtime")]
    public GameState State;
    public int CurrentPlayerFrags;
    public List<Player> Players = new List<Player>();

    private bool isGameplayStarted;
    private int knockedOutPlace;

    private void Awake()
    {
        Instance = this;
        Application.targetFrameRate = 60;
    }

    private void Start()
    {
        Vibration.UpdateSetting(SaveManager.GetSettingVibration());
        if (SaveManager.GetDisabledAds())
        {
            GameGlobal.Instance.SetAdsDisabled();
        }

        Map.LoadMap(SaveManager.GetSelectedMapIndex());

        CurrentPlayer.EquipCharacterSkin(Shop.GetCharacterSkinPrefab(SaveManager.GetEquippedCharacter()));
        CurrentPlayer.EquipClubSkin(Shop.GetClubSkinPrefab(SaveManager.GetEquippedClub()));

        Players.Add(CurrentPlayer);
        Map.PlaceCurrentPlayer(CurrentPlayer);
        Map.SpawnBots(Players);

        foreach (var player in Players)
        {
            player.ApplyClub();
            player.onKnockedOut.AddListener(HandleKnockedOut);
            player.onHit.AddListener(HandleHit);
        }
        CurrentPlayer.OrbsCollector.onChanged.AddListener(Vibration.OnOrbCollected);

        GameCamera.SetZoomed();

        // Only the next load opens the asked state; a later plain load starts at the title.
        var state = stateAfterLoad;
        stateAfterLoad = GameState.Title;
        SetState(state);
    }

    public void SetState(GameState state)
    {
        State = state;
        UI.SetState(state);

        switch (state)
        {
            case GameState.Prepare:
                GameCamera.ZoomOut();
                break;
            case GameState.Gameplay:
                if (!isGameplayStarted)
                {
                    isGameplayStarted = true;
                    foreach (var player in Players)
                    {
                        var bot = player.GetComponent<BotBehaviour>();
                        if (bot != null)
                        {
                            bot.GiveIntelligence(Players);
                        }
                    }
                    UI.PlayerDirections.CreateDirections(Players);
                }
                UI.PlayersCounter.UpdateText();
                break;
            case GameState.Revive:
                Vibration.OnReviveShown();
                break;
            case GameState.MatchEnd:
                FinishMatch();
                break;
        }
    }

    /// <summary>
    /// The place is the number of fighters still standing; a player who is out keeps the place it fell at.
    /// </summary>
    private void FinishMatch()
    {
        int place = CurrentPlayer.IsKnockedOut ? knockedOutPlace : GetAliveLeft();

        Score.place = place;
        if (place == 1)
        {
            Vibration.OnFirstPlaced();
        }

        SaveManager.AddLastMatchPlace(place);
        SaveManager.AddPlayedMatch();
        Map.UpdateDifficulty();

        SetState(GameState.Finish);
    }

    private void HandleKnockedOut(Player player)
    {
        // Once the match is over a knockout changes nothing.
        if (State == GameState.MatchEnd || State == GameState.Finish)
        {
            return;
        }

        if (player != CurrentPlayer && player.HitByPlayer == CurrentPlayer)
        {
            CurrentPlayerFrags++;
            Score.KnockOutNumber++;
            UI.ScreenEffects.KnockedOut.Show();
        }

        UI.PlayersCounter.UpdateText();

        if (player == CurrentPlayer)
        {
            if (State != GameState.Gameplay)
            {
                return;
            }

            knockedOutPlace = GetAliveLeft() + 1;
            if (player.HitByPlayer != null)
            {
                GameCamera.MoveTo(player.HitByPlayer);
            }
            SetState(GameState.Revive);
            return;
        }

        player.Break();

        if (State == GameState.Gameplay && !CurrentPlayer.IsKnockedOut && GetAliveLeft() == 1)
        {
            SetState(GameState.MatchEnd);
        }
    }

    private void HandleHit(Player player)
    {
        if (player == CurrentPlayer)
        {
            Vibration.OnPlayerHitted();
        }
        else if (player.HitByPlayer == CurrentPlayer)
        {
            Score.HitNumber++;
            UI.ScreenEffects.Hit.Show();
            Vibration.OnPlayerHit();
        }
    }

    public void OnEnvironmentObjectDestructed(Player player)
    {
        if (player != CurrentPlayer)
        {
            return;
        }

        Score.BrokenNumber++;
        UI.ScreenEffects.Broken.Show();
        Vibration.OnPlayerDestructedEnvironment();
    }

    /// <summary>
    /// A rewarded revive puts the player back on a free spawn point and resumes the match;
    /// otherwise the match ends.
    /// </summary>
    public void Revive(bool rewarded)
    {
        if (!rewarded)
        {
            SetState(GameState.MatchEnd);
            return;
        }

        Map.ResetSpawns();
        Map.PlaceCurrentPlayer(CurrentPlayer);
        CurrentPlayer.Name.gameObject.SetActive(true);
        GameCamera.MoveTo(CurrentPlayer);
        SetState(GameState.Gameplay);
    }

    public int GetAliveLeft()
    {
        int alive = 0;
        foreach (var player in Players)
        {
            if (!player.IsKnockedOut)
            {
                alive++;
            }
        }
        return alive;
    }

    public float GetRankProgress()
    {
        int rank = SaveManager.GetRank();
        return (float)SaveManager.GetRankScore() / Score.GetLevelUpScore(rank);
    }

    /// <summary>
    /// Reloads the active scene and opens the given state once it has started.
    /// </summary>
    public void ResetScene(GameState state)
    {
        stateAfterLoad = state;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void EquippedCharacterSkin(string id)
    {
        SaveManager.SetEquippedCharacter(id);
        CurrentPlayer.EquipCharacterSkin(Shop.GetCharacterSkinPrefab(id));
    }

    public void EquippedClubSkin(string id)
    {
        SaveManager.SetEquippedClub(id);
        CurrentPlayer.EquipClubSkin(Shop.GetClubSkinPrefab(id));
    }
}
