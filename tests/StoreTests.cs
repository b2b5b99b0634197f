/*
 * Drives the gun store popup from Level1 on a save with 215 coins and gun 2 unlocked. It checks
 * the tile names and the slide page each tile sits on. It also checks that a random unlock with
 * too few coins takes nothing, and that tapping an owned tile equips it while a second tap opens
 * its details. Paging changes the random unlock price, and back on the first page the 250-coin
 * unlock spends everything and equips gun 3.
 */
using System.Linq;
using DemoObserver;
using Xunit;
using static TestGame;

public class StoreTests
{
    [Fact]
    public void GunStoreOpensFromTheLevelShowsPagesEquipsPricesAndUnlocksARandomGun()
    {
        var game = new TestGame("Level1", data => { SetPlayer(data, p => { p.CurrentLevel = "Level1"; p.Coin = 215; }); data.ActiveGunWithId(2); });
        Assert.False(Active("PopupGunStore"));
        game.Run("click Store", "wait 0.5");
        // The listener is added after the store opens, so it records only the posts caused by the
        // steps below.
        var enabled = Listen(EventID.EnableGun);
        var tiles = All("ItemGun(Clone)");
        Assert.Equal(new[] { "Pistol", "Revolver", "Shotgun", "BLACKLIST\nREWARD", "BLACKLIST\nREWARD", "BLACKLIST\nREWARD", "DAILY\nREWARD" },
            tiles.Select(t => Text(t, "Name")));
        // Seven tiles over three slides: three on the first page and two on each of the next two.
        Assert.Equal(new[] { "Slide0", "Slide0", "Slide0", "Slide1", "Slide1", "Slide2", "Slide2" }, tiles.Select(t => t.transform.parent.name));

        // Too few coins for the page's locked gun: nothing is taken.
        game.Run("click UnlockRandom", "wait 5");
        Assert.Equal(0, game.Data.GetGunWithId(3).Active);
        Assert.Equal(215, game.Data.PlayerInfo().Coin);
        // The rewarded-coins step is expected to raise 215 to the 250 asserted below.
        game.Run("click RewardedCoins", "wait 1.5");

        // Tile indexes count from zero: tile 2 is the locked Shotgun and posts nothing, and tile 1
        // is Revolver, which is gun 2.
        game.Run("click ItemGun(Clone) 2");
        Assert.Empty(enabled);
        game.Run("click ItemGun(Clone) 1");
        var player = game.Data.PlayerInfo();
        Assert.Equal(2, player.CurrentGun);
        Assert.Equal(250, player.Coin);
        Assert.Equal(1, player.CurrentOutfits);
        Assert.Equal(new[] { "EnableGun 2" }, enabled);
        Assert.False(Active("PopupGunInfo"));
        game.Run("click ItemGun(Clone) 1");
        Assert.True(Active("PopupGunInfo"));
        Assert.Equal("Revolver", Text("GunName"));

        // The price follows the page: four pages on gives 500, two more give 750, and five back
        // return it to 250.
        game.Run("click NextPage", "click NextPage", "click NextPage", "click NextPage");
        Assert.Equal("500", Text("AmountConditionRandom"));
        game.Run("click NextPage", "click NextPage");
        Assert.Equal("750", Text("AmountConditionRandom"));
        game.Run("click PreviousPage", "click PreviousPage", "click PreviousPage", "click PreviousPage", "click PreviousPage");
        Assert.Equal("250", Text("AmountConditionRandom"));

        game.Run("click UnlockRandom", "wait 5");
        Assert.Equal(1, game.Data.GetGunWithId(3).Active);
        player = game.Data.PlayerInfo();
        // The 250 coins are spent down to 0, gun 3 is equipped and the current level is unchanged.
        Assert.Equal(0, player.Coin);
        Assert.Equal(3, player.CurrentGun);
        Assert.Equal("Level1", player.CurrentLevel);
        Assert.Equal("EnableGun 3", enabled.Last());
        Assert.DoesNotContain("Exception", game.Log);
        game.Run("click CloseStore");
        Assert.False(Active("PopupGunStore"));
    }
}
