/*
 * Holds the shop catalog: character skins at one shared price and club skins grouped into
 * collections that each have their own price. It resolves saved skin IDs to prefabs, picks random
 * skins, and reports whether the player can afford any unowned item. On Start it checks that both
 * defaults belong to the catalog and marks them as bought, so a new player owns one character and
 * one club.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class ShopManager : MonoBehaviour {
    [Serializable]
    public struct ClubSkinsCollection
    {
        public string ID;
        public int ItemPrice;
        public ShopItem[] ClubSkins;
        public string Title;
    }

    public ShopItem DefaultCharacterSkin;
    public ShopItem DefaultClubSkin;
    public int CharacterSkinPrice;
    public ShopItem[] CharacterSkins;
    public ClubSkinsCollection[] ClubSkinsCollections;

    // Use this for initialization
    void Start () {
        // Both defaults are marked bought on every start; writing the same flag again changes
        // nothing.
        if (!ValidateDefault())
        {
            Debug.LogError("Default Skin error. Check the code.");
        }
        GameManager.Instance.SaveManager.SetShopItemBought(DefaultCharacterSkin.ID);
        GameManager.Instance.SaveManager.SetShopItemBought(DefaultClubSkin.ID);
    }

    /// <summary>
    /// True only when both defaults are set, the character default is in CharacterSkins and the
    /// club default is in some collection.
    /// </summary>
    bool ValidateDefault()
    {
        if (DefaultCharacterSkin == null || DefaultClubSkin == null)
        {
            return false;
        }

        bool isInCharSkins = false;
        foreach (var charSkin in CharacterSkins)
        {
            if (charSkin == DefaultCharacterSkin)
            {
                isInCharSkins = true;
                break;
            }
        }
        if (!isInCharSkins)
        {
            return false;
        }

        foreach (var c in ClubSkinsCollections)
        {
            foreach (var item in c.ClubSkins)
            {
                if (item == DefaultClubSkin)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public GameObject GetCharacterSkinPrefab(string id)
    {
        foreach (var item in CharacterSkins)
        {
            if (item.ID == id)
            {
                return item.Prefab;
            }
        }
        // An unknown ID, such as the empty string GetEquippedCharacter returns when nothing is
        // equipped, falls back to the default skin.
        return DefaultCharacterSkin.Prefab;
    }

    public GameObject GetClubSkinPrefab(string id)
    {
        foreach (var c in ClubSkinsCollections)
        {
            foreach (var item in c.ClubSkins)
            {
                if (item.ID == id)
                {
                    return item.Prefab;
                }
            }
        }
        return DefaultClubSkin.Prefab;
    }

    public GameObject GetRandomCharacterSkin()
    {
        int idx = UnityEngine.Random.Range(0, CharacterSkins.Length);
        return CharacterSkins[idx].Prefab;
    }

    /// <summary>
    /// Picks a collection first, then a skin inside it, so skins in smaller collections come up
    /// more often: with collections of 2 and 8 skins, each skin of the first has chance 1/4 and
    /// each of the second 1/16.
    /// </summary>
    public GameObject GetRandomClubSkin()
    {
        int idx = UnityEngine.Random.Range(0, ClubSkinsCollections.Length);
        var col = ClubSkinsCollections[idx];
        idx = UnityEngine.Random.Range(0, col.ClubSkins.Length);
        return col.ClubSkins[idx].Prefab;
    }

    /// <summary>
    /// True if coins cover CharacterSkinPrice while some character skin is unowned, or cover a
    /// collection's ItemPrice while one of its clubs is unowned.
    /// </summary>
    public bool HasAvailable()
    {
        int coins = GameManager.Instance.Coins.GetCurrentValue();
        var save = GameManager.Instance.SaveManager;
        if (coins >= CharacterSkinPrice)
        {
            foreach (ShopItem skin in CharacterSkins)
            {
                if (!save.IsShopItemBought(skin.ID))
                {
                    return true;
                }
            }
        }

        foreach (ClubSkinsCollection collection in ClubSkinsCollections)
        {
            if (coins >= collection.ItemPrice)
            {
                foreach (ShopItem club in collection.ClubSkins)
                {
                    if (!save.IsShopItemBought(club.ID))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
}
