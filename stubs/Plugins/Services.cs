// Stand-ins for the small device and service plugins, none of which needs a scene object: AdjustLinkSender
// (tracking links), iOSHapticFeedback, NativeShare and RabaGames.RateInsideAppiOS. Each logs what the
// device or service would have done through UnityEngine.Debug.Log.
using UnityEngine;

/// <summary>Adjust tracking-link sender: logs each link it sends.</summary>
public class AdjustLinkSender
{
    static AdjustLinkSender _instance;

    public static AdjustLinkSender instance
    {
        get { return _instance ?? (_instance = new AdjustLinkSender()); }
    }

    public void SendLink(string url)
    {
        Debug.Log("AdjustLinkSender: " + url);
    }
}

/// <summary>iOS haptics: supported only on IPhonePlayer, where Trigger logs the feedback type; elsewhere it does nothing.</summary>
public class iOSHapticFeedback
{
    public enum iOSFeedbackType { SelectionChange, ImpactLight, ImpactMedium, ImpactHeavy, Success, Warning, Failure, None }

    static iOSHapticFeedback _instance;

    public static iOSHapticFeedback Instance
    {
        get { return _instance ?? (_instance = new iOSHapticFeedback()); }
    }

    public bool IsSupported()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public void Trigger(iOSFeedbackType feedbackType)
    {
        if (!IsSupported()) return;
        Debug.Log("Haptic: " + feedbackType);
    }
}

/// <summary>Native share sheet, fluent as the plugin: new NativeShare().SetText(s).Share() logs the text.</summary>
public class NativeShare
{
    string subject = "", text = "", title = "";

    public NativeShare SetSubject(string subject) { this.subject = subject ?? ""; return this; }
    public NativeShare SetText(string text) { this.text = text ?? ""; return this; }
    public NativeShare SetTitle(string title) { this.title = title ?? ""; return this; }

    public void Share()
    {
        Debug.Log("Share: " + text);
    }
}

namespace RabaGames
{
    /// <summary>The iOS in-app review request.</summary>
    public static class RateInsideAppiOS
    {
        public static void DisplayReviewDialog()
        {
            Debug.Log("RateInsideAppiOS: review dialog shown");
        }
    }
}
