namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An enum with possible native ad formats.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// A native ad format with a custom format.
        /// </summary>
        CustomTemplate
    }
}
