namespace GoogleMobileAds.iOS
{
    /// <summary>
    /// A struct listing all current available ad types
    /// </summary>
    public struct NativeAdTypes
    {
        /// <summary>
        /// Custom Template based ads.
        /// </summary>
        public bool CustomTemplateAd; 

        /// <summary>
        /// Wrappers for GADNativeAppInstallAd. Unused.
        /// </summary>
        public bool AppInstallAd;

        /// <summary>
        /// Wrappers for GADNativeContentAd. Unused.
        /// </summary>
        public bool ContentAd;
    }
}
