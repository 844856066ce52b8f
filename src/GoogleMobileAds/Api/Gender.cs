namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents user gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown user gender.
        /// </summary>
        Unknown,

        /// <summary>
        /// Male user gender.
        /// </summary>
        Male,

        /// <summary>
        /// Female user gender.
        /// </summary>
        Female
    }
}
