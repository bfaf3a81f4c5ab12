/*
 * Shows one page of shop buttons under a header that fades as the page scrolls away from the
 * canvas center, and runs an animation that unlocks a random unowned item. PrepareForScroll must
 * run before Update can compute the fade, since it sets the RectTransform and reference positions.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using System;
using System.Collections.Generic;

public class ShopPage : MonoBehaviour {
    public ShopItemButton[] Items;
    public Text Header;
    public int Price;

    ShopItem[] shopItems;
    RectTransform rectTransform;

    Camera canvasCamera;
    float transparentDiff;
    float centerX;

    public void PrepareForScroll()
    {
        rectTransform = GetComponent<RectTransform>();
        RectTransform canvasRt = rectTransform.GetParentCanvas().rootCanvas.GetComponent<RectTransform>();
        centerX = GetCenterX(canvasRt);

        Vector3[] worldCorners = new Vector3[4];
        canvasRt.GetWorldCorners(worldCorners);
        // The distance from the canvas center to its left edge, half its width, is where the
        // header becomes fully transparent.
        transparentDiff = Mathf.Abs(centerX - worldCorners[0].x);
    }

    void Update()
    {
        float actualX = GetCenterX(rectTransform);
        float diff = Mathf.Abs(actualX - centerX);
        // Example: with that distance 540 and the page centered 270 away, alpha is 1 - 0.5 = 0.5;
        // at 540 or more it is 0.
        float alpha = diff/transparentDiff;
        alpha = 1 - Mathf.Clamp01(alpha);
        var color = Header.color;
        color.a = Mathf.Clamp01(alpha);
        Header.color = color;
    }

    float GetCenterX(RectTransform rt)
    {
        // Corners come back bottom-left, top-left, top-right, bottom-right, so 0 and 2 span the
        // rectangle and their midpoint is its center.
        Vector3[] gridCorners = new Vector3[4];
        rt.GetWorldCorners(gridCorners);
        Vector3 bl = gridCorners[0];
        Vector3 tr = gridCorners[2];
        Vector3 value = Vector3.Lerp(bl, tr, 0.5f);
        return value.x;
    }
    
    public void SetItems(ShopItem[] items)
    {
        shopItems = items;
        UpdateButtons();
    }

    public void UpdateButtons()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            var btn = Items[i];
            // Buttons beyond the number of items are hidden.
            if (i >= shopItems.Length)
            {
                btn.Hide();
            } else
            {
                btn.Show(shopItems[i]);
            }
        }
    }

    public bool AvailableForBuy()
    {
        if (GameManager.Instance.Coins.GetCurrentValue() < Price)
        {
            return false;
        }
        
        foreach (var item in Items)
        {
            if (!item.IsItemBought())
            {
                return true;
            }
        }
        return false;
    }

    public void UnlockRandom(Action callback)
    {
        List<ShopItemButton> notBought = new List<ShopItemButton>();
        foreach (var item in Items)
        {
            if (!item.IsItemBought())
            {
                notBought.Add(item);
            }
        }
        StartCoroutine(AnimateBuying(notBought, callback));
    }

    IEnumerator AnimateBuying(List<ShopItemButton> notBought, Action callback)
    {
        // A single candidate is unlocked at once, since the shuffle below needs two because it
        // never lands on the same button twice in a row. At least one unowned item is expected, as
        // AvailableForBuy checks.
        if (notBought.Count < 2)
        {
            GameManager.Instance.Vibration.AnimationFinished();
            notBought[0].UnlockItem();
            callback();
            yield break;
        }

        // Each tick waits 0.035 s longer than the last. Example: 3 candidates give 6 ticks lasting
        // 0.125 to 0.3 s, about 1.3 s in total, and the button lit at the end is unlocked.
        int iterations = notBought.Count * 2;
        int lastShownIdx = -1;
        ShopItemButton showBtn = null;
        for (int i = 0; i < iterations; i++)
        {
            int rnd = lastShownIdx;
            while (rnd == lastShownIdx)
            {
                rnd = UnityEngine.Random.Range(0, notBought.Count);
            }
            lastShownIdx = rnd;
            if (showBtn != null)
            {
                showBtn.HidePossibleRandom();
            }
            showBtn = notBought[rnd];
            showBtn.ShowPossibleRandom();
            GameManager.Instance.Vibration.AnimationTick();
            yield return new WaitForSeconds(0.125f + i*0.035f);
        }
        GameManager.Instance.Vibration.AnimationFinished();
        showBtn.UnlockItem();
        callback();
    }

    public void SetHeaderText(string title)
    {
        Header.text = title;
    }
}
