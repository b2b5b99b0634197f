/*
 * A SQLite row for a boss list and its reward type.
 */
using SQLite;

public class BossList
{
    [PrimaryKey]
    public int Id { get; set; }
    public int RewardType { get; set; }
}
