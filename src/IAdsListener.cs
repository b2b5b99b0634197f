/// <summary>
/// The calls AdsGoogleAdmobController makes on its listener.
/// </summary>
public interface IAdsListener
{
    void OnClickBannerAds();
    void OnClickInterstitialAds();
    void OnRewardedAdsLoaded();
    void HandleRewardBasedVideoClosed();
    void OnWatchEndRewardedAds();
    void OnClickRewardedAds();
}
