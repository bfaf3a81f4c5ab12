/*
 * Sends a platform-specific link through AdjustLinkSender when the button is shown and when it is
 * clicked. Showing happens on each enable unless ManualShow is set, in which case a caller must
 * invoke Show.
 */
using UnityEngine;
using UnityEngine.Networking; 
using UnityEngine.UI;
 
[RequireComponent(typeof(Button))]
public class TrackedButton : MonoBehaviour
{
	public bool ManualShow;
	
	[Header("iOS")]
	public string OnShowUrlIos;
	public string OnClickUrlIos;

	[Header("Android")]
	public string OnShowUrlAndroid;
	public string OnClickUrlAndroid;

	private bool wasShown;

	// Start is called before the first frame update
	void Start()
	{
		GetComponent<Button>().onClick.AddListener(HandleClick);
	}

	private void OnEnable()
	{
		if (!ManualShow)
			Show();
	}

	public void Show()
	{
		Debug.Log("Tracked show! " + gameObject.name);
		
		PerformRequest(OnShowUrlIos, OnShowUrlAndroid);

		wasShown = true;
	}

	void HandleClick()
	{
		// A missing show only logs a warning; the click link is still sent.
		if (!wasShown)
			Debug.LogWarning("Button was not shown by some reason");
		
		Debug.Log("Tracked click! " + gameObject.name);
		
		PerformRequest(OnClickUrlIos, OnClickUrlAndroid);
	}

	private void PerformRequest(string ios, string android)
	{
		// Platforms other than iPhone and Android, or an empty URL field, send nothing.
		string url = "";
		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			url = ios;
		
		if (Application.platform == RuntimePlatform.Android)
			url = android;

		if (string.IsNullOrEmpty(url))
		{
			return;
		}

		AdjustLinkSender.instance.SendLink(url);
	}
}
