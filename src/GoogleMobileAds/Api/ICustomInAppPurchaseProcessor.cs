namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Google mobile ads interface for custom in-app purchase processor
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Method called when an in-app purchase is made in a contained adview.
        /// </summary>
        /// <param name="purchase">Purchase that needs processing.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
