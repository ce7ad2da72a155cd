// Stand-in for the ads and notifications service (interstitials, rewarded video, push notifications,
// analytics events): a singleton kept across scenes that writes each call to the log and has no ads to show.
using UnityEngine;

public class BannerAndInterstital : MonoBehaviour
{
	static BannerAndInterstital instance;

	public static BannerAndInterstital Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("BannerAndInterstital").AddComponent<BannerAndInterstital>();
			}
			return instance;
		}
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void LoadAds() { Debug.Log("Ads: LoadAds"); }

	public void ShowInterstitial() { ShowAd("ShowInterstitial"); }

	public void ShowAdMobStartInterstitial() { ShowAd("ShowAdMobStartInterstitial"); }

	void ShowAd(string call)
	{
		Debug.Log("Ads: " + call + (GeneralSettings.isAdsRemoved ? ": ads removed, none shown" : ""));
	}

	/// <summary>The rewarded video has no ad to show, so no reward follows.</summary>
	public void ShowVideo() { Debug.Log("Ads: ShowVideo: no video to show"); }

	public void SendFirebaseNotifications(bool enable) { Debug.Log("Notifications: SendFirebaseNotifications(" + enable + ")"); }

	public void SendFirebaseEvent(string eventName) { Debug.Log("Analytics: SendFirebaseEvent(" + eventName + ")"); }

	public void SendNotificationToUser() { Debug.Log("Notifications: SendNotificationToUser"); }
}
