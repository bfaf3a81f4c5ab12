/*
 * Cross-promotion button that stays hidden until its GIF starts playing. It then becomes
 * clickable, shows an Android marker on Android, and reports a show to TrackedButton. It reports
 * again each time it is re-enabled after loading. A click opens the store page for the configured
 * app id on the current platform.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrossPromoComponent : MonoBehaviour
{
    public GifTexture gif;
    public Button button;
    public GameObject AndroidMark;

    [Tooltip("Example: 1234567890")]
    public string targetAppleId;
    [Tooltip("Example: com.examplestudio.examplegame")]
    public string targetGoogleId;

    private bool isGifLoaded;

    private void Awake()
    {
        button.gameObject.SetActive(false);
        AndroidMark.SetActive(false);

        // The button is only shown once the GIF signals that playback has started.
        gif.OnStartPlaying.AddListener(ShowCrossPromo);
    }

    private void ShowCrossPromo()
    {
        isGifLoaded = true;

        gif.GetComponent<Image>().enabled = true;
        button.gameObject.SetActive(true);
        // A listener is added each time OnStartPlaying fires.
        button.onClick.AddListener(GotoPromo);
        AndroidMark.SetActive(Application.platform == RuntimePlatform.Android);

        TrackButtonShow();
    }

    private void OnEnable()
    {
        if(isGifLoaded)
        {
            // Shows are counted only after the GIF has loaded, so enabling the component before
            // that reports nothing.
            TrackButtonShow();
        }
    }

    private void TrackButtonShow()
    {
        button.GetComponent<TrackedButton>().Show();
    }

    private void GotoPromo()
    {
        // An empty id for a platform means clicking on that platform does nothing.
        if(Application.platform == RuntimePlatform.IPhonePlayer && !string.IsNullOrEmpty(targetAppleId))
        {
            storeManager.showStoreWithProduct(targetAppleId);
        }

        if(Application.platform == RuntimePlatform.Android && !string.IsNullOrEmpty(targetGoogleId))
        {
            // This opens the Android store details page for the package id through the market
            // scheme.
            Application.OpenURL("market://details?id=" + targetGoogleId);
        }
    }
}
