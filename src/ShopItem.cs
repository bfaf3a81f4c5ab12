/*
 * Asset describing one purchasable skin: its prefab, the ID under which SaveManager tracks it, a
 * preview sprite and its kind.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Shop Item", menuName = "ScriptableObjects/Shop Item", order = 1)]
public class ShopItem : ScriptableObject
{
    public GameObject Prefab;
    public string ID;
    public Sprite Preview;

    public ItemType itemType;

    public enum ItemType
    {
        Unknown, CharacterSkin, ClubSkin
    }
}
