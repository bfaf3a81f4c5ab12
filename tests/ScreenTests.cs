using System.Linq;
using UnityEngine;
using Xunit;
using State = GameManager.GameState;

public class ScreenTests : GameTest
{
    /// <summary>
    /// Reads an int from PlayerPrefs, so tests check what was saved rather than what a screen
    /// shows.
    /// </summary>
    static int Pref(string key) => PlayerPrefs.GetInt(key);
    /// <summary>
    /// True when an object with the name is found, which these tests use to mean it is shown.
    /// </summary>
    static bool On(string name) => Find(name) != null;
    /// <summary>
    /// Opens the wheel, spins it and waits 3.5 seconds for it to stop; the cheats panel must
    /// already be open.
    /// </summary>
    static string Spin() => Run("tap ShowWheelButton", "tap SpinButton", "wait 3.5");

    [Fact]
    public void MapsScreenBrowsesLockedAndComingSoonThenSelectResetsScene()
    {
        Start(prefs: () => PlayerPrefs.SetInt("rank_score", 40));
        Run("tap MapsButton");
        Assert.Equal(State.Maps, Game.State);
        Assert.True(On("SelectedGraphics"));
        // The entry before the selected map is the random choice: it shows the random preview
        // sprite, has no previous button and is never locked.
        Run("tap PrevButton");
        Assert.Same(Game.UI.MapsScreen.RandomPreviewSprite, Game.UI.MapsScreen.Preview.sprite);
        Assert.False(On("MapsScreen/PrevButton") || On("LockedGraphics"));
        Assert.True(On("SelectButton"));
        var s = Run("tap NextButton", "tap NextButton", "tap NextButton", "show");
        Assert.True(On("LockedGraphics") && !On("SelectButton"));
        // The third map after it is locked; its bar and label show the rank it needs.
        Assert.Contains("Restriction bar 0.1\n  LockedField \"Rank 5\"", s);
        Run("tap NextButton", "tap NextButton");
        // The last entry is "coming soon": it cannot be selected and has no next button.
        Assert.True(On("ComingSoonGraphics") && !On("SelectButton") && !On("NextButton"));
        Run("tap PrevButton", "tap PrevButton", "tap PrevButton", "tap SelectButton");
        Assert.Equal(1, Pref("selected_map_index"));
        Assert.True(On("SelectedGraphics"));
        var old = Game;
        // Choosing a different map resets the scene when the screen closes, loading that map's
        // arena.
        Run("tap CloseButton", "wait 0.1");
        Assert.NotSame(old, Game);
        Assert.Equal(State.Title, Game.State);
        Assert.Same(Game.Map.Maps[1].MapPrefab, Game.Map.CurrentMapConfig.MapPrefab);
        Assert.Equal(8, Game.Map.Arena.transform.childCount);
        old = Game;
        Run("tap MapsButton", "tap NextButton", "tap CloseButton", "wait 0.1");
        // Browsing and closing without selecting anything keeps the same game.
        Assert.Same(old, Game);
        Assert.Equal(State.Title, Game.State);
    }

    [Fact]
    public void ShopBuysRandomItemAndEquipsSkins()
    {
        Start(prefs: () => { PlayerPrefs.SetInt("coins", 250); PlayerPrefs.SetInt("shop_item_club_2", 1); });
        var s = Run("tap CustomizationButton", "wait 0.2", "show");
        Assert.Equal(State.Customization, Game.State);
        Assert.Contains("page 0 of 2", s);
        // The editor start shows the buy price and a free-coins button that is not interactable.
        Assert.Contains("BuyButton \"Unlock random\" \"100\" [button]", s);
        Assert.Contains("AddCoinsButton \"Free coins\" \"100\" [button, not interactable]", s);
        Run("tap BuyButton");
        Assert.Equal(150, Pref("coins"));
        // The coins are taken at once, but the skin is granted only after the 3.5-second unlock
        // animation.
        Assert.DoesNotContain(Enumerable.Range(1, 5), i => Pref("shop_item_char_" + i) == 1);
        Run("wait 3.5");
        // Exactly one of the five character skins ends up bought.
        int k = Enumerable.Range(1, 5).Single(i => Pref("shop_item_char_" + i) == 1);
        Run("tap Item" + k);
        Assert.Equal("char_" + k, PlayerPrefs.GetString("equipped_character"));
        Assert.StartsWith("CharSkin" + k, Me.GetComponentInChildren<CharacterPhysics>().Skin.name);
        s = Run("tap ClubsButton", "wait 0.2", "show");
        Assert.Contains("Header \"Classic\"", s);
        // On the clubs page the price is 150, since club_2 was already bought.
        Assert.Contains("\"Unlock random\" \"150\"", s);
        Run("tap Item2");
        Assert.Equal("club_2", PlayerPrefs.GetString("equipped_club"));
        Assert.StartsWith("ClubSkin2", Me.GetComponentInChildren<ClubPhysics>().Skin.name);
    }

