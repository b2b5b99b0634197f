/*
 * One named setting per SQLite row, keyed by Id, with an int and a string value.
 */
using SQLite;

public class Settings
{
    [PrimaryKey]
    public int Id { get; set; }
    public string Name { get; set; }
    public int ValueInt { get; set; }
    public string ValueString { get; set; }
}
