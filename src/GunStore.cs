/*
 * A SQLite row for a store gun: its name, page, flags, type and sprite path.
 */
using SQLite;

public class GunStore
{
    [PrimaryKey]
    public int Id { get; set; }
    public string Name { get; set; }
    public int PageNum { get; set; }
    public int Active { get; set; }
    public int New { get; set; }
    public int Type { get; set; }
    public string PathSprite { get; set; }
}
