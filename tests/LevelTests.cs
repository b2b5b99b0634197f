using System;
using System.Linq;
using Xunit;
using static TestGame;

public class LevelTests
{
    [Fact]
    public void LevelStartShowsTheSaveCountsThePlayAndOpensTheDailyCheckin()
    {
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
        var game = new TestGame("Level1", data => SetPlayer(data, p => p.CurrentLevel = "Level1"));

        Assert.False(Active("PopupDailyReward"));
        Assert.Equal(0, game.Data.PlayerInfo().DaysPlay);
    }
}
