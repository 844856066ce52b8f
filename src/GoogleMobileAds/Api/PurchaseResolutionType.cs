namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Resolutions for purchases to provide to the Mobile Ads SDK. Use this to resolve
    /// <see cref="ICustomInAppPurchase"/> made by users.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Failure to verify purchase.
        /// </summary>
        Failure,

        /// <summary>
        /// Successful verification of the purchase made.
        /// </summary>
        Success,

        /// <summary>
        /// The purchase or verification process was cancelled.
        /// </summary>
        Cancelled,

        /// <summary>
        /// The product ID of the purchase made is invalid.
        /// </summary>
        InvalidProduct
    }
}
