namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specify the result of in-app purchase resolution.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// In-app purchase resolution failed.
        /// </summary>
        Failure,

        /// <summary>
        /// In-app purchase was successfully verified and consumed.
        /// </summary>
        Success,

        /// <summary>
        /// In-app purchase was cancelled.
        /// </summary>
        Cancelled,

        /// <summary>
        /// In-app purchase verification failed because of an invalid product.
        /// </summary>
        InvalidProduct
    }
}
