/*
 * Wraps the Google Mobile Ads banner and interstitial behind a static Instance set in Awake. Start
 * requests a bottom-left banner and an interstitial. Every request and show is gated by
 * IsEnableAdvertisement, a PlayerPrefs flag that defaults to on. Each closed interstitial is
 * replaced by a fresh load, and AdCounter and AdDisplayRatio are plain values for callers.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleAdsManager : MonoBehaviour
{
	private static GoogleAdsManager googleAdsMangerInstance;

	private BannerView bannerView;
	private InterstitialAd interstitial;
	private int adCounter = 0;
	private int adDisplayRatio = 5;

	void Awake () {

		// Each Awake overwrites the static reference, so Instance returns the last instance to
		// wake.
		googleAdsMangerInstance = this;
	}

	// Use this for initialization
	void Start ()
	{
		RequestBanner (AdSize.Banner, AdPosition.BottomLeft);
		RequestInterstitial ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowBannerView () {
		// Needs both the ads flag on and a banner made by RequestBanner.
		if (IsEnableAdvertisement && bannerView != null) {
			bannerView.Show ();
		}
	}

	public void HideBannerView () {
		// Hiding ignores the ads flag, so a banner can be taken down after ads are turned off.
		if (bannerView != null) {
			bannerView.Hide ();
		}
	}

	public void DestroyBanner () {
		bannerView.Destroy ();
	}

	public void RequestBanner (AdSize adSize, AdPosition adPos)
	{
		if (IsEnableAdvertisement) {
			string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

			// A new banner replaces the one held in the field, and its handlers are attached
			// before LoadAd so the load events are caught.
			bannerView = new BannerView(adUnitId, adSize, adPos);
			// Register for ad events.
			bannerView.AdLoaded += HandleAdLoaded;
			bannerView.AdFailedToLoad += HandleAdFailedToLoad;
			bannerView.AdOpened += HandleAdOpened;
			bannerView.AdClosing += HandleAdClosing;
			bannerView.AdClosed += HandleAdClosed;
			bannerView.AdLeftApplication += HandleAdLeftApplication;
			// Load a banner ad.
			bannerView.LoadAd(createAdRequest());
			// Show is called right after the load starts rather than from HandleAdLoaded.
			bannerView.Show ();
		}
	}
	
	public void RequestInterstitial()
	{
		if (IsEnableAdvertisement) {

			string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

			// Handlers are attached before LoadAd; HandleInterstitialClosed relies on them to
			// reload after each show.
			interstitial = new InterstitialAd(adUnitId);


			// Register for ad events.
			interstitial.AdLoaded += HandleInterstitialLoaded;
			interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
			interstitial.AdOpened += HandleInterstitialOpened;
			interstitial.AdClosing += HandleInterstitialClosing;
			interstitial.AdClosed += HandleInterstitialClosed;
			interstitial.AdLeftApplication += HandleInterstitialLeftApplication;

			// Load an interstitial ad.
			interstitial.LoadAd(createAdRequest());
		}
	}

	private AdRequest createAdRequest()
	{
		// Builds a default request with no targeting or test devices set.
		return new AdRequest.Builder().Build();
	}
	
	public void ShowInterstitial()
	{
		if (IsEnableAdvertisement) {

				
			// Reads the interstitial field directly, so it must have been created by
			// RequestInterstitial while ads were on; an ad that has not loaded yet only logs.
			if(interstitial.IsLoaded()) {
				interstitial.Show();
			}
			else {
				print("Interstitial is not ready yet.");
			}
		}
		
	}

	public static GoogleAdsManager Instance {
		get {
			return googleAdsMangerInstance;
		}
	}

	public bool IsEnableAdvertisement {
		get {
			// The first read writes 1, so ads default to on; any stored value other than 1 reads
			// as off.
			if (!PlayerPrefs.HasKey("noAds_management")) {
				PlayerPrefs.SetInt("noAds_management",1);
			}
			if (PlayerPrefs.GetInt("noAds_management") == 1) {
				return true;
			} else {
				return false;
			}
		}

		set {
			if (value == true) {
				PlayerPrefs.SetInt("noAds_management",1);
				if (interstitial == null) {
					RequestInterstitial ();
				}
			} else {
				// Turning ads off hides the current banner at once. Turning them on requests an
				// interstitial if none was made, but neither requests nor shows a banner.
				PlayerPrefs.SetInt("noAds_management",0);
				if (bannerView != null) {
					bannerView.Hide ();
				}
			}
		}
	}

	/// <summary>
	/// AdDisplayRatio starts at 5 and AdCounter at 0; this class only stores them and never reads
	/// or changes them itself.
	/// </summary>
	public int AdDisplayRatio {
		get {
			return adDisplayRatio;
		}

		set {
			adDisplayRatio = value;
		}
	}

	public int AdCounter {
		get {
			return adCounter;
		}

		set {
			adCounter = value;
		}
	}

	#region Banner callback handlers
	
	/// <summary>
	/// The banner handlers only log each event; showing is done by RequestBanner and
	/// ShowBannerView.
	/// </summary>
	public void HandleAdLoaded(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdLoaded event received.");
	}
	
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("HandleFailedToReceiveAd event received with message: "
		                    + args.Message);
	}
	
	public void HandleAdOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdOpened event received");
	}
	
	void HandleAdClosing(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdClosing event received");
	}
	
	public void HandleAdClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdClosed event received");
	}
	
	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdLeftApplication event received");
	}
	
	#endregion
	
	#region Interstitial callback handlers
	
	/// <summary>
	/// All interstitial handlers except the close handler only log.
	/// </summary>
	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialLoaded event received.");
	}
	
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: "
		                    + args.Message);
	}
	
	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialOpened event received");
	}
	
	void HandleInterstitialClosing(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialClosing event received");
	}
	
	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		// Each interstitial shows once, so the shown one is destroyed and a new one is loaded
		// after every close for the next ShowInterstitial.
		interstitial.Destroy();
		RequestInterstitial();
	}
	
	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialLeftApplication event received");
	}
	
	#endregion
}
