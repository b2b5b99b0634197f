/// <summary>
/// What GameMasterAds asks of the Admob controller.
/// </summary>
public interface IAdsAdmob
{
    void SetListener(IAdsListener listener);
    void OnLoadedBannerGoogleAdmob(int possition);
    void OnRequestAdInterstitialGoogleAdmob();
    void OnShowAdInterstitialGoogleAdmob();
    void OnRequestAdRewardedGoogleAdmob();
    void OnShowAdRewardedGoogleAdmob();
}
