/*
 * A player's saved progress as one SQLite row keyed by Id: currency, scores, play counts and the
 * current outfit and gun are ints, and the current level is a string.
 */
using SQLite;

public class Player
{
    [PrimaryKey]
    public int Id { get; set; }
    public int Coin { get; set; }
    public int CollectCoin { get; set; }
    public int Score { get; set; }
    public int CurrentBlackList { get; set; }
    public string CurrentLevel { get; set; }
    public int ShootBullets { get; set; }
    public int CurrentOutfits { get; set; }
    public int CurrentGun { get; set; }
    public int HeadShot { get; set; }
    public int PlayCount { get; set; }
    public int DaysPlay { get; set; }
    public int DayCheckin { get; set; }
}
