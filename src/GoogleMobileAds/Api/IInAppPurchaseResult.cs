namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Google mobile ads in-app purchase result interface.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Gets the id of the purchased product.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Finishes the purchase; records the resolution with the AdMob server.
        /// This will mark the purchase as having completed successful fulfillment.
        /// </summary>
        void FinishPurchase();
    }
}
