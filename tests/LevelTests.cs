/*
 * Plays Level1 through scripted steps and checks what follows: HUD texts, saved player data,
 * popups, ad and leaderboard log lines. The cases cover level start and the daily check-in, the
 * enemy wave and the boss, coins, continue and game over, restart, and the rewarded coin video.
 * Each test builds a fresh TestGame with a setup on the save data. It then feeds it commands such
 * as post, fire, wait, hit and click, and reads texts and active objects by name.
 */
using System.Linq;
using DemoObserver;
using GoogleMobileAds.Api;
using Xunit;
using static TestGame;

public class LevelTests
{
    [Fact]
    public void LevelStartShowsTheSaveCountsThePlayAndOpensTheDailyCheckin()
    {
        // The counter reads 170 for a saved 120, 50 more than the save. With this setup the
        // check-in popup opens, while the next test's Seen setup opens none.
        var game = new TestGame("Level1", data => SetPlayer(data, p => p.Coin = 120));

        Assert.Equal("0", Text("Score"));
        Assert.Equal("170", Text("Coins"));
        var player = game.Data.PlayerInfo();
        Assert.Equal(1, player.PlayCount);
        Assert.Equal("Level1", player.CurrentLevel);
        Assert.True(Active("PopupDailyReward"));
    }

    [Fact]
    public void TheSameLevelAgainOpensNoDailyCheckin()
    {
        var game = new TestGame("Level1", Seen);

        Assert.False(Active("PopupDailyReward"));
        // No day is counted on this start, so DaysPlay stays 0.
        Assert.Equal(0, game.Data.PlayerInfo().DaysPlay);
    }

    [Fact]
    public void EnermyWaveScoresHeadShotsFiresBackAndEndsWithTheBoss()
    {
        var game = new TestGame("Level1", Seen);

        game.Run("post StartGame");
        Assert.True(Active("Enermy0"));
        // A head shot from a three-bullet burst scores 2 and counts one head shot. It also drops
        // one coin and brings in the next enemy.
        game.Run("post InstanceBulletNumber 3", "fire", "wait 0.5", "hit Bullet(Clone) EnermyHead", "wait 0.3");
        Assert.Equal("2", Text("Score"));
        Assert.Equal("+2", Text("IncreScore"));
        Assert.Equal("1", Text("HeadShot"));
        Assert.Single(All("Coin(Clone)"));
        Assert.True(Active("Enermy1"));

        // A burst that hits the stair leaves the enemy alive, and a second later it has fired one
        // bullet back.
        game.Run("post InstanceBulletNumber 3", "fire", "wait 0.5", "hit Bullet(Clone) Stair", "wait 1");
        Assert.Single(All("EnermyBullet(Clone)"));

        // Killing two enemies ends the wave. After one more second the boss is still not shown;
        // after a second one it is.
        game.Run(KillEnermy, KillEnermy, "wait 1");
        Assert.False(Active("Boss"));
        game.Run("wait 1");
        Assert.True(Active("Boss"));
    }

    [Fact]
    public void BossTakesDoubleDamageOnTheHeadAndItsDefeatIsSaved()
    {
        var game = new TestGame("Level1", Seen);
        game.PlayToBoss();

        game.Run("fire", "wait 0.5", "hit Bullet(Clone) BossBody");
        // A body hit shows -10 on all three damage popups, and a head hit shows -20, twice the
        // body damage.
        Assert.Equal(new[] { "-10", "-10", "-10" }, All("DamageText").Select(go => go.GetComponent<UnityEngine.UI.Text>().text));
        game.Run("wait 1.5", "fire", "wait 0.5", "hit Bullet(Clone) BossHead");
        Assert.Equal(new[] { "-20", "-20", "-20" }, All("DamageText").Select(go => go.GetComponent<UnityEngine.UI.Text>().text));
        Assert.False(Active("Teleport"));

        // More hits than popups before a jump point: the pool starts again at the first popup.
        for (int i = 0; i < 4; i++)
        {
            EventDispatcher.Instance.PostEvent(EventID.OnBossHit, new BossHpMessage(1, false, false));
        }
        game.Run("wait 1.5", "fire", "wait 0.5", "hit Bullet(Clone) BossBody");
        // No exception may be logged while the popup pool wraps round. This hit defeats the boss,
        // which saves Defeat 1 for boss 1, drops three coins and shows the teleport.
        Assert.DoesNotContain("Exception", game.Log);
        Assert.Equal(1, game.Data.GetBossListDetailWithId(1).Single(d => d.BossId == 1).Defeat);
        Assert.Equal(3, All("Coin(Clone)").Count);
        Assert.True(Active("Teleport"));

        // Restarting after the boss fight opens the boss list with a reward to claim.
        game.Run("post TimeOver", "click Restart", "wait 0.1");
        Assert.True(Active("PopupBossList"));
        Assert.True(Active("ClaimReward"));
    }

