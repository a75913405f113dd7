// Stand-in for the Google Mobile Ads plug-in's AdFailedToLoadEventArgs: carries the failure message.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
