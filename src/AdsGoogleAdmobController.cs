/*
 * Loads and shows banner, interstitial and rewarded video ads through the Google Mobile Ads SDK,
 * reading each ad unit id from DataService under a fixed name and using a placeholder id when the
 * stored value is null. The constructor initializes the SDK and subscribes to the shared
 * rewarded-video instance once. Banner and interstitial objects are rebuilt on every request, and
 * any previous one is destroyed first. Most SDK events are only logged, but click-away events and
 * the rewarded loaded, rewarded and closed events are forwarded to the IAdsListener, so
 * SetListener has to be called before any of those events fire.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AdsGoogleAdmobController : IAdsAdmob
{
    private BannerView _bannerView;
    private InterstitialAd _interstitial;
    private RewardBasedVideoAd _rewardBasedVideo;
    float _deltaTime = 0.0f;
    private IAdsListener _listener;
    private static string _outputMessage = string.Empty;
    private DataService _dataService;
    public AdsGoogleAdmobController(DataService dataService)
    {
        _dataService = dataService;
        // Because InitTypeAds runs here, each controller initializes the SDK and subscribes its
        // handlers once; calling InitTypeAds again would add a second copy of every handler to the
        // same rewarded-video singleton.
        InitTypeAds();
    }

    public void SetListener(IAdsListener listener){
        _listener = listener;
    }

    public void InitTypeAds(){
        string appId = _dataService.GetStringWithName("AdmobAppId").ValueString;
        if (appId == null)
        {
            MobileAds.SetiOSAppPauseOnBackground(true);
        }
        Debug.Log("appId :"+appId);
        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(appId);
        // RewardBasedVideoAd.Instance is a single shared object, so unlike the banner and
        // interstitial it is never recreated, and its handlers are attached only in this method.
        _rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        _rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        _rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        _rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        _rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        _rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        _rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        _rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;


    }

    private AdRequest CreateAdRequest()
    {
        // Every request built here registers the simulator as a test device, and the same request
        // shape is used for all three ad types.
        return new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)
            .Build();
    }

    /// <summary>
    /// A possition of 0 places the banner at the top, and any other value, such as 1 or -1, places
    /// it at the bottom.
    /// </summary>
    public void OnLoadedBannerGoogleAdmob(int possition){
        string id = _dataService.GetStringWithName("AdmobBannerId").ValueString;
        if (id == null)
        {
            id = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_ID";
        }
        // The old banner is destroyed before a new one is made, so at most one banner from this
        // controller stays on screen.
        if(_bannerView != null){
            _bannerView.Destroy();
        }
        Debug.Log("OnLoadedBannerGoogleAdmob Id :"+id);
        // Initialize a BannerView.
        if(possition == 0){
            _bannerView = new BannerView(id, AdSize.SmartBanner, AdPosition.Top);
        }else{
            _bannerView = new BannerView(id, AdSize.SmartBanner, AdPosition.Bottom);
        }

        // Register for ad events.
        _bannerView.OnAdLoaded += HandleAdLoaded;
        _bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        _bannerView.OnAdOpening += HandleAdOpened;
        _bannerView.OnAdClosed += HandleAdClosed;
        _bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

        // Load a banner ad.
        _bannerView.LoadAd(CreateAdRequest());
    }

    public void OnRequestAdInterstitialGoogleAdmob()
    {
        string id = _dataService.GetStringWithName("AdmobInterstitialId").ValueString;
        if (id == null)
        {
            id = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_UNIT_ID";
        }
        // A fresh InterstitialAd is built on every request, so the handlers below are attached to
        // the new object only and never pile up on one instance.
        if(_interstitial != null)
        {
            _interstitial.Destroy();
        }
        Debug.Log("AdmobInterstitialId :"+id);
        // Initialize an InterstitialAd.
        _interstitial = new InterstitialAd(id);


        // Called when an ad request has successfully loaded.
        _interstitial.OnAdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        _interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        _interstitial.OnAdOpening += HandleInterstitialOpened;
        // Called when the ad is closed.
        _interstitial.OnAdClosed += HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        _interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        // Load an interstitial ad.

        _interstitial.LoadAd(CreateAdRequest());
    }

    public void OnShowAdInterstitialGoogleAdmob(){
        // _interstitial stays null until OnRequestAdInterstitialGoogleAdmob has run at least once,
        // so that request has to come before this call.
        if (_interstitial.IsLoaded())
        {
            _interstitial.Show();
        }
        else
        {
            MonoBehaviour.print("Interstitial is not ready yet");
        }
    }

    public void OnRequestAdRewardedGoogleAdmob()
    {
        string id = _dataService.GetStringWithName("AdmobRewardedId").ValueString;
        // If a rewarded video is already loaded, the method returns without starting a second
        // load.
        if (_rewardBasedVideo.IsLoaded())
        {
            return;
        }
        Debug.Log("OnRequestAdRewardedGoogleAdmob---->");
        if (id == null)
        {
            id = "ca-app-pub-XXXXXXXXXXXXXXXX/REWARDED_UNIT_ID";
        }
        Debug.Log("OnRequestAdRewardedGoogleAdmob Id :"+id);

        // Unlike the banner and interstitial, the rewarded ad unit id is passed with each load
        // call rather than when the object is created.
        _rewardBasedVideo.LoadAd(CreateAdRequest(), id);
    }

    public void OnShowAdRewardedGoogleAdmob()
    {
        if (_rewardBasedVideo.IsLoaded())
        {
            _rewardBasedVideo.Show();
        }else
        {
            // When no video is ready, a load is started instead and nothing is shown; the listener
            // hears about it through OnRewardedAdsLoaded, and the caller has to call this method
            // again to show the video.
            OnRequestAdRewardedGoogleAdmob();
        }
    }

    //Banner Event

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        // A banner click that takes the user out of the app is reported to the listener as a
        // banner click.
        _listener.OnClickBannerAds();
    }

    //Interstitial

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialLoaded event received");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialOpened event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        // The interstitial click-away is reported through its own listener method, which keeps it
        // separate from banner clicks.
        _listener.OnClickInterstitialAds();
    }

    //Reward
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoLoaded event received");
        // The listener is told a rewarded video is ready, which lets the UI offer it or call
        // OnShowAdRewardedGoogleAdmob.
        _listener.OnRewardedAdsLoaded();
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoClosed event received");
        // The close is forwarded whether or not a reward was granted, so listeners should rely on
        // OnWatchEndRewardedAds to grant rewards.
        _listener.HandleRewardBasedVideoClosed();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // The listener is notified first, and the reward type and amount are only logged, never
        // passed on.
        _listener.OnWatchEndRewardedAds();
        string type = args.Type;
        double amount = args.Amount;
        Debug.Log("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        _listener.OnClickRewardedAds();
    }



}
