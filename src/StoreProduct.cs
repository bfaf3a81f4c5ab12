/*
 * Opens this app's store page: the in-app store sheet on iPhone, a market URL on other platforms.
 */
using UnityEngine;

public class StoreProduct : MonoBehaviour {

	public void ShowBangIO()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			storeManager.showStoreWithProduct("YOUR_APP_STORE_ID");
		} else
		{
			Application.OpenURL("market://details?id=YOUR_ANDROID_PACKAGE_ID");
		}
	}

}
