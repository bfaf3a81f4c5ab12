/*
 * Persists the player's progress and settings in Unity PlayerPrefs, from coins, rank and match
 * history to settings, the selected map, bought shop items and equipped skins. Each value has its
 * own key, and per-item or per-index data appends the ID or number to a prefix key. Booleans go
 * through two private helpers as the ints 1 and 0, setters call PlayerPrefs.Save at once, and
 * getters supply a default when a key is missing.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveManager : MonoBehaviour
{
    private const string NICKNAME = "nickname";
    private const string MATCHES_PLAYED = "matches_played";
    private const string LAST_MATCH_PLACES = "last_match_places";
    private const string TOOK_PLACE_ = "took_place_";
    private const string DIFFICULTY = "difficulty";
    private const string RANK = "rank";
    private const string RANK_SCORE = "rank_score";
    private const string DISABLED_ADS = "disabled_ads";
    private const string SETTING_VIBRATION = "setting_vibration";
    private const string SELECTED_MAP_INDEX = "selected_map_index";
    private const string COINS = "coins";
    private const string SHOP_ITEM_ = "shop_item_";
    private const string EQUIPPED_CHARACTER = "equipped_character";
    private const string EQUIPPED_CLUB = "equipped_club";
    private const string MAP_WAS_SELECTED_ = "map_was_selected_";

    public string DefaultNickname = "Player";
    /// <summary>
    /// Upper bound on how many places AddLastMatchPlace keeps; the oldest entries are dropped
    /// first.
    /// </summary>
    public int HistoryLength = 20;

    public void SetCoins(int coins)
    {
        PlayerPrefs.SetInt(COINS, coins);
        PlayerPrefs.Save();
    }

    public int GetCoins()
    {
        // A fresh save starts with 150 coins.
        return PlayerPrefs.GetInt(COINS, 150);
    }

    public void SetDifficulty(int difficulty)
    {
        PlayerPrefs.SetInt(DIFFICULTY, difficulty);
        PlayerPrefs.Save();
    }

    public int GetDifficulty()
    {
        return PlayerPrefs.GetInt(DIFFICULTY, 0);
    }

    /// <summary>
    /// Appends the place, trims the oldest entries down to HistoryLength, stores the list
    /// comma-joined and bumps that place's tally. Example: with HistoryLength 20 and 20 places
    /// stored, adding 3 gives 21, index 0 is dropped, and took_place_3 rises by one.
    /// </summary>
    public void AddLastMatchPlace(int place)
    {
        List<int> places = GetLastMatchPlaces();
        places.Add(place);
        while (places.Count > HistoryLength)
        {
            places.RemoveAt(0);
        }
        string serialized = string.Join(",", places);
        PlayerPrefs.SetString(LAST_MATCH_PLACES, serialized);
        int tookPlace = GetTookPlace(place);
        PlayerPrefs.SetInt(TOOK_PLACE_ + place, tookPlace+1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Rebuilds the list by splitting the stored string on commas. A missing key yields one empty
    /// piece, which is skipped, so a new save returns an empty list; values of zero or below are
    /// left out.
    /// </summary>
    public List<int> GetLastMatchPlaces()
    {
        string[] serialized = PlayerPrefs.GetString(LAST_MATCH_PLACES, "").Split(',');
        List<int> places = new List<int>();
        for (int i = 0; i < serialized.Length; i++)
        {
            if (!string.IsNullOrEmpty(serialized[i]))
            {
                int val = int.Parse(serialized[i]);
                if (val > 0)
                {
                    places.Add(val);
                }
            }
        }
        return places;
    }

    public int GetTookPlace(int place)
    {
        return PlayerPrefs.GetInt(TOOK_PLACE_+place, 0);
    }

    public int GetMatchesPlayed()
    {
        return PlayerPrefs.GetInt(MATCHES_PLAYED, 0);
    }

    public void AddPlayedMatch()
    {
        int played = GetMatchesPlayed();
        played++;
        PlayerPrefs.SetInt(MATCHES_PLAYED, played);
        PlayerPrefs.Save();
    }

    public void SetName(string nickname)
    {
        PlayerPrefs.SetString(NICKNAME, nickname);
        PlayerPrefs.Save();
    }

    public string GetName()
    {
        return PlayerPrefs.GetString(NICKNAME, DefaultNickname);
    }

    public int GetRank()
    {
        return PlayerPrefs.GetInt(RANK, 1);
    }

    public void AddRank()
    {
        int rank = GetRank();
        rank++;
        PlayerPrefs.SetInt(RANK, rank);
        PlayerPrefs.Save();
    }

    public int GetRankScore()
    {
        return PlayerPrefs.GetInt(RANK_SCORE, 0);
    }

    public void SetRankScore(int value)
    {
        PlayerPrefs.SetInt(RANK_SCORE, value);
        PlayerPrefs.Save();
    }

    public bool GetDisabledAds()
    {
        return GetSavedBool(DISABLED_ADS, false);
    }

    public void SetDisabledAds()
    {
        SaveBool(DISABLED_ADS, true);
    }

    public bool GetSettingVibration()
    {
        // Vibration is on unless the player has turned it off.
        return GetSavedBool(SETTING_VIBRATION, true);
    }

    public void SetSettingVibration(bool value)
    {
        SaveBool(SETTING_VIBRATION, value);
    }

    /// <summary>
    /// Reading also writes map_was_selected_0 as true, so GetMapWasSelected(0) reports true once
    /// this has run; the stored index defaults to 0.
    /// </summary>
    public int GetSelectedMapIndex()
    {
        int idx = 0;
        SaveBool(MAP_WAS_SELECTED_ + idx, true); // mark as selected
        return PlayerPrefs.GetInt(SELECTED_MAP_INDEX, idx);
    }

    /// <summary>
    /// There is no direct Save here, because the PlayerPrefs.Save inside SaveBool also flushes the
    /// index written just before it.
    /// </summary>
    public void SetSelectedMapIndex(int index)
    {
        PlayerPrefs.SetInt(SELECTED_MAP_INDEX, index);
        string key = MAP_WAS_SELECTED_ + index;
        SaveBool(key, true);
    }

    public bool IsShopItemBought(string id)
    {
        // An item counts as bought only when its key holds exactly 1.
        return PlayerPrefs.GetInt(SHOP_ITEM_ + id, 0) == 1;   
    }

    public void SetShopItemBought(string id)
    {
        PlayerPrefs.SetInt(SHOP_ITEM_ + id, 1);
        PlayerPrefs.Save();
    }

    public void SetEquippedCharacter(string id)
    {
        PlayerPrefs.SetString(EQUIPPED_CHARACTER, id);
        PlayerPrefs.Save();
    }

    public string GetEquippedCharacter()
    {
        return PlayerPrefs.GetString(EQUIPPED_CHARACTER, "");
    }

    public void SetEquippedClub(string id)
    {
        PlayerPrefs.SetString(EQUIPPED_CLUB, id);
        PlayerPrefs.Save();
    }

    public string GetEquippedClub()
    {
        return PlayerPrefs.GetString(EQUIPPED_CLUB, "");
    }

    public bool GetMapWasSelected(int index)
    {
        string key = MAP_WAS_SELECTED_ + index;
        return GetSavedBool(key, false);
    }

    #region Utils
    /// <summary>
    /// Reads a bool stored as an int; only 1 is true, and the default is turned into 1 or 0 before
    /// the lookup.
    /// </summary>
    private bool GetSavedBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    private void SaveBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }
    #endregion
}
