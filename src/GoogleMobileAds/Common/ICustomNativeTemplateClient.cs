using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform bridge for one custom native template ad. The key taken by GetText and
    /// GetImageByteArray, and the name taken by PerformClick, are asset names as listed by
    /// GetAvailableAssetNames.
    /// </summary>
    internal interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Gets the template id for a custom native template ad.
        /// </summary>
        /// <returns>The template id.</returns>
        string GetTemplateId();

        /// <summary>
        /// Gets the image for the custom native template ad in byte's array format. The image
        /// is returned as a URI by default, but can also be returned as a bytes array
        /// if <see cref="GoogleMobileAds.Api.NativeTemplateAdLoader.SetReturnUrlsForImageAssets">
        /// SetReturnUrlsForImageAssets</see> is set to false.
        /// </summary>
        /// <returns>The image byte array.</returns>
        /// <param name="key">A string reference to the asset.</param>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Determines which assets are available in the native ad.
        /// </summary>
        /// <returns>A list of assets.</returns>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Gets a string for the text assets for a particular key.
        /// </summary>
        /// <returns>The text.</returns>
        /// <param name="key">A string reference to the asset.</param>
        string GetText(string key);

        /// <summary>
        /// Performs a click for a particular asset.
        /// </summary>
        /// <param name="assetName">A string reference to the asset.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Records impression for a particular ad.
        /// </summary>
        void RecordImpression();
    }
}
