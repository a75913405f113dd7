// Part of the Google Mobile Ads stand-in: the ad events BannerView and InterstitialAd raise when their
// stand-in client reports through IAdListener.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public abstract class AdEvents : IAdListener
    {
        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosing;
        public event EventHandler<EventArgs> AdClosed;
        public event EventHandler<EventArgs> AdLeftApplication;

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
