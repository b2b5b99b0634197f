/*
 * One outfit as an SQLite table row keyed by Id: its flags and counters are ints, and its two
 * sprite paths are strings.
 */
using SQLite;

public class Outfits
{
    [PrimaryKey]
    public int Id { get; set; }
    public string Name { get; set; }
    public int PageNum { get; set; }
    public int Active { get; set; }
    public int New { get; set; }
    public int Type { get; set; }
    public int Condition { get; set; }
    public int CurrentCondition { get; set; }
    public string PathSprite1 { get; set; }
    public string PathSprite2 { get; set; }
}
