/*
 * Sends a tracking link through the link sender each time this object is shown or its button is
 * clicked, using a separate field for iOS and Android. On other platforms nothing is sent unless
 * _testInEditor is set, which sends the iOS fields on any platform. With ManualShow set, the show
 * link is sent only when OnShow is called from elsewhere, not on enable. The component expects a
 * Button on the same GameObject for the click listener.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class OnShowAndClick : MonoBehaviour
{
    [Header("iOS")]
    [FormerlySerializedAs("OnEnableURL")]
    public string OnShowURL;
    public string OnClickURL;
    [Header("Android")]
    public string ANDROIDOnClickURL;
    [FormerlySerializedAs("ANDROIDOnEnableURL")]
    public string ANDROIDOnShowURL;
    [Header("Other")]
    public bool _Debug;
    public bool _testInEditor;
    public bool ManualShow;

    void Start()
    {
        this.GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnEnable()
    {
        // OnEnable fires every time the object becomes active, so the show link can be sent many
        // times in one session.
        if (ManualShow == false)
        {
            OnShow();
        }
    }

    public void OnShow()
    {
        if (_Debug)
            Debug.Log("OnEnable: " + this.name);
        if (_testInEditor == false)
        {
            // Only the iOS and Android platforms have a matching case. Any other platform falls
            // through and sends nothing.
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    AdjustLinkSender.instance.SendLink(OnShowURL);
                    break;
                case RuntimePlatform.Android:
                    AdjustLinkSender.instance.SendLink(ANDROIDOnShowURL);
                    break;
            }
        }
        else
        {
            // In test mode the iOS link is sent whatever the platform.
            AdjustLinkSender.instance.SendLink(OnShowURL);
        }
    }

    public void OnClick()
    {
        if (_Debug)
            Debug.Log("OnClick: " + this.name);
        if (_testInEditor == false)
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    AdjustLinkSender.instance.SendLink(OnClickURL);
                    break;
                case RuntimePlatform.Android:
                    AdjustLinkSender.instance.SendLink(ANDROIDOnClickURL);
                    break;
            }
        }
        else
        {
            AdjustLinkSender.instance.SendLink(OnClickURL);
        }
    }
}
