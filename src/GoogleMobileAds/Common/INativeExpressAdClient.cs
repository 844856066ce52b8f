/*
 * Contract for a platform native express ad view, shaped like the banner client. The view is
 * created at a preset AdPosition or at x/y coordinates, loaded with a request, then shown, hidden
 * or destroyed, with load, failure, opening, closing and leave-application results reported
 * through events.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    using System;

    internal interface INativeExpressAdClient
    {
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdOpening;
        event EventHandler<EventArgs> OnAdClosed;
        event EventHandler<EventArgs> OnAdLeavingApplication;

        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);
        void LoadAd(AdRequest request);
        void ShowNativeExpressAdView();
        void HideNativeExpressAdView();
        void DestroyNativeExpressAdView();
    }
}
