namespace GoogleMobileAds.Common
{
    // Defines a client that can create a banner ad of a given size and position on
    // screen.
    internal interface IGoogleMobileAdsBannerClient
    {
        /// <summary>
        /// Creates the view that LoadAd, Show, Hide and Destroy act on, so it is called first.
        /// </summary>
        void CreateBannerView(string adUnitId, Api.AdSize adSize,
                              Api.AdPosition position);

        // Loads a banner ad.
        void LoadAd(Api.AdRequest request);

        // Shows the banner ad on screen.
        void ShowBannerView();

        // Hides the banner ad from the screen.
        void HideBannerView();

        // Destroys the banner ad.
        void DestroyBannerView();
    }
}
