using UnityEngine;

/// <summary>
/// One for the run, made on first use of Instance. It drives the Admob controller: a bottom
/// banner, an interstitial and a rewarded video are loaded at once, and the end of each rewarded
/// video is told to the latest IAdsWatchEnd given to SetListenerWatchEnd.
/// </summary>
public class GameMasterAds : IAdsListener
{
    private static GameMasterAds _instance;
    private DataService _dataService;
    private IAdsAdmob _admob;
    private IAdsWatchEnd _listenerWatchEnd;
    private bool _hasReward;
    private bool _isRewarded;

    public static GameMasterAds Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameMasterAds();
            }
            return _instance;
        }
    }

    private GameMasterAds()
    {
        _dataService = new DataService("existing.db");
        _admob = new AdsGoogleAdmobController(_dataService);
        _admob.SetListener(this);
        _admob.OnLoadedBannerGoogleAdmob(1);
        _admob.OnRequestAdInterstitialGoogleAdmob();
        _admob.OnRequestAdRewardedGoogleAdmob();
    }

    public void SetListenerWatchEnd(IAdsWatchEnd listener)
    {
        _listenerWatchEnd = listener;
    }

    public bool HasReward()
    {
        return _hasReward;
    }

    public void ShowRewardedVideo()
    {
        _isRewarded = false;
        _admob.OnShowAdRewardedGoogleAdmob();
    }

    /// <summary>
    /// This code holds no other ad network, so the Admob rewarded video is shown.
    /// </summary>
    public void ShowRewardedApplovin()
    {
        ShowRewardedVideo();
    }

    public void ShowInterstitial()
    {
        _admob.OnShowAdInterstitialGoogleAdmob();
        _admob.OnRequestAdInterstitialGoogleAdmob();
    }

    public void LoadHighScorePlayService(int score)
    {
        string leaderboardId = _dataService.GetStringWithName("LeaderboardId").ValueString;
        Social.ReportScore(score, leaderboardId, (bool success) => Debug.Log("ReportScore " + score + ": " + success));
    }

    public void OnClickBannerAds()
    {
        Debug.Log("OnClickBannerAds");
    }

    public void OnClickInterstitialAds()
    {
        Debug.Log("OnClickInterstitialAds");
    }

    public void OnClickRewardedAds()
    {
        Debug.Log("OnClickRewardedAds");
    }

    public void OnRewardedAdsLoaded()
    {
        _hasReward = true;
    }

    public void OnWatchEndRewardedAds()
    {
        _isRewarded = true;
    }

    /// <summary>
    /// A video closed after its reward tells OnRewared, one closed before it OnCloseVideo; then the
    /// next video is requested.
    /// </summary>
    public void HandleRewardBasedVideoClosed()
    {
        _hasReward = false;
        if (_isRewarded)
        {
            _listenerWatchEnd.OnRewared();
        }
        else
        {
            _listenerWatchEnd.OnCloseVideo();
        }
        _isRewarded = false;
        _admob.OnRequestAdRewardedGoogleAdmob();
    }
}
