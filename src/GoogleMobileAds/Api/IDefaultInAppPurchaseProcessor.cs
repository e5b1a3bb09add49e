namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Google mobile ads interface for default in-app purchase processor.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Method called when an in-app purchase is made in a contained adview.
        /// </summary>
        /// <param name="result">Result of in-app purchase.</param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Determines whether the purchase of a particular item is valid.  This 
        /// method is optional and should be left empty if not required).
        /// </summary>
        /// <returns><c>true</c> if this is a valid purchase; otherwise,
        /// <c>false</c>.</returns>
        /// <param name="sku">Sku of the item being purchased.</param>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Gets the android public key to validate in-app purchases.  This is
        /// required when the game has in android market billing enabled.
        /// </summary>
        /// <value>The android public key.</value>
        string AndroidPublicKey { get; }
    }
}