    [Fact]
    public void AndroidGivesFreeCoinsByAdAndHidesSettings()
    {
        Start("Android");
        Assert.False(On("SettingsMenu"));
        Run("tap CustomizationButton", "wait 0.2", "tap AddCoinsButton");
        // On Android the free-coins tap is paid through a rewarded ad, and the balance saved
        // afterwards is 250.
        Assert.Equal(250, Pref("coins"));
    }

    [Fact]
    public void WheelPaysSegmentUnderArrowCapsRichPlayerAndSpinsAgainOnce()
    {
        Start(prefs: () => PlayerPrefs.SetInt("coins", 100));
        var w = Game.UI.Wheel;
        // Works out the prize from the wheel's final angle: the z rotation divided by the segment
        // angle, rounded down, gives the segment under the arrow.
        int Prize() => w.Prizes[Mathf.FloorToInt(w.Rotating.localEulerAngles.z / w.SegmentAngle)].Coins;
        Run("tap CheatsButton", "tap ShowWheelButton");
        Assert.True(On("Wheel") && On("SpinButton"));
        Run("tap SpinButton", "wait 3.5");
        Assert.Equal(100 + Prize(), Pref("coins"));
        // Cheats raise the balance above the point where prizes are capped, and the cap is then
        // set to 25.
        Run("type AddCoinsValue 1000", "tap CheatsPanel/AddCoinsButton", "wait 2");
        int coins = Pref("coins");
        w.CapPrizeCoinsValue = 25;
        Run("tap SpinAgainButton", "tap SpinButton", "wait 3.5");
        Assert.True(Logged("Bad fortune cap activated"));
        Assert.True(Prize() <= w.CapPrizeCoinsValue);
        Assert.Equal(coins + Prize(), Pref("coins"));
        // The spin-again button works once; after that second spin it is no longer interactable.
        Assert.Contains("SpinAgainButton \"Spin again\" [button, not interactable]", Run("wait 2", "show"));
        Run("tap CancelSpinButton");
        Assert.False(On("Wheel"));
    }

    [Fact]
    public void VibrationToggleSavesStopsHapticsAndIsAppliedOnNextStart()
    {
        Start("IPhonePlayer");
        Run("tap SettingsButton");
        Assert.True(On("Settings"));
        Run("tap CheatsButton");
        Spin();
        Assert.True(Logged("Haptic:"));
        // Switching the toggle to "No vibration" saves 0, and later spins make no haptics.
        Run("toggle VibrationToggle");
        Assert.Equal(0, Pref("setting_vibration"));
        Log.Clear();
        Spin();
        Assert.False(Logged("Haptic:"));
        // A second Start loads the saved setting, so the toggle is already on and haptics stay
        // off.
        Start("IPhonePlayer");
        Assert.Contains("VibrationToggle \"No vibration\" [on]", Run("tap SettingsButton", "show"));
        Run("tap CheatsButton");
        Spin();
        Assert.False(Logged("Haptic:"));
    }

