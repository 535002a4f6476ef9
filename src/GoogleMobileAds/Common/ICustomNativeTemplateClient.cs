using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// CustomNativeTemplateAd ad client interface.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Gets the Template Id.
        /// </summary>
        string GetTemplateId();

        /// <summary>
        /// Gets the ByteArray (image) for the specified key.
        /// </summary>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Gets the list of all asset names.
        /// </summary>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Gets the text for the specified key.
        /// </summary>
        string GetText(string key);

        /// <summary>
        /// Performs the click action to inform google server about clicking an asset.
        /// </summary>
        void PerformClick(string assetName);

        /// <summary>
        /// Informs google serve about the loaded CustomNativeTemplateAd.
        /// </summary>
        void RecordImpression();
    }
}
