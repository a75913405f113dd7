/*
 * Gender values, with Unknown as zero and so the default.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2,
    }
}
