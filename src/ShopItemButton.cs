/*
 * Displays one shop item as a button, styled from SaveManager by whether it is bought and whether
 * it is the equipped character or club, and forwards clicks to the customization screen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShopItemButton : MonoBehaviour {
    public GameObject AvailableGraphics;
    public GameObject SelectedGraphics;
    public Image PreviewImage;
    public Color NotBoughtPreviewColor;

    Button button;
    ShopItem item;

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show(ShopItem shopItem)
    {
        item = shopItem;
        // The listener is added on the first Show only, so repeated calls do not stack duplicate
        // handlers.
        if (button == null)
        {

            button = GetComponent<Button>();
            button.onClick.AddListener(SelectItem);
        }
        gameObject.SetActive(true);

        SaveManager manager = GameManager.Instance.SaveManager;
        bool bought = IsItemBought();
        bool selected = manager.GetEquippedClub() == shopItem.ID || manager.GetEquippedCharacter() == shopItem.ID;
        SelectedGraphics.SetActive(selected);
        AvailableGraphics.SetActive(bought && !selected);
        // Only owned, not-equipped items can be clicked; unowned ones are tinted with
        // NotBoughtPreviewColor.
        UIHelper.Instance.SetButtonInteraction(button, bought && !selected);
        PreviewImage.sprite = shopItem.Preview;
        PreviewImage.color = bought ? Color.white : NotBoughtPreviewColor; 
    }

    /// <summary>
    /// Relies on Show having set item first.
    /// </summary>
    public bool IsItemBought()
    {
        return GameManager.Instance.SaveManager.IsShopItemBought(item.ID);
    }

    void SelectItem()
    {
        GameManager.Instance.UI.CustomizationScreen.SelectItem(item);
    }

    /// <summary>
    /// Plays a pop from 1.25 to normal size over 0.65 s, records the purchase and redraws the
    /// pages.
    /// </summary>
    public void UnlockItem()
    {
        transform.localScale = Vector3.one * 1.25f;
        transform.DOScale(Vector3.one, 0.65f);
        GameManager.Instance.SaveManager.SetShopItemBought(item.ID);
        GameManager.Instance.UI.CustomizationScreen.UpdatePages();
    }

    public void HidePossibleRandom()
    {
        AvailableGraphics.SetActive(false);
    }

    public void ShowPossibleRandom()
    {
        AvailableGraphics.SetActive(true);
    }
}
