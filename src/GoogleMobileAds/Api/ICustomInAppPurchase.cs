namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Interface for custom in-app purchases.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// The product ID of the purchase made.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Resolve the purchase based on the specified <see cref="PurchaseResolutionType"/>.
        /// </summary>
        /// <param name="resolution">The resolution type.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
