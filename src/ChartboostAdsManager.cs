using UnityEngine;
using ChartboostSDK;

/// <summary>
/// Asks Chartboost for the interstitial and the rewarded video at the default location. Nothing is
/// asked for or shown once ads are off.
/// </summary>
public class ChartboostAdsManager : MonoBehaviour
{
	private static ChartboostAdsManager chartboostAdsManagerInstance;

	#region Monobehaviour Methods

	void Awake () {
		chartboostAdsManagerInstance = this;
	}

	// Use this for initialization
	void Start () {
		// Spawned once by ObjectSpawnManager and kept across scene loads, like the store manager.
		DontDestroyOnLoad (gameObject);
		CachInterstitial ();
		if (GoogleAdsManager.Instance.IsEnableAdvertisement) {
			Chartboost.cacheRewardedVideo (CBLocation.Default);
		}
	}

	#endregion

	#region Public Methods

	public void ShowInterstitial () {
		if (GoogleAdsManager.Instance.IsEnableAdvertisement) {
			Chartboost.showInterstitial (CBLocation.Default);
		}
	}

	public void CachInterstitial () {
		if (GoogleAdsManager.Instance.IsEnableAdvertisement) {
			Chartboost.cacheInterstitial (CBLocation.Default);
		}
	}

	public void ShowRewardedVideo () {
		if (GoogleAdsManager.Instance.IsEnableAdvertisement) {
			Chartboost.showRewardedVideo (CBLocation.Default);
		}
	}

	#endregion

	#region Public Properties

	public static ChartboostAdsManager Instance {
		get {
			return chartboostAdsManagerInstance;
		}
	}

	#endregion
}
