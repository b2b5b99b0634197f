/*
 * Drives the ad wrapper through its singleton and checks where each call ends up. Banner,
 * rewarded-video and interstitial results reach either a recording listener or the game log, and a
 * leaderboard score reaches the log.
 */
using System.Collections.Generic;
using System.Reflection;
using GoogleMobileAds.Api;
using Xunit;

public class AdsTests
{
    /// <summary>
    /// Keeps the listener calls in order, so each assert compares the exact sequence of rewards and
    /// closes.
    /// </summary>
    private class WatchEnd : IAdsWatchEnd
    {
        public readonly List<string> Calls = new List<string>();

        public void OnRewared() => Calls.Add("rewarded");

        public void OnCloseVideo() => Calls.Add("closed");
    }

    /// <summary>
    /// Reads a private instance field by reflection on the runtime type. A wrong name makes
    /// GetField return null, so the call throws NullReferenceException.
    /// </summary>
    private static object Field(object owner, string name) =>
        owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

    [Fact]
    public void BannerInterstitialAndRewardedCallbacksReachTheListener()
    {
        var game = new TestGame(null);
        var ads = GameMasterAds.Instance;
        // The banner is loaded once for the run, by whichever test first used the ads: check the one
        // that the run holds.
        Assert.True(((BannerView)Field(Field(ads, "_admob"), "_bannerView")).IsLoaded());
        var watcher = new WatchEnd();
        ads.SetListenerWatchEnd(watcher);

        // A video watched to the end calls only the reward callback, and a reward is still on
        // offer afterwards.
        Assert.True(ads.HasReward());
        ads.ShowRewardedVideo();
        Assert.Equal(new[] { "rewarded" }, watcher.Calls);
        Assert.True(ads.HasReward());
        // WatchToEnd sits on a shared instance, so the finally puts it back for tests run later in
        // the same process; with it off, the second show reports only a close.
        RewardBasedVideoAd.Instance.WatchToEnd = false;
        try
        {
            ads.ShowRewardedApplovin();
        }
        finally
        {
            RewardBasedVideoAd.Instance.WatchToEnd = true;
        }
        Assert.Equal(new[] { "rewarded", "closed" }, watcher.Calls);

        ads.ShowInterstitial();
        Assert.Contains("HandleInterstitialOpened event received", game.Log);
        Assert.Contains("HandleInterstitialClosed event received", game.Log);
        ads.LoadHighScorePlayService(5);
        Assert.Contains("ReportScore 5: True", game.Log);
    }
}
