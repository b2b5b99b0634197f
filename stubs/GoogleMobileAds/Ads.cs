// Stand-in for the Google Mobile Ads Unity SDK: the members AdsGoogleAdmobController calls. No
// network: a load with a unit id succeeds at once, and showing a loaded ad raises its events.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Does nothing in this stub; the SDK's Initialize starts the SDK.
        /// </summary>
        public static void Initialize(string appId)
        {
        }

        public static void SetiOSAppPauseOnBackground(bool pause)
        {
        }
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        private AdRequest()
        {
        }

        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;

            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>What the banner, the interstitial and the rewarded video share.</summary>
    public abstract class Ad
    {
        private bool _loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
#pragma warning disable CS0067 // no tap ever leaves the application here
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        public bool IsLoaded() => _loaded;

        protected void Load(string adUnitId)
        {
            if (string.IsNullOrEmpty(adUnitId))
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
                return;
            }
            _loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (!_loaded) return;
            _loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            // In this stub OnAdClosed follows at once, while the SDK raises it only when the user
            // dismisses the ad.
            Played();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Played()
        {
        }

        public void Destroy() => _loaded = false;
    }

    public class BannerView : Ad
    {
        private readonly string _adUnitId;

        /// <summary>
        /// Size and position are ignored here; the SDK uses them to size and place the banner.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            _adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) => Load(_adUnitId);
    }

    public class InterstitialAd : Ad
    {
        private readonly string _adUnitId;

        public InterstitialAd(string adUnitId)
        {
            _adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) => Load(_adUnitId);
    }

    public class RewardBasedVideoAd : Ad
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        /// <summary>Stand-in only: false makes the next videos close before their reward.</summary>
        public bool WatchToEnd { get; set; } = true;

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => Load(adUnitId);

        protected override void Played()
        {
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            // The reward's type and amount are fixed here; the SDK reports the values set for the
            // ad unit.
            if (WatchToEnd) OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
        }
    }
}
