/*
 * A SQLite row for one check-in day, with its status, type and reward.
 */
using SQLite;

public class Checkin
{
    [PrimaryKey]
    public int Id { get; set; }
    public int Status { get; set; }
    public int DayCheckin { get; set; }
    public int Type { get; set; }
    public long Reward { get; set; }
}
