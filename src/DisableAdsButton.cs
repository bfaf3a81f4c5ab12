/*
 * Purchase button for turning off ads. It hides itself when ads are already disabled. After a
 * completed purchase it saves the flag, tells GameGlobal, and hides.
 */
using UnityEngine;
using UnityEngine.Purchasing;

[RequireComponent(typeof(IAPButton))]
public class DisableAdsButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        var buyButton = GetComponent<IAPButton>();
        buyButton.onPurchaseComplete.AddListener(HandleDisableAds);

        // The purchase listener is added before this check, so it is in place even when the button
        // is hidden right away.
        if(GameManager.Instance.SaveManager.GetDisabledAds())
        {
            gameObject.SetActive(false);
        }
    }

    private void HandleDisableAds(Product arg0)
    {
        GameManager.Instance.SaveManager.SetDisabledAds();
        GameGlobal.Instance.SetAdsDisabled();
        gameObject.SetActive(false);
    }
}
