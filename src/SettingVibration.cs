/*
 * Binds a UI toggle to the vibration setting, inverted so that a checked toggle means vibration is
 * off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingVibration : MonoBehaviour
{
    Toggle toggle;

    // Use this for initialization
    void Start()
    {
        // Hidden on devices without haptic support, but left visible in the editor.
        if (!iOSHapticFeedback.Instance.IsSupported() && !Application.isEditor)
        {
            gameObject.SetActive(false);
            return;
        }

        toggle = GetComponent<Toggle>();
        toggle.isOn = !GameManager.Instance.SaveManager.GetSettingVibration();
        toggle.onValueChanged.AddListener(ToggleVibration);
    }

    void ToggleVibration(bool isOn)
    {
        var saveManager = GameManager.Instance.SaveManager;
        // Inverted back: an unchecked toggle means vibration is enabled.
        var enabled = !isOn;
        saveManager.SetSettingVibration(enabled);
        GameManager.Instance.Vibration.UpdateSetting(enabled);
    }
}
