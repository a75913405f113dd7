// Stand-in for the Google Mobile Ads plug-in's native interstitial client: a load gives a blank ad at
// once; showing prints it, opens it and, as nobody is there to look at it, closes it.
using UnityEngine;

namespace GoogleMobileAds.Common
{
    internal class StandInInterstitialClient : IGoogleMobileAdsInterstitialClient
    {
        private readonly IAdListener listener;
        private string adUnitId;
        private bool isLoaded;

        public StandInInterstitialClient(IAdListener listener)
        {
            this.listener = listener;
        }

        public void CreateInterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(Api.AdRequest request)
        {
            isLoaded = true;
            Debug.Log("[ads] interstitial " + adUnitId + ": blank ad loaded");
            listener.FireAdLoaded();
        }

        public bool IsLoaded()
        {
            return isLoaded;
        }

        public void ShowInterstitial()
        {
            if (!isLoaded) {
                return;
            }
            // An interstitial shows once; a new load is needed for the next one.
            isLoaded = false;
            Debug.Log("[ads] interstitial " + adUnitId + ": shown");
            listener.FireAdOpened();
            listener.FireAdClosing();
            listener.FireAdClosed();
        }

        public void DestroyInterstitial()
        {
            isLoaded = false;
            Debug.Log("[ads] interstitial " + adUnitId + ": destroyed");
        }
    }
}
