/*
 * Creates a bottom banner, an interstitial and a rewarded ad in Start, requesting each once, and
 * passes their results to GameManager. An earned reward adds one to GoogleAnal.CountVideoAds and
 * then calls RewardedVideo. Update copies the rewarded ad's ready state into VideoIsLoaded every
 * frame. Both Show methods do nothing unless their ad is loaded.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class Admob_Runner : MonoBehaviour
{
    public string BannerId;
    public string InterstitialId;
    public string RewardedId;
    public GameManager gm;
    public bool VideoIsLoaded;

    private InterstitialAd interstitial;
    private RewardedAd rewardedAd;

    void Start()
    {
        Init();
    }
    void Update()
    {
        // Uses the ad made in Init; Start runs before the first Update.
        VideoIsLoaded = rewardedAd.IsLoaded();
    }
    private void Init()
    {
        // The banner's arrival closes the first load's loading screen.
        BannerView banner = new BannerView(BannerId, AdSize.Banner, AdPosition.Bottom);
        banner.OnAdLoaded += (sender, args) => gm.BannerCloseLoading();
        banner.LoadAd(new AdRequest.Builder().Build());

        interstitial = new InterstitialAd(InterstitialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());

        rewardedAd = new RewardedAd(RewardedId);
        rewardedAd.OnUserEarnedReward += HandleUserEarnedReward;
        rewardedAd.LoadAd(new AdRequest.Builder().Build());
    }
    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }
    public void ShowRewardedVideo()
    {
        if (rewardedAd.IsLoaded())
        {
            rewardedAd.Show();
        }
    }
    private void HandleUserEarnedReward(object sender, Reward args)
    {
        GoogleAnal.CountVideoAds++;
        gm.RewardedVideo();
    }
}
