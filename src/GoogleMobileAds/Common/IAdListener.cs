namespace GoogleMobileAds.Common
{
    // An IAdListener is used to track events related to an ad's lifecycle.
    internal interface IAdListener
    {
        //   Fired when an ad is successfully received.
        void FireAdLoaded();

        //   Fired when an ad request failed. The error code is passed in as message.
        //   See ErrorCode.
        void FireAdFailedToLoad(string message);

        //   Fired when the ad is opened and the user is about to interact with the ad.
        void FireAdOpened();

        //   Fired when the ad is closing.
        void FireAdClosing();

        //   Fired when the ad closed.
        void FireAdClosed();

        //   Fired when the ad is about to cause a user to leave the application, for
        //   example, in the case of ad being a/an {@link http://market.android.com/
        //   market}/"Play Store" intent.
        void FireAdLeftApplication();
    }
}
