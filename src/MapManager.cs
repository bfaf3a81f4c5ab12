/*
 * Picks and spawns an arena map, places the player and bots on its spawn points, and steps the
 * saved bot difficulty up or down. LoadMap must run first, because it caches the arena and spawn
 * points that PlaceCurrentPlayer, SpawnBots and ResetSpawns use. Those three share each spawn
 * point's IsOccupied flag: placement marks points as occupied and ResetSpawns clears them for the
 * next round. Which maps are available depends on the saved rank and on a map having a prefab, and
 * both LoadMap and the maps screen rely on that rule.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapManager : MonoBehaviour
{
    [System.Serializable]
    public struct MapConfig
    {
        public GameObject MapPrefab;
        public int BotsNumber;
        public int RankRequired;
        public Sprite PreviewSprite;
    }

    /// <summary>
    /// Every configured map, including ones still locked or with no prefab. Other code treats an
    /// index into this array as the map's identity.
    /// </summary>
    public MapConfig[] Maps;

    [Header("Bots")]
    public Player[] BotPrefabs;
    public Player[] BotPrefabsEasy;
    public Player[] BotPrefabsHard;
    /// <summary>
    /// Filled by LoadMap from the instantiated map's children; it stays null until a map is loaded.
    /// </summary>
    private SpawnPoint[] spawnPoints;

    [Header("Runtime")]
    public ArenaShape Arena;
    public MapConfig CurrentMapConfig;
    /// <summary>
    /// The adaptive difficulty component on the same GameObject, which UpdateDifficulty asks
    /// whether to step up or down.
    /// </summary>
    private AdaptiveDifficulty difficulty;

    private void Awake()
    {
        difficulty = GetComponent<AdaptiveDifficulty>();
    }

    public void LoadMap(int index)
    {
        // An index of -1 means a random map. It is drawn only from the maps that are currently
        // available, so a locked map or one without a prefab is never chosen at random.
        if (index == -1)
        {
            List<MapConfig> maps = GetAvailableMaps();

            // The int overload of Random.Range excludes its upper bound, so the result is always a
            // valid position in the filtered list.
            index = UnityEngine.Random.Range(0, maps.Count);

            CurrentMapConfig = maps[index];
        } else
        {
            CurrentMapConfig = Maps[index]; 
        }

        var mapPrefab = CurrentMapConfig.MapPrefab;
        var map = Object.Instantiate(mapPrefab);

        // The arena and spawn points are looked up in the new map instance's children, which
        // replaces whatever an earlier LoadMap cached.
        Arena = map.GetComponentInChildren<ArenaShape>();
        spawnPoints = map.GetComponentsInChildren<SpawnPoint>();
    }

    public List<MapConfig> GetAvailableMaps()
    {
        var rank = GameManager.Instance.SaveManager.GetRank();

        List<MapConfig> mapsAvailable = new List<MapConfig>();

        foreach (var map in Maps)
        {
            // A map counts as available only when the rank is high enough and a prefab is
            // assigned. The list keeps the order of Maps.
            if (map.RankRequired <= rank && map.MapPrefab != null)
            {
                mapsAvailable.Add(map);
            }
        }

        return mapsAvailable;
    }

    public MapConfig GetNextUnlock()
    {
        int rank = GameManager.Instance.SaveManager.GetRank();
        // The search starts from the first map. If no map is above the current rank, that first
        // map is returned unchanged.
        var lastOpened = Maps[0];

        foreach (var map in Maps)
        {
            // The loop ends on the locked map with the lowest RankRequired. For example, with rank
            // 7 and requirements 0, 5, 30, 10: 0 and 5 are skipped, 30 replaces the unlocked
            // start, and then 10 replaces 30. A later map with the same requirement does not
            // replace an earlier one, because the comparison is strict.
            if (map.RankRequired > rank)
            {
                if (lastOpened.RankRequired <= rank)
                {
                    lastOpened = map;
                } else if (map.RankRequired < lastOpened.RankRequired)
                {
                    lastOpened = map;
                }
            }
        }

        return lastOpened;
    }

    public void PlaceCurrentPlayer(Player player)
    {
        List<SpawnPoint> availableSpawnPoints = new List<SpawnPoint>();

        foreach (var point in spawnPoints)
        {
            // The player only gets a point that is free and allows players.
            if (!point.IsOccupied && point.IsPlayerAvailable())
            {
                availableSpawnPoints.Add(point);
            }
        }

        if (availableSpawnPoints.Count == 0)
        {
            Debug.LogError("No available player spawn points");
            return;
        }

        int index = Random.Range(0, availableSpawnPoints.Count);
        var selectedSpawnPoint = availableSpawnPoints[index];

        player.Reset(selectedSpawnPoint.transform.position, selectedSpawnPoint.transform.rotation);

        // Marking the point as occupied keeps a later SpawnBots call from putting a bot on the
        // same point.
        selectedSpawnPoint.IsOccupied = true;
    }

    public void SpawnBots(List<Player> playersStore)
    {
        List<SpawnPoint> availableSpawnPoints = new List<SpawnPoint>();

        foreach (var point in spawnPoints)
        {
            if (!point.IsOccupied && point.IsBotAvailable())
            {
                availableSpawnPoints.Add(point);
            }
        }

        var botsNumber = CurrentMapConfig.BotsNumber;

        // If there are too few free bot points, the count is cut down to what fits instead of
        // failing.
        if (availableSpawnPoints.Count < botsNumber)
        {
            Debug.LogError("Not enough spawn points (" + availableSpawnPoints.Count + ") for bots number (" + botsNumber + ")");
            botsNumber = availableSpawnPoints.Count;
        }

        var prefabs = BotPrefabs;

        // This local difficulty is the saved integer level, not the AdaptiveDifficulty field of
        // the same name. A negative level selects the easy prefabs, a positive one the hard
        // prefabs, and zero the default set.
        var difficulty = GameManager.Instance.SaveManager.GetDifficulty();

        if (difficulty < 0)
        {
            prefabs = BotPrefabsEasy;
        } else if (difficulty > 0)
        {
            prefabs = BotPrefabsHard;
        }
        for (int i = 0; i < botsNumber; i++)
        {
            int botPrefabIndex = Random.Range(0, prefabs.Length);

            int spawnPointIndex = Random.Range(0, availableSpawnPoints.Count);
            var selectedSpawnPoint = availableSpawnPoints[spawnPointIndex];
            // Removing the chosen point from the candidates means no two bots in this loop share a
            // spawn point.
            availableSpawnPoints.RemoveAt(spawnPointIndex);

            var newPlayer = Object.Instantiate(prefabs[botPrefabIndex], selectedSpawnPoint.transform.position, Quaternion.identity);

            newPlayer.EquipCharacterSkin(GameManager.Instance.Shop.GetRandomCharacterSkin());
            newPlayer.EquipClubSkin(GameManager.Instance.Shop.GetRandomClubSkin());

            // The bot is created with no rotation, and the spawn point's facing is applied to its
            // RotationParent instead of the root.
            newPlayer.RotationParent.rotation = selectedSpawnPoint.transform.rotation;

            // New bots are appended to the caller's list. Nothing is cleared from it here.
            playersStore.Add(newPlayer);

            selectedSpawnPoint.IsOccupied = true;
        }

        Debug.Log("Bots generated for difficulty: " + difficulty);
    }


    public void ResetSpawns()
    {
        foreach (var point in spawnPoints)
        {
            point.IsOccupied = false;
        }
    }

    public void UpdateDifficulty()
    {
        var save = GameManager.Instance.SaveManager;
        var difficultyLevel = save.GetDifficulty();
        // The saved level stays between -1 and 1 and moves at most one step per call. The increase
        // is checked first, so it wins when both checks would pass. For example, level 0 with an
        // increase needed becomes 1, while level 1 with an increase needed falls through to the
        // decrease check.
        if (difficultyLevel < 1 && difficulty.IsNeedToIncrease())
        {
            save.SetDifficulty(difficultyLevel + 1);
        }
        else if (difficultyLevel > -1 && difficulty.IsNeedToDecrease())
        {
            save.SetDifficulty(difficultyLevel - 1);
        }
        Debug.Log("<color=yellow> Last difficulty is " + difficultyLevel + ", next is " + save.GetDifficulty() + "</color>");
    }

    public bool HasUnplayedAvailable()
    {
        var available = GetAvailableMaps();
        // The save is queried with positions 0 through Count-1 of the filtered list. It returns
        // true at the first position not marked as selected, and false when all are marked or the
        // list is empty.
        for (int i = 0; i < available.Count; i++)
        {
            if (!GameManager.Instance.SaveManager.GetMapWasSelected(i))
            {
                return true;
            }
        }
        return false;
    }
}
