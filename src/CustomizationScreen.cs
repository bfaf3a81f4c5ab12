/*
 * Shop screen that lists character skins or club skin collections as pages in a horizontal snap
 * scroll with a paginator. The player can buy a random item from the current page, equip an item,
 * or watch a rewarded ad for coins. isBuyingInProgress locks navigation, category switches, item
 * selection and the ad button until the page reports that the unlock is done. The pages list is
 * filled in the same order as Scroll.AddChild, so Scroll.CurrentPage indexes it directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class CustomizationScreen : MonoBehaviour
{
    private enum ShopCategory
    {
        Characters,
        Clubs,
    }

    public int AddCoinsValue;

    [Header("Injections")]
    public Button BackButton;
    public Button BuyButton;
    public Button AddCoinsButton;
    public Text PriceText;
    public Text AddCoinsText;
    public Button CharactersButton;
    public Button ClubsButton;

    public FlyAnimation FlyFreeCoins;
    public CoinsComponent AnimatedCoins;

    [Header("Pages")]
    public float OverlapWidth;
    public ShopPage PagePrefab;
    public HorizontalLayoutGroup PaginatorParent;
    public Toggle PaginationPrefab;
    public HorizontalScrollSnap Scroll;
    
    private List<ShopPage> pages = new List<ShopPage>();

    private bool isBuyingInProgress;

    private void Awake()
    {
        BackButton.onClick.AddListener(ReturnToTitle);
        CharactersButton.onClick.AddListener(OpenCharacters);
        ClubsButton.onClick.AddListener(OpenClubs);
        Scroll.OnSelectionChangeEndEvent.AddListener(HandlePageChange);
        BuyButton.onClick.AddListener(BuyRandom);

        AddCoinsText.text = AddCoinsValue.ToString();
        AddCoinsButton.onClick.AddListener(AddRewardedCoins);
    }

    private void AddRewardedCoins()
    {
        GameGlobal.Instance.ShowRewardedAd(GameGlobal.REWARD_PLACEMENT_100C_BONUS_SHOP, HandleFreeCoinsRewarded);
        // The button is disabled while the ad is requested. Update sets its state again on every
        // later frame.
        UIHelper.Instance.SetButtonInteraction(AddCoinsButton, false);
    }

    private void HandleFreeCoinsRewarded(bool finished)
    {
        if (!finished)
        {
            UIHelper.Instance.SetButtonInteraction(AddCoinsButton, true);
            return;
        }

        // The coin display is prepared before AddCoins, so its count-up starts from the balance
        // before the reward.
        FlyFreeCoins.Prepare(10);
        AnimatedCoins.Prepare(AddCoinsValue, FlyFreeCoins);
        GameManager.Instance.Coins.AddCoins(AddCoinsValue);
        FlyFreeCoins.Animate(null);

        UpdateBuyButton();
    }

    private void BuyRandom()
    {
        ShopPage page = pages[Scroll.CurrentPage];
        if(!page.AvailableForBuy())
        {
            return;
        }

        // Coins are taken and the displays refreshed before the unlock starts. The buy button
        // stays disabled until OnItemUnlocked runs.
        GameManager.Instance.Coins.SpendCoins(page.Price);
        CoinsComponent.UpdateAll();

        isBuyingInProgress = true;
        UIHelper.Instance.SetButtonInteraction(BuyButton, false);
        page.UnlockRandom(OnItemUnlocked);
    }

    private void OnItemUnlocked()
    {
        isBuyingInProgress = false;
        UpdateBuyButton();
    }

    private void HandlePageChange(int pageIndex)
    {
        UpdateBuyButton();
    }

    private void UpdateBuyButton()
    {
        // This needs at least one page. It reads the page shown by Scroll, not the selection the
        // last event reported.
        ShopPage page = pages[Scroll.CurrentPage];
        UIHelper.Instance.SetButtonInteraction(BuyButton, page.AvailableForBuy());
        PriceText.text = page.Price.ToString();
    }

    private void Update()
    {
        // The button's state from the previous frame is used to spot the change from off to on.
        // TrackedButton.Show fires once each time the button becomes available again.
        bool wasActiveLastFrame = AddCoinsButton.interactable;
        bool active = !isBuyingInProgress && GameGlobal.Instance.IsRewardAvailable(GameGlobal.REWARD_PLACEMENT_100C_BONUS_SHOP);
        UIHelper.Instance.SetButtonInteraction(AddCoinsButton, active);

        if (!wasActiveLastFrame && active)
        {
            AddCoinsButton.GetComponent<TrackedButton>().Show();
        }
    }

    public void Show()
    {
        OpenCategory(ShopCategory.Characters);
    }

    private void ReturnToTitle()
    {
        if(isBuyingInProgress)
        {
            return;
        }
        GameManager.Instance.SetState(GameManager.GameState.Title);
    }

    private void OpenCharacters()
    {
        OpenCategory(ShopCategory.Characters);
    }

    private void OpenClubs()
    {
        OpenCategory(ShopCategory.Clubs);
    }

    private void OpenCategory(ShopCategory category)
    {
        if(isBuyingInProgress)
        {
            return;
        }

        StartCoroutine(RecreateScroll(category));        
    }

    /// <summary>
    /// Rebuilds the scroll for a category over several frames. The active category's button is
    /// disabled and old pages and paginator dots are destroyed. The page step is then worked out,
    /// pages are built, and the scroll opens on the page holding the equipped item.
    /// </summary>
    private IEnumerator RecreateScroll(ShopCategory category)
    {
        CharactersButton.interactable = category != ShopCategory.Characters;
        ClubsButton.interactable = category != ShopCategory.Clubs;

        PaginatorParent.gameObject.SetActive(false);

        Scroll.RemoveAllChildren(out GameObject[] content);

        foreach (var item in content)
        {
            Destroy(item.gameObject);
        }

        foreach (Transform child in PaginatorParent.transform)
        {
            Destroy(child.gameObject);
        }

        pages.Clear();

        Scroll.gameObject.SetActive(false);

        // Destroy only takes effect at the end of the frame, so waiting one frame lets the old
        // pages disappear before the widths are measured.
        yield return null;

        float scrollWidth = GetComponent<RectTransform>().rect.width;
        float pageWidth = PagePrefab.GetComponent<RectTransform>().rect.width;
        // For example, a scroll width of 1080, a page width of 800 and OverlapWidth 40 give a
        // margin of 100 and a step of 900 / 1080, about 0.833 of the scroll width.
        var widthMargin = (scrollWidth - pageWidth) / 2 - OverlapWidth;
        var stepSize = (pageWidth + widthMargin) / scrollWidth;
        Scroll.PageStep = stepSize;

        ShopManager shop = GameManager.Instance.Shop;

        int startPage = 0;

        if (category == ShopCategory.Characters)
        {
            List<ShopItem> collectedItems = null;
            var itemPrice = GameManager.Instance.Shop.CharacterSkinPrice;
            foreach (var item in shop.CharacterSkins)
            {
                if (collectedItems == null)
                {
                    collectedItems = new List<ShopItem>();
                }
                collectedItems.Add(item);

                if (GameManager.Instance.SaveManager.GetEquippedCharacter() == item.ID)
                {
                    // pages.Count is the index of the page this item will land on, because the
                    // page is added after its chunk fills.
                    startPage = pages.Count;
                }

                // A page is created only when a chunk reaches PagePrefab.Items.Length items, so a
                // last chunk smaller than that gets no page.
                if (collectedItems.Count == PagePrefab.Items.Length)
                {
                    CreateScrollPage(collectedItems.ToArray(), itemPrice);
                    collectedItems = null;
                }
            }
        }

        if (category == ShopCategory.Clubs)
        {
            foreach (var collection in shop.ClubSkinsCollections)
            {
                foreach (var item in collection.ClubSkins)
                {
                    if (GameManager.Instance.SaveManager.GetEquippedClub() == item.ID)
                    {
                        // Each club collection becomes exactly one page, so startPage is the index
                        // of the collection that holds the equipped club.
                        startPage = pages.Count;
                    }
                }
                CreateScrollPage(collection.ClubSkins, collection.ItemPrice, collection.Title);
            }
        }

        

        yield return null;

        Debug.Log("startPage " + startPage);

        yield return null;

        PaginatorParent.gameObject.SetActive(true);
        Scroll.gameObject.SetActive(true);
        Scroll.GoToScreen(startPage);

        yield return null;

        UpdateBuyButton();
    }

    /// <summary>
    /// The page is added to Scroll before PrepareForScroll, and each page gets one paginator dot.
    /// </summary>
    private void CreateScrollPage(ShopItem[] items, int price, string title = "")
    {
        var page = Instantiate(PagePrefab);
        page.SetItems(items);
        page.Price = price;
        page.SetHeaderText(title);

        Scroll.AddChild(page.gameObject);

        page.PrepareForScroll();

        Instantiate(PaginationPrefab, PaginatorParent.transform);
        

        pages.Add(page);
    }

    public void UpdatePages()
    {
        foreach (var page in pages)
        {
            page.UpdateButtons();
        }
        UpdateBuyButton();
    }

    /// <summary>
    /// Items cannot be equipped during a purchase. After equipping, all pages refresh their buttons
    /// and the buy button.
    /// </summary>
    public void SelectItem(ShopItem item)
    {
        if(isBuyingInProgress)
        {
            return;
        }

        if(item.itemType == ShopItem.ItemType.CharacterSkin)
        {
            GameManager.Instance.EquippedCharacterSkin(item.ID);
        }

        if (item.itemType == ShopItem.ItemType.ClubSkin)
        {
            GameManager.Instance.EquippedClubSkin(item.ID);
        }

        UpdatePages();
    }
}
