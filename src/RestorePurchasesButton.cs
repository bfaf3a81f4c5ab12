/*
 * Hides the restore-purchases button object on every platform except iPhone.
 */
using UnityEngine;
using UnityEngine.Purchasing;

[RequireComponent(typeof(IAPButton))]
public class RestorePurchasesButton : MonoBehaviour {

	void Awake () {
        if(Application.platform != RuntimePlatform.IPhonePlayer) {
            gameObject.SetActive(false);
        }
	}
}
