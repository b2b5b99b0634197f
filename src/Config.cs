/*
 * Plain data holders: two records pair a scene object with page, id, active and position numbers,
 * and one record holds a keyed setting value.
 */
using UnityEngine;
using UnityEngine.Networking;

public class GunInfo
{
    public GameObject GunObject;
    public int Page;
    public int Id;
    public int Active;
    public int Position;
}

public class OutfitInfo
{
    public GameObject OutfitObject;
    public int Page;
    public int Id;
    public int Active;
    public int Position;
}

/// <summary>
/// Marked serializable so it can be read from JSON, as MenuPresenter does through JsonHelper.
/// </summary>
[System.Serializable]
public class Config
{
    public int id;
    public string key_name;
    public string string_value;
    public int int_value;
}
