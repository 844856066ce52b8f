namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the supported ad types for native ads.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        ///  App developers can get a custom native ad by calling
        ///  <seealso cref="AdLoader.LoadAd"/>. See
        ///  <seealso cref="AdLoader"/> for more details.
        /// </summary>
        CustomTemplate
    }
}