    [Fact]
    public void CheatsAddCoinsRankAndRepeatedGrowModifier()
    {
        Start(prefs: () => PlayerPrefs.SetInt("coins", 100));
        Run("tap CheatsButton", "type AddCoinsValue 250", "tap CheatsPanel/AddCoinsButton");
        Assert.Equal(350, Pref("coins"));
        var s = Run("tap AddLevelButton", "show");
        Assert.Contains("ValueText \"350\"", s);
        // AddLevelButton raises the rank to 2, and the rank panel then shows 2 and 3.
        Assert.Equal(2, Pref("rank"));
        Assert.Contains("CurrentLevelText \"2\"\n  NextLevelText \"3\"", s);
        Run("type ModGrowValue 2", "tap ModGrowButton");
        Assert.Equal(new[] { 6, 10, 16 }, Me.OrbsCollector.LevelUps);
        // A grow modifier of 2 doubles the base thresholds to 6, 10 and 16, making the level-0
        // target 6.
        Assert.Equal(6, Me.OrbsCollector.TargetOrbsValue);
        Run("toggle RepeatModToggle");
        // With the repeat toggle on, the modifier is applied again after a scene reset.
        Game.ResetScene(State.Title);
        Run("wait 0.1");
        var levels = Me.OrbsCollector.LevelUps;
        Run("tap CheatsButton");
        bool on = Find<UnityEngine.UI.Toggle>("RepeatModToggle").isOn;
        // Switches the toggle once if it is on, or twice if it is off, so it ends up off either
        // way.
        Run("toggle RepeatModToggle", on ? "" : "toggle RepeatModToggle");
        Assert.True(on);
        Assert.Equal(new[] { 6, 10, 16 }, levels);
    }

    [Fact]
    public void ProgressAndSettingsPersistAcrossRuns()
    {
        Start(prefs: () => PlayerPrefs.SetInt("coins", 250));
        // Changes vibration and the map selection in one run, then buys an item and starts a match
        // as "Ann"; the second Start must find all of these saved.
        Run("tap SettingsButton", "toggle VibrationToggle", "tap MapsButton", "tap NextButton", "tap SelectButton", "tap CloseButton", "wait 0.1");
        Run("tap CustomizationButton", "wait 0.2", "tap BuyButton", "wait 3.5", "tap BackButton", "type NameInput Ann", "tap StartButton");
        Start();
        var s = Run("tap SettingsButton", "show");
        Assert.Contains("input \"Ann\"", s);
        Assert.Contains("ValueText \"150\"", s);
        Assert.Contains("VibrationToggle \"No vibration\" [on]", s);
        Assert.Same(Game.Map.Maps[1].MapPrefab, Game.Map.CurrentMapConfig.MapPrefab);
        // Exactly one non-default character skin is recorded as bought.
        Assert.Single(Game.Shop.CharacterSkins.Skip(1), i => Game.SaveManager.IsShopItemBought(i.ID));
    }

    [Fact]
    public void MatchHistoryTrimsOldestAndSkipsBadEntries()
    {
        Start();
        var save = Game.SaveManager;
        save.HistoryLength = 3;
        PlayerPrefs.SetString("last_match_places", "1,2,3,4,5");
        // With a length of 3, "1,2,3,4,5" plus 2 keeps "4,5,2", and adding 6 keeps "5,2,6": the
        // oldest entries are dropped.
        save.AddLastMatchPlace(2);
        save.AddLastMatchPlace(6);
        Assert.Equal("5,2,6", PlayerPrefs.GetString("last_match_places"));
        save.AddLastMatchPlace(2);
        Assert.Equal(new[] { 2, 6, 2 }, save.GetLastMatchPlaces());
        // GetTookPlace counts how often a place appears in the history: 2 appears twice in 2, 6,
        // 2.
        Assert.Equal(2, save.GetTookPlace(2));
        PlayerPrefs.SetString("last_match_places", ",4,0,-1,,3");
        // Empty, zero and negative entries are skipped when the history is read.
        Assert.Equal(new[] { 4, 3 }, save.GetLastMatchPlaces());
        PlayerPrefs.SetString("last_match_places", "");
        Assert.Empty(save.GetLastMatchPlaces());
    }

    [Fact]
    public void LevelUpAndPlaceScoresFollowRanges()
    {
        Start();
        var score = Game.Score;
        // A level-up costs 100 at ranks 1 to 4, 200 at 5 to 9 and 400 from 10 up.
        Assert.Equal(new[] { 100, 100, 200, 200, 400, 400, 400 }, new[] { 1, 4, 5, 9, 10, 99, 150 }.Select(score.GetLevelUpScore));
        var places = new[] { 0, 1, 5, 6 }.Select(p => { score.place = p; return score.GetPlaceScore(); });
        // 1st place earns 100 and 5th earns 10; 6th earns nothing, and an unset place of 0 earns
        // nothing and logs.
        Assert.Equal(new[] { 0, 100, 10, 0 }, places);
        Assert.True(Logged("Place not setted"));
    }

