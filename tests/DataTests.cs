/*
 * Checks the game's data layer. Each outfit unlocks exactly when its milestone is reached, and the
 * unlock popup shows the right description and progress. A missing boss list gives null, and
 * opening an existing database keeps the saved values.
 */
using System;
using System.Collections.Generic;
using Xunit;
using static TestGame;

public class DataTests
{
    [Fact]
    public void EachOutfitMilestoneUnlocksAtItsCondition()
    {
        var data = new TestGame(null).Data;
        // Runs below, asserts the outfit is still locked, then runs at and asserts it is active
        // and flagged new. All calls share one data object, so each step builds on the state left
        // by the ones before.
        void Unlocks(int outfitId, Action below, Action at)
        {
            below();
            Assert.Equal(0, data.GetOutfitsWithId(outfitId).Active);
            at();
            Assert.Equal(1, data.GetOutfitsWithId(outfitId).Active);
            Assert.Equal(1, data.GetOutfitsWithId(outfitId).New);
        }

        // Activating guns 2 and 3 leaves outfit 2 locked; activating gun 4 unlocks it.
        Unlocks(2, () => { data.ActiveGunWithId(2); data.ActiveGunWithId(3); data.UpdateUnlockGunNumber(); },
            () => { data.ActiveGunWithId(4); data.UpdateUnlockGunNumber(); });
        // Two plays leave outfit 3 locked and the third unlocks it, matching PLAY 3 TIMES below.
        Unlocks(3, () => { data.UpdatePlayCount(); data.UpdatePlayCount(); }, data.UpdatePlayCount);
        Unlocks(4, () => { data.UpdateHeadShot(9); data.UpdateHeadShotOutFitsCondition(); },
            () => { data.UpdateHeadShot(10); data.UpdateHeadShotOutFitsCondition(); });
        // Entering Level1 does not unlock outfit 5; reaching Level2 does.
        Unlocks(5, () => data.UpdateCurrentLevel("Level1"), () => data.UpdateCurrentLevel("Level2"));
        Unlocks(6, () => { SetPlayer(data, p => p.CollectCoin = 99); data.UpdateCoinCondition(); },
            () => { SetPlayer(data, p => p.CollectCoin = 100); data.UpdateCoinCondition(); });
        Unlocks(7, () => { data.UpdateShootBullets(99); data.UpdateShootBulletsCondition(); },
            () => { data.UpdateShootBullets(100); data.UpdateShootBulletsCondition(); });
        Unlocks(8, () => { data.UpdateDaysPlay(); data.UpdateDaysPlay(); }, data.UpdateDaysPlay);
    }

    [Fact]
    public void UnlockNoticeDescribesEachMilestoneType()
    {
        var game = new TestGame("Level1", Seen);
        var expected = new Dictionary<int, string>
        {
            [2] = "UNLOCK 3 GUNS",
            [3] = "PLAY 3 TIMES",
            [4] = "SCORE\n10 HEADSHOTS",
            [5] = "REACH LEVEL 2",
            [6] = "COLLECT 100\nCOINS",
            [7] = "SHOOT 100\nBULLETS",
            [8] = "PLAY THE GAME\n3 DAYS",
            [9] = "",
        };
        foreach (var outfit in expected)
        {
            GameController.Instance.ShowPopupUnlockItemOutfit(game.Data.GetOutfitsWithId(outfit.Key));
            Assert.Equal(outfit.Value, Text("Description"));
        }
        // After the loop the popup shows outfit 9, whose condition reads 0/1. Outfit 3 then reads
        // 1/3, one play having been counted by the time this game started.
        Assert.Equal("0/1", Text("Condition"));
        GameController.Instance.ShowPopupUnlockItemOutfit(game.Data.GetOutfitsWithId(3));
        Assert.Equal("1/3", Text("Condition"));
        game.Run("click CloseNotification");
        Assert.False(Active("PopupNotification"));
    }

    [Fact]
    public void MissingBossListIsNullAndTheBundledDatabaseIsCopiedOnce()
    {
        var game = new TestGame(null);
        Assert.Null(game.Data.GetBossListWithId(99));
        SetPlayer(game.Data, p => p.Coin = 7);
        // A second DataService opened on the same file name reads the coin value of 7 saved just
        // before. Opening it therefore does not replace the existing database with the bundled
        // copy.
        Assert.Equal(7, new DataService("existing.db").PlayerInfo().Coin);
    }
}
