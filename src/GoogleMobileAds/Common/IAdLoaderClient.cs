using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Results arrive only through the two events, so handlers are attached before LoadAd for its
    /// outcome to be seen.
    /// </summary>
    internal interface IAdLoaderClient
    {
        /// <summary>
        /// Event for received native custom template ad.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Event for ad load failure.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Loads a native ad.
        /// </summary>
        void LoadAd(AdRequest request);
    }
}
