/*
 * A SQLite row tying a boss to a boss list, with a defeat value.
 */
using SQLite;

public class BossListDetail
{
    [PrimaryKey]
    public int Id { get; set; }
    public int BossListId { get; set; }
    public int BossId { get; set; }
    public int Defeat { get; set; }
}
