// Stand-in for the Google Mobile Ads plug-in's native banner client: no ad network here, so a load
// gives a blank ad at once, and showing, hiding and destroying print what the screen would show.
using UnityEngine;

namespace GoogleMobileAds.Common
{
    internal class StandInBannerClient : IGoogleMobileAdsBannerClient
    {
        private readonly IAdListener listener;
        private string description;

        public StandInBannerClient(IAdListener listener)
        {
            this.listener = listener;
        }

        public void CreateBannerView(string adUnitId, Api.AdSize adSize, Api.AdPosition position)
        {
            description = "banner " + adUnitId + " " + adSize.Width + "x" + adSize.Height + " at " + position;
        }

        public void LoadAd(Api.AdRequest request)
        {
            Debug.Log("[ads] " + description + ": blank ad loaded");
            listener.FireAdLoaded();
        }

        public void ShowBannerView()
        {
            Debug.Log("[ads] " + description + ": shown");
        }

        public void HideBannerView()
        {
            Debug.Log("[ads] " + description + ": hidden");
        }

        public void DestroyBannerView()
        {
            Debug.Log("[ads] " + description + ": destroyed");
        }
    }
}