    [Fact]
    public void CoinsAddToTheCounterAndNextSceneSavesThem()
    {
        var game = new TestGame("Level1", data => SetPlayer(data, p => { p.CurrentLevel = "Level1"; p.Coin = 10; }));

        // Each UpdateCoin post adds one to the counter on screen but does not save it, so the
        // saved coins stay 10.
        game.Run("post UpdateCoin", "post UpdateCoin");
        Assert.Equal("12", Text("Coins"));
        Assert.Equal(10, game.Data.PlayerInfo().Coin);
        // The rewarded video saves at once: the saved 10, plus the 2 collected, plus 35 gives 47.
        game.Run("click RewardedCoins", "wait 1.5");
        Assert.Equal(47, game.Data.PlayerInfo().Coin);
        game.Run("post NextScene");
        var player = game.Data.PlayerInfo();
        Assert.Equal(47, player.Coin);
        // NextScene keeps the 47 coins and records the 2 collected ones in CollectCoin.
        Assert.Equal(2, player.CollectCoin);
    }

    [Fact]
    public void PlayerHitOffersOneContinueThenTheGameEndsWithTheBestScore()
    {
        var game = new TestGame("Level1", Seen);
        var continued = Listen(EventID.ContinueGame);
        var over = Listen(EventID.GameOver);
        game.Run("post StartGame", "post InstanceBulletNumber 3", "fire", "wait 0.5", "hit Bullet(Clone) EnermyHead", "wait 0.3");
        game.Run("post InstanceBulletNumber 3", "fire", "wait 0.5", "hit Bullet(Clone) Stair", "wait 1");

        // The first hit by an enemy bullet opens the continue popup after 0.6 s. Accepting posts
        // ContinueGame once and leaves neither popup open.
        game.Run("hit EnermyBullet(Clone) Player", "wait 0.6");
        Assert.True(Active("PopupContinue"));
        game.Run("click Continue", "wait 0.1");
        Assert.Single(continued);
        Assert.False(Active("PopupContinue"));
        Assert.False(Active("PopupGameOver"));

        // The second hit ends the game: GameOver is posted once, and the best score of 2 is shown,
        // saved and sent to the leaderboard.
        game.Run("post OnPlayerHit", "wait 0.6");
        Assert.True(Active("PopupGameOver"));
        Assert.Single(over);
        Assert.Equal("2", Text("BestScore"));
        Assert.Equal("LEVEL 1", Text("Level"));
        Assert.Equal(2, game.Data.PlayerInfo().Score);
        Assert.Contains("ReportScore 2: True", game.Log);
    }

    [Fact]
    public void ContinueIsOfferedAgainAfterMoreThanLimitContinuePointsPerLevel()
    {
        var game = new TestGame("Level1", Seen);
        // Uses up the first continue of the level.
        game.Run("post OnPlayerHit", "wait 0.6", "click Continue", "wait 0.1");

        // Six head shots go past the continue limit named in the test, so the next hit offers a
        // continue again.
        game.Run(Enumerable.Repeat("post IsHeadShot true", 6).ToArray());
        game.Run("post OnPlayerHit", "wait 0.6");
        Assert.True(Active("PopupContinue"));
        Assert.False(Active("PopupGameOver"));
    }

    [Fact]
    public void TheCountdownOrAVideoClosedEarlyEndsTheGameButEarlyClosedCoinVideosDoNot()
    {
        var game = new TestGame("Level1", Seen);
        // The countdown has not ended 9.6 s after the hit (0.6 + 9) but has by 10.7 s (another
        // 1.1).
        game.Run("post OnPlayerHit", "wait 0.6", "wait 9");
        Assert.False(Active("PopupGameOver"));
        game.Run("wait 1.1");
        Assert.True(Active("PopupGameOver"));

        game = new TestGame("Level1", Seen);
        // With videos closed early, the coin video adds nothing and does not end the game. Closing
        // the continue video early does end it.
        RewardBasedVideoAd.Instance.WatchToEnd = false;
        try
        {
            game.Run("click RewardedCoins", "wait 1.5");
            Assert.False(Active("PopupGameOver"));
            Assert.Equal(0, game.Data.PlayerInfo().Coin);
            game.Run("post OnPlayerHit", "wait 0.6", "click Continue", "wait 0.1");
        }
        finally
        {
            RewardBasedVideoAd.Instance.WatchToEnd = true;
        }
        Assert.True(Active("PopupGameOver"));
    }

    [Theory]
    [InlineData(11, true)]
    [InlineData(10, false)]
    public void RestartReloadsTheLevelWithAnInterstitialAboveTheLimit(int bestScore, bool interstitial)
    {
        // A saved best of 11 gets an interstitial on restart, while 10 gets none.
        var game = new TestGame("Level1", data => SetPlayer(data, p => { p.CurrentLevel = "Level1"; p.Score = bestScore; }));
        var first = GameController.Instance;

        game.Run("post TimeOver", "click Restart", "wait 0.1");
        // Restart reloads the level, so a new GameController instance takes the place of the
        // first.
        Assert.NotSame(first, GameController.Instance);
        Assert.False(Active("PopupGameOver"));
        Assert.Equal(interstitial, game.Log.Contains("HandleInterstitialOpened event received"));
    }

    [Fact]
    public void RewardedCoinVideoAdds35AndSavesThem()
    {
        var game = new TestGame("Level1", data => SetPlayer(data, p => { p.CurrentLevel = "Level1"; p.Coin = 5; }));

        game.Run("click RewardedCoins", "wait 1.5");
        // The saved 5 plus 35 gives 40, saved and shown at once, and the play count stays 1.
        Assert.Equal(40, game.Data.PlayerInfo().Coin);
        Assert.Equal(1, game.Data.PlayerInfo().PlayCount);
        Assert.Equal("40", Text("Coins"));
    }
}
