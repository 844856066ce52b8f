namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents a banner ad position. Banner ads can be positioned at
    /// the top or bottom of the screen and centered horizontally or vertically.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Top of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Bottom of the screen.
        /// </summary>
        Bottom,

        /// <summary>
        /// Top left of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Top right of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Bottom left of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Bottom right of the screen.
        /// </summary>
        BottomRight,

        /// <summary>
        /// Center of the screen.
        /// </summary>
        Center
    }
}
