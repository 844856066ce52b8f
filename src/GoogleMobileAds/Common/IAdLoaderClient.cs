/*
 * Contract for a platform ad loader: LoadAd sends a request, and success or failure comes back
 * through the two events.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    using System;

    internal interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
}
