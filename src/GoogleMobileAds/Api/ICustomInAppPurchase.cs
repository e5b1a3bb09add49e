namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Google mobile ads interface for custom in-app purchases.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the id of the purchased product.
        /// </summary>
        /// <value>The product id.</value>
        string ProductId { get; }

        /// <summary>
        /// Records the resolved in-apps purchase.
        /// </summary>
        /// <param name="resolution">Result of the in-app purchase processing.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
