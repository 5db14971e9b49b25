using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Defines the interface used to allow the developer flexibility in what action a
    /// particular asset will have.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Gets the templateId for the Native CustomTemplateAd.
        /// </summary>
        /// <returns>The templateId.</returns>
        string GetTemplateId();

        /// <summary>
        /// Returns the byte value of an image asset.
        /// </summary>
        /// <returns>The image byte array.</returns>
        /// <param name="key">The key that's bound to the image value in the native ad.</param>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Gets the available asset names in the native ad.
        /// </summary>
        /// <returns>The available asset names.</returns>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Gets the string value of the asset that's bound to the key.
        /// </summary>
        /// <returns>text asset.</returns>
        /// <param name="key">The key that's bound to the text value in the native ad.</param>
        string GetText(string key);

        /// <summary>
        /// Performs the click action. Developer must provide their own disambiguation methods.
        /// </summary>
        /// <param name="assetName">Asset name.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Record that an impression has occurred.
        /// </summary>
        void RecordImpression();
    }
}
