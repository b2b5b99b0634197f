/*
 * Covers the daily check-in popup, the day-five reward and the boss list's claim and spin flow in
 * Level1. Each test builds a fresh save, changes it through the prepare callback before the scene
 * loads, then drives clicks and waits and checks objects by name and rows in the save.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

public class RewardTests
{
    /// <summary>
    /// A day of the month that is never today: day 5 gives 6, and day 28 gives 28 % 28 + 1 = 1, so
    /// a later day from 29 to 31 gives 2 to 4.
    /// </summary>
    private static int OtherDay => DateTime.Now.Day % 28 + 1;

    [Fact]
    public void DailyCheckinPaysTodaysSlotAndLaterSlotsShowAClock()
    {
        // A fresh save opens the check-in, pays the first slot and is expected to show 50 coins.
        var game = new TestGame("Level1");
        Assert.True(Find("ImgCheckin 0").activeSelf);
        Assert.Equal(1, game.Data.GetListCheckin()[0].Status);
        Assert.Equal(50, game.Data.PlayerInfo().Coin);

        // Today's slot is already paid, so the popup stays closed until it is opened by hand, and
        // the next slot shows a clock instead of its image.
        game = new TestGame("Level1", data =>
        {
            var first = data.GetListCheckin()[0];
            first.Status = 1;
            data.UpdateDailyCheckin(first);
            SetPlayer(data, p => p.DayCheckin = DateTime.Now.Day);
        });
        Assert.False(Active("PopupDailyReward"));
        Find("PopupDailyReward").SetActive(true);
        game.Run("wait 0.1");
        Assert.True(Find("FrameFill").activeSelf);
        Assert.True(Find("ItemCheckin 1").transform.Find("Clock").gameObject.activeSelf);
        Assert.False(Find("ImgCheckin 1").activeSelf);
        Assert.Equal(0, game.Data.PlayerInfo().Coin);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DayFiveUnlocksTheDailyGunOrPays200ThenTheCycleRestarts(bool gunLeft)
    {
        // Slots one to four are paid and the last check-in falls on another day, so day five is
        // due. Gun 7 ends up active either way: if it was still locked, day five unlocks it and no
        // coins are paid; if it was already active, day five pays 200 and shows Day5Coin. All
        // check-in statuses then return to 0.
        var game = new TestGame("Level1", data =>
        {
            foreach (var checkin in data.GetListCheckin().Take(4))
            {
                checkin.Status = 1;
                data.UpdateDailyCheckin(checkin);
            }
            SetPlayer(data, p => p.DayCheckin = OtherDay);
            if (!gunLeft)
            {
                data.ActiveGunWithId(7);
            }
        });

        Assert.True(Active("PopupDailyReward"));
        Assert.Equal(1, game.Data.GetGunWithId(7).Active);
        Assert.Equal(gunLeft ? 0 : 200, game.Data.PlayerInfo().Coin);
        Assert.Equal(!gunLeft, Active("Day5Coin"));
        Assert.All(game.Data.GetListCheckin(), c => Assert.Equal(0, c.Status));
    }

    [Fact]
    public void BossListShowsItsNumberAndDefeatsAndRefusesTheClaimWhileABossStands()
    {
        var game = new TestGame("Level1", Seen);

        game.Run("click BlackList");
        Assert.Equal("LIST NO.01", Text("BlackListText"));
        var item = All("ItemBoss(Clone)").Single();
        Assert.False(item.transform.Find("Defeated").gameObject.activeSelf);
        Assert.Equal("Big Bob", Text(item, "Name"));
        Assert.False(Active("ClaimReward"));
        // The button is invoked directly because it is hidden; while the list's boss is
        // undefeated, no earn-reward popup opens.
        Find("ClaimReward").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.False(Active("PopupEarnReward"));

        // The list number is shown with two digits: Id 12 gives "LIST NO.12", and the first list
        // gives "LIST NO.01".
        Find("PopupBossList").GetComponent<BossListController>().SetBossList(new BossList { Id = 12 });
        Assert.Equal("LIST NO.12", Text("BlackListText"));
        game.Run("click CloseBlackList");
        Assert.False(Active("PopupBossList"));
    }

    [Fact]
    public void DefeatedListPaysItsSpinAndSpinAgainSkipsTheWonItem()
    {
        // No locked outfit is left, so the list's prize is 100 coins and every slot pays coins.
        var game = new TestGame("Level1", data =>
        {
            Seen(data);
            data.BossDefeat(1, 1);
            data.GetAllOutfits().ForEach(outfit => data.ActiveOutfitsWithId(outfit.Id));
        });
        Assert.True(Active("PopupBossList"));
        Assert.True(All("ItemBoss(Clone)").Single().transform.Find("Defeated").gameObject.activeSelf);
        var player = game.Data.PlayerInfo();
        // After the defeat the player is expected on list 2 with a play count of 1.
        Assert.Equal(2, player.CurrentBlackList);
        Assert.Equal(1, player.PlayCount);

        game.Run("click ClaimReward", "wait 9");
        Assert.False(Active("PopupBossList"));
        Assert.True(Active("NoThank"));
        // The item highlighted after the first spin; the second spin must highlight a different
        // one.
        var won = Focused().Single();
        game.Run("click SpinAgain", "wait 8");
        Assert.False(Active("PopupEarnReward"));
        var second = Focused().Single(item => item != won);
        // The amount reads like "+150", so the plus is trimmed before it is compared with the coin
        // total.
        Assert.Equal(int.Parse(Text(second, "Amount").TrimStart('+')), game.Data.PlayerInfo().Coin);

        // A later continue video reaches the game, not the closed reward popup.
        var continued = Listen(DemoObserver.EventID.ContinueGame);
        game.Run("post OnPlayerHit", "wait 0.6", "click Continue", "wait 0.1");
        // Exactly one ContinueGame post proves the continue video reached the game once.
        Assert.Single(continued);
    }

    /// <summary>
    /// A Focus marker whose grandparent is named Container is taken to mark a highlighted item, so
    /// its parent is returned.
    /// </summary>
    private static GameObject[] Focused() => EngineLoop.Objects()
        .Where(go => go.name == "Focus" && go.activeSelf && go.transform.parent.parent != null && go.transform.parent.parent.name == "Container")
        .Select(go => go.transform.parent.gameObject).ToArray();
}
