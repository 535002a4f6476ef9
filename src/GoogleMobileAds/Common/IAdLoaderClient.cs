using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// GoogleMobileAds ad loader interface.
    /// </summary>
    /// <remarks> This interface lets ad loaders, for instance
    /// CustomeNativeTemplate, use LoadAd(AdRequest request)
    /// through the public Api AdLoader class.
    /// </remarks>
    /// <seealso cref="GoogleMobileAds.Api.AdLoader"/>
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Event that is invoked when an ad request failed to load.
        /// </summary>
        /// <remarks> This event is only used by AdLoaders, for instance
        /// CustomeNativeTemplate. It is not used by Banner, Interstitial and
        /// RewardedAd.
        /// </remarks>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// This event is invoked when CustomNativeTemplateAd is loaded.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Loads an ad.
        /// </summary>
        void LoadAd(AdRequest request);
    }
}
