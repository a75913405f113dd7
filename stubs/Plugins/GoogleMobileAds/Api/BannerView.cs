// Stand-in for the Google Mobile Ads plug-in's BannerView: works through the stand-in banner client,
// which loads a blank ad at once and prints what it would show.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public class BannerView : IAdListener
    {
        private readonly IGoogleMobileAdsBannerClient client;

        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosing;
        public event EventHandler<EventArgs> AdClosed;
        public event EventHandler<EventArgs> AdLeftApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            client = new StandInBannerClient(this);
            client.CreateBannerView(adUnitId, adSize, position);
        }

        public void LoadAd(AdRequest request)
        {
            client.LoadAd(request);
        }

        public void Show()
        {
            client.ShowBannerView();
        }

        public void Hide()
        {
            client.HideBannerView();
        }

        public void Destroy()
        {
            client.DestroyBannerView();
        }

        void IAdListener.FireAdLoaded()
        {
            if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
        }

        void IAdListener.FireAdFailedToLoad(string message)
        {
            if (AdFailedToLoad != null) AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = message });
        }

        void IAdListener.FireAdOpened()
        {
            if (AdOpened != null) AdOpened(this, EventArgs.Empty);
        }

        void IAdListener.FireAdClosing()
        {
            if (AdClosing != null) AdClosing(this, EventArgs.Empty);
        }

        void IAdListener.FireAdClosed()
        {
            if (AdClosed != null) AdClosed(this, EventArgs.Empty);
        }

        void IAdListener.FireAdLeftApplication()
        {
            if (AdLeftApplication != null) AdLeftApplication(this, EventArgs.Empty);
        }
    }
}
