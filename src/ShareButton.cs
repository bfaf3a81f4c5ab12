/*
 * Shares the platform's store link through the native share sheet when the button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ShareButton : MonoBehaviour
{
    public string Prefix;
    public string IosLink;
    public string AndroidLink;

    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Share);
    }

    void Share()
    {
        // Any platform other than Android, the editor included, shares the iOS link.
        string platformLink = IosLink;
        if(Application.platform == RuntimePlatform.Android)
        {
            platformLink = AndroidLink;
        }
        new NativeShare()
            .SetText(platformLink)
            .Share();
    }

    void HandleShare()
    {
    }
}
