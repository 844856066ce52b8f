// Stand-in for the Google Mobile Ads plug-in: an ad network that fills every request at once and prints "ads:" lines; nothing is bought or paid.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class BannerView
    {
        readonly string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        /// <summary>
        /// Raises OnAdLoaded before returning, unlike the plug-in, which loads over the network and
        /// raises the event later.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("ads: banner loaded " + adUnitId);
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A full-screen ad: filled at once on request, used up when shown.</summary>
    public abstract class FullScreenAd
    {
        readonly string adUnitId;
        readonly string kind;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        protected FullScreenAd(string adUnitId, string kind)
        {
            this.adUnitId = adUnitId;
            this.kind = kind;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            loaded = false;
            Console.WriteLine("ads: " + kind + " shown " + adUnitId);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Watched();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Watched()
        {
        }
    }

    public class InterstitialAd : FullScreenAd
    {
        public InterstitialAd(string adUnitId) : base(adUnitId, "interstitial")
        {
        }
    }

    public class RewardedAd : FullScreenAd
    {
        public event EventHandler<Reward> OnUserEarnedReward;

        public RewardedAd(string adUnitId) : base(adUnitId, "rewarded video")
        {
        }

        protected override void Watched()
        {
            // The reward arrives during Show and is fixed at 20 "coins". In the plug-in it follows
            // the viewer finishing the video, and its values come from the ad unit.
            OnUserEarnedReward?.Invoke(this, new Reward { Type = "coins", Amount = 20 });
        }
    }
}
