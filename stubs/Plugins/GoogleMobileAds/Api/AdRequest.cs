// Stand-in for the Google Mobile Ads plug-in's AdRequest: the game builds a plain request with no options.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
