/*
 * A SQLite row for a boss, keyed by Id.
 */
using SQLite;

public class Boss
{
    [PrimaryKey]
    public int Id { get; set; }
    public string Name { get; set; }
    public string Body1 { get; set; }
    public string Body2 { get; set; }
}
