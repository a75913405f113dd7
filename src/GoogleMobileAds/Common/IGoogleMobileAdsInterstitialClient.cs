namespace GoogleMobileAds.Common
{
    // Defines a client that can create an interstitial ad.
    internal interface IGoogleMobileAdsInterstitialClient
    {
        /// <summary>
        /// Creates the ad that LoadAd, IsLoaded, Show and Destroy act on, so it comes first.
        /// </summary>
        void CreateInterstitialAd(string adUnitId);

        // Loads an interstitial ad.
        void LoadAd(Api.AdRequest request);

        // Check if interstitial ad is loaded.
        bool IsLoaded();

        // show the interstitial ad.
        void ShowInterstitial();

        // destroy the interstitial ad.
        void DestroyInterstitial();
    }
}
