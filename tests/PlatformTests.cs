using System;
using System.Linq;
using LordaDex.Screenshot;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class PlatformTests : GameTest
{
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AdsRewardOnDeviceAndInterstitialUnlessDisabled(bool disabled)
    {
        // The callback runs before the game starts, so the saved ad-removal flag is already set at
        // startup.
        Start("Android", () => { if (disabled) PlayerPrefs.SetInt("disabled_ads", 1); });
        Assert.True(Logged("IronSource: init YOUR_ANDROID_APP_KEY"));
        int coins = Game.Coins.GetCurrentValue();
        Run("tap CustomizationButton", "tap AddCoinsButton");
        Assert.True(Logged("IronSource: rewarded video " + GameGlobal.REWARD_PLACEMENT_100C_BONUS_SHOP));
        // Tapping for free coins shows a rewarded video and then adds the screen's AddCoinsValue.
        Assert.Equal(coins + Game.UI.CustomizationScreen.AddCoinsValue, Game.Coins.GetCurrentValue());

        Run("tap BackButton");
        StartMatch();
        // The match is jumped straight to MatchEnd instead of being played out.
        Game.SetState(GameManager.GameState.MatchEnd);
        Run("wait 1", "tap WinScreen/ContinueButton");
        // The post-match interstitial is logged only when ads are not disabled; in both cases the
        // game goes back to Title afterwards.
        Assert.Equal(!disabled, Logged("IronSource: interstitial After_Match"));
        Run("wait 0.1");
        Assert.Equal(GameManager.GameState.Title, Game.State);
    }

    [Fact]
    public void AdsInEditorRewardAtOnceWithoutSdk()
    {
        Start();
        bool? rewarded = null;
        // In the editor the callback runs during the call with true, while IsRewardAvailable still
        // reports false and nothing reaches the ad SDK.
        GameGlobal.Instance.ShowRewardedAd(GameGlobal.REWARD_PLACEMENT_REVIVE, r => rewarded = r);
        Assert.True(rewarded);
        Assert.False(GameGlobal.Instance.IsRewardAvailable(GameGlobal.REWARD_PLACEMENT_REVIVE));
        Assert.False(Logged("IronSource"));
    }

    [Theory]
    [InlineData("IPhonePlayer")]
    [InlineData("Android")]
    public void AdRemovalFailsUnpaidAndCompletedPurchaseDisablesAds(string platform)
    {
        Start(platform);
        Run("tap RemoveAdsButton");
        // An unpaid tap fails with a log line and leaves ads on and the button in place.
        Assert.True(Logged("Purchase failed: remove_ads"));
        Assert.False(Game.SaveManager.GetDisabledAds());
        Assert.NotNull(Find("RemoveAdsButton"));

        // Fires the button's completion event directly with a remove_ads product, as a finished
        // purchase would.
        Find<IAPButton>("RemoveAdsButton").onPurchaseComplete.Invoke(new Product("remove_ads"));
        Assert.True(Game.SaveManager.GetDisabledAds());
        Assert.Null(Find("RemoveAdsButton"));
        bool back = false;
        // With ads disabled, the post-match ad call runs its callback at once and shows no
        // interstitial.
        GameGlobal.Instance.ShowFullscreenAdAfterMatch(() => back = true);
        Assert.True(back);
        Assert.False(Logged("IronSource: interstitial"));
        Run("tap SettingsButton");
        // The restore button appears in settings only on iPhone.
        Assert.Equal(platform == "IPhonePlayer", Find("RestoreButton") != null);
    }

    [Theory]
    [InlineData("Android", "android")]
    [InlineData("IPhonePlayer", "ios")]
    [InlineData("LinuxEditor", null)]
    public void TrackedLinksSentForPlatformOnShowAndClick(string platform, string p)
    {
        Start(platform);
        Run("tap PromoLinkButton", "tap PromoButton");
        // Removes the 18-character "AdjustLinkSender: " prefix, leaving only the sent address.
        var sent = Log.Where(l => l.StartsWith("AdjustLinkSender: ")).Select(l => l.Substring(18));
        // Each platform sends four links in order: show, the button's show, click, and the
        // button's click. The editor sends none but still logs the tracked click.
        var expected = p == null ? new string[0] : new[] { p + "_show", "show_" + p + "_PromoButton", p + "_click", "click_" + p + "_PromoButton" };
        Assert.Equal(expected.Select(u => "https://app.adjust.com/" + u), sent);
        Assert.True(Logged("Tracked click! PromoButton"));
    }

    [Theory]
    [InlineData("Android")]
    [InlineData("LinuxEditor")]
    public void ShareSendsPlatformLink(string platform)
    {
        Start(platform);
        var share = Find<ShareButton>("ShareButton");
        Run("tap ShareButton");
        // Only Android gets the Android link; the editor shares the iOS link.
        Assert.Contains("Share: " + (platform == "Android" ? share.AndroidLink : share.IosLink), Log);
    }

    [Theory]
    [InlineData("Android")]
    [InlineData("IPhonePlayer")]
    [InlineData("LinuxEditor")]
    public void CrossPromoShowsAfterGifAndOpensPlatformStore(string platform)
    {
        Start(platform);
        Assert.True(Find<Image>("PromoGif").enabled);
        Assert.Equal(platform == "Android", Find("AndroidMark") != null);
        var id = Find<CrossPromoComponent>("CrossPromo").targetGoogleId;
        Run("tap PromoButton");
        // Tapping the promo button opens the Play market page for the promo's Google id on Android
        // only.
        var opened = platform == "Android" ? new[] { "OpenURL: market://details?id=" + id } : new string[0];
        Assert.Equal(opened, Log.Where(l => l.StartsWith("OpenURL")));
    }

    [Theory]
    [InlineData("Android")]
    [InlineData("IPhonePlayer")]
    public void StoreButtonOpensMarketOrNativeSheet(string platform)
    {
        Start(platform);
        Run("tap StoreButton");
        // The market link is opened on Android only.
        Assert.Equal(platform == "Android", Logged("OpenURL: market://details?id=YOUR_ANDROID_PACKAGE_ID"));
    }

    [Theory]
    [InlineData("IPhonePlayer")]
    [InlineData("Android")]
    public void RateShowsReviewDialogOnIPhoneOnly(string platform)
    {
        Start(platform);
        Run("tap RateButton");
        Assert.True(Logged("Rate App triggered"));
        // "Rate App triggered" is logged on both platforms, but the review dialog is shown only on
        // iPhone.
        Assert.Equal(platform == "IPhonePlayer", Logged("RateInsideAppiOS: review dialog shown"));
    }

    [Fact]
    public void ScreenshotTurnsQuarterCounterClockwise()
    {
        Start();
        // The command reports width and height swapped, so the captured image is turned by a
        // quarter.
        Assert.Equal("1920x1080", Run("screenshot 1080 1920"));
        int w = 3, h = 2;
        var src = new Texture2D(w, h);
        // Each pixel's red and green channels hold its own x and y, so the output can be traced
        // back to its source.
        for (int x = 0; x < w; x++) for (int y = 0; y < h; y++) src.SetPixel(x, y, new Color(x, y, 0));
        var d = ScreenshotTaker.Capture(new ScreenshotResolution(w, h) { m_Texture = src }).m_Texture;
        Assert.Equal(h, d.width);
        Assert.Equal(w, d.height);
        // Output pixel (j, i) comes from source pixel (w-1-i, j); with w = 3, output (0, 0) holds
        // source (2, 0).
        for (int i = 0; i < w; i++) for (int j = 0; j < h; j++) Assert.Equal(new Color(w - 1 - i, j, 0), d.GetPixel(j, i));
    }

    [Fact]
    public void JoystickDemoMovesAndTurnsPlayersUntilReleased()
    {
        Start(scene: "JoystickDemo");
        var p3 = Find("Player3D").transform;
        var p2 = Find("Player2D").transform;
        var start2 = p2.position;
        Run("stick FixedJoystick 1 0", "stick FloatingJoystick 0 1", "wait 0.5");
        // The fixed joystick pushed right moves the 3D player along +x and turns it to face +x.
        Assert.True(p3.position.x > 1 && Mathf.Abs(p3.position.z) < 0.01f);
        Assert.True(Vector3.Dot(p3.forward, Vector3.right) > 0.999f);
        // The floating joystick pushed up moves the 2D player up along y without sideways drift.
        Assert.True(p2.position.y > start2.y + 1 && Mathf.Abs(p2.position.x - start2.x) < 0.01f);

        Run("release FixedJoystick", "release FloatingJoystick");
        var at3 = p3.position;
        var at2 = p2.position;
        Run("wait 0.5");
        // Once both sticks are released, neither player moves any further.
        Assert.Equal(at3, p3.position);
        Assert.Equal(at2, p2.position);
    }

    [Fact]
    public void PreviewRotatorTurnsModelAgainstDrag()
    {
        Start();
        var model = Me.RotationParent;
        float heading = model.eulerAngles.y;
        Run("tap CustomizationButton", "drag PreviewRotator 30");
        // The model turns opposite to the drag: a 30-unit drag takes 30 degrees off the heading,
        // so 180 becomes 150.
        float turned = (heading + 330) % 360;
        Assert.Equal(turned, model.eulerAngles.y, 2);
        Assert.Contains("PreviewRotator heading " + Math.Round(turned), Run("show"));
    }

    [Fact]
    public void SafeAreaPinFollowAndFaceCamera()
    {
        Start("IPhonePlayer");
        var safe = Screen.safeArea;
        // The IPhonePlayer start has a notch, so the safe area is inset at the top and bottom.
        Assert.True(safe.yMin > 0 && safe.yMax < Screen.height); // a notched phone's
        var pin = Find<RectTransform>("SafeArea");
        // The SafeArea rect's anchors are the safe area divided by the screen size.
        Assert.Equal(new Vector2(safe.xMin / Screen.width, safe.yMin / Screen.height), pin.anchorMin);
        Assert.Equal(new Vector2(safe.xMax / Screen.width, safe.yMax / Screen.height), pin.anchorMax);
        Assert.Contains("SafeArea anchors (0, 0.04)-(1, 0.95)", Run("show"));

        var button = Find("CustomizationButton").transform;
        button.position += new Vector3(50, 20, 0);
        // After one short wait the mark must catch up with the button it follows.
        Run("wait 0.05");

        Assert.True(Vector3.Distance(button.position, Find("NewCustomsMark").transform.position) < 0.01f);

        var tag = Find("Player/NameTag").transform;
        var cam = Game.GameCamera.transform;
        Assert.Same(cam, tag.GetComponent<FacedTo>().Target);
        // The name tag's FacedTo target is the game camera, and the tag points at it.
        Assert.True(Vector3.Dot(tag.forward, (cam.position - tag.position).normalized) > 0.99f);
    }
}
