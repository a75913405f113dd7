namespace GoogleMobileAds.Api
{
    // The position of a banner ad on screen.
    public enum AdPosition
    {
        /// <summary>
        /// Numbered explicitly. The throw panel requests BottomLeft (4).
        /// </summary>
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
    }
}