    [Fact]
    public void NextUnlockIsLowestLockedAndComingSoonIsNeverAvailable()
    {
        Start();
        var map = Game.Map;
        (map.Maps[2], map.Maps[3]) = (map.Maps[3], map.Maps[2]);
        int Next(int rank) { PlayerPrefs.SetInt("rank", rank); return map.GetNextUnlock().RankRequired; }
        // Ranks 1 and 4 both point to the map that needs rank 5, and rank 7 to the one that needs
        // 30. At rank 30 the result is a map that needs rank 1.
        Assert.Equal(new[] { 5, 5, 30, 1 }, new[] { 1, 4, 7, 30 }.Select(Next));
        Assert.Equal(4, map.GetAvailableMaps().Count);
        // Coming-soon entries have no prefab and are never counted as available.
        Assert.DoesNotContain(map.GetAvailableMaps(), m => m.MapPrefab == null);
        PlayerPrefs.SetInt("rank", 4);
        Assert.Equal(2, map.GetAvailableMaps().Count);
    }

    [Fact]
    public void ArenaShapeContainsPointsOfConvexAndConcaveOutlines()
    {
        Start();
        var arena = Game.Map.Arena;
        // The height of a point does not matter, only its x and z.
        Assert.True(arena.IsContain(new Vector3(5, 30, 5)));
        Assert.False(arena.IsContain(new Vector3(9, 0, 9)));
        var notch = new GameObject("Notch").AddComponent<ArenaShape>();
        // Five corner points make a square with a dent cut in from the top edge down to (2, 1).
        foreach (var (x, z) in new[] { (0, 0), (4, 0), (4, 4), (2, 1), (0, 4) })
        {
            var p = new GameObject("P").transform;
            p.SetParent(notch.transform, false);
            p.position = new Vector3(x, 0, z);
        }
        Assert.True(notch.IsContain(new Vector3(2, 0, 0.5f)));
        Assert.True(notch.IsContain(new Vector3(3.5f, 0, 3)));
        // (2, 3) lies inside the dent and so is outside the shape, while (3.5, 3) in the right
        // prong is inside.
        Assert.False(notch.IsContain(new Vector3(2, 0, 3)));
        Assert.False(notch.IsContain(new Vector3(5, 0, 2)));
    }

    [Fact]
    public void AdaptiveDifficultyStepsOnAverageOfLastPlacesWithinBounds()
    {
        Start();
        var ad = Game.Map.GetComponent<AdaptiveDifficulty>();
        ad.IncreaseAveragePlace = 2;
        ad.DecreaseAveragePlace = 4;
        bool[] Check(string places)
        {
            PlayerPrefs.SetString("last_match_places", places);
            return new[] { ad.IsNeedToIncrease(), ad.IsNeedToDecrease() };
        }
        // The expectations fit an average of the three newest places. With fewer than three there
        // is no change, 1,2,3 averages 2 and raises the difficulty, 2,2,3 is in between, and 5,4,3
        // averages 4 and lowers it.
        Assert.Equal(new[] { false, false }, Check("1,1"));
        Assert.Equal(new[] { true, false }, Check("5,5,1,2,3"));
        Assert.Equal(new[] { false, false }, Check("2,2,3"));
        Assert.Equal(new[] { false, true }, Check("1,1,5,4,3"));
        int Step(int from, string places)
        {
            PlayerPrefs.SetInt("difficulty", from);
            Check(places);
            Game.Map.UpdateDifficulty();
            return Pref("difficulty");
        }
        // Difficulty moves one step at a time and stays between -1 and 1: from 1 good results keep
        // it at 1, and from -1 bad ones keep it at -1.
        Assert.Equal(new[] { 1, 1, 0, -1, -1 }, new[] { Step(0, "1,1,1"), Step(1, "1,1,1"), Step(1, "5,5,5"), Step(0, "5,5,5"), Step(-1, "5,5,5") });
    }
}
