/*
 * A button shows or hides a settings panel; the panel starts closed each time this object is
 * enabled, and on Android the whole component is turned off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsComponent : MonoBehaviour
{
    public Button SettingsButton;
    public GameObject Settings;

    void Start()
    {
        SettingsButton.onClick.AddListener(SwapSettings);

        if (Application.platform == RuntimePlatform.Android)
            gameObject.SetActive(false);
    }

    void OnEnable()
    {
        Settings.SetActive(false);
    }

    void SwapSettings()
    {
        Settings.SetActive(!Settings.activeSelf);
    }
}
