using SQLite;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;

public class DataService
{
	private SQLiteConnection _connection;
	string connectionString;
	public DataService(string DatabaseName)
    {
		var dbPath = string.Format(@"{0}/{1}", Application.persistentDataPath, DatabaseName);
        // The bundled database is copied only when no file exists yet, so existing saves are kept
        // and later changes to the bundled copy never reach them.
        if (!File.Exists(dbPath))
        {
			Debug.Log("Database not in Persistent path");
			// if it doesn't ->
			// open StreamingAssets directory and load the db ->

#if UNITY_ANDROID && !UNITY_EDITOR
	        var loadDb = new WWW("jar:file://" + Application.dataPath + "!/assets/" + DatabaseName);  // this is the path to your StreamingAssets in android
			// This loop blocks the calling thread until the read from the packaged assets
			// finishes, so the bytes are complete before they are written out.
			while (!loadDb.isDone) { }

			// then save to Application.persistentDataPath
			File.WriteAllBytes(dbPath, loadDb.bytes);
#else
			// Elsewhere StreamingAssets is a plain folder.
			File.Copy(Path.Combine(Application.streamingAssetsPath, DatabaseName), dbPath);
#endif
            Debug.Log("Database written");

        }
		_connection = new SQLiteConnection(dbPath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
		string url = "jar:file://" + Application.dataPath + "!/assets/" + DatabaseName;
		Debug.Log(url);
    }

	public Settings GetStringWithName(string name)
	{
		return _connection.Table<Settings> ().Where (x => x.Name == name).FirstOrDefault ();
	}

	public void InsertOfReplaceSettings(Settings settings)
	{
		_connection.InsertOrReplace (settings);
	}

	public void RemoveAllSettings()
	{
		_connection.DeleteAll<Settings> ();
	}

	public List<GunStore> GetAllStoresGun()
	{
		return _connection.Table<GunStore> ().ToList ();
	}

	public List<Outfits> GetAllOutfits()
	{
		return _connection.Table<Outfits>().ToList ();
	}

	public Player PlayerInfo()
	{
		// First throws when the Player table is empty, so every player update here needs one saved
		// row.
		return _connection.Table<Player> ().First();
	}

    public void UpdateOutfitsPlayer(int outfitsId)
    {
		var player = PlayerInfo ();
        player.CurrentOutfits = outfitsId;
        _connection.Update(player);
    }

    public void UpdateOutfits(Outfits outfits)
    {
        _connection.Update(outfits);
    }

    public void UpdateGunPlayer(int gunId)
    {
        var player = PlayerInfo();
        player.CurrentGun = gunId;
        _connection.Update(player);
    }

    public void UpdateHighScore(int score)
    {
		var player = PlayerInfo ();
        player.Score = score;
        _connection.Update(player);
    }

    public void UpdatePlayer(Player player)
    {
        _connection.Update(player);
    }

    public List<GunStore> GetGunsPage(int pageCurrent)
    {
        return _connection.Table<GunStore>().Where(x => x.PageNum == pageCurrent).Where(x => x.Active == 0).ToList();
    }

    public void ActiveGunWithId(int id)
    {
		var gun = _connection.Table<GunStore> ().Where (x => x.Id == id).First ();
		gun.Active = 1;
        gun.New = 1;
        _connection.Update(gun);
    }

    public void ActiveOutfitsWithId(int id)
    {
        var outfits = _connection.Table<Outfits>().Where(x => x.Id == id).First();
		outfits.Active = 1;
        outfits.New = 1;
        _connection.Update(outfits);
    }

    public List<Checkin> GetListCheckin()
    {
        return _connection.Table<Checkin>().ToList();
    }

    public void UpdateDailyCheckin(Checkin daily)
    {
        _connection.Update(daily);
    }

    public Boss GetBossWithId(int bossId)
    {
        return _connection.Table<Boss>().Where(x=>x.Id == bossId).First();
    }

    public BossList GetBossListWithId(int bossListId)
    {
		// This returns null instead of throwing when no list has this id.
		if (_connection.Table<BossList> ().Where (x => x.Id == bossListId).Count () > 0)
			return _connection.Table<BossList> ().Where (x => x.Id == bossListId).First ();
		return null;
    }
    public List<BossListDetail> GetBossListDetailWithId(int bossListId)
    {
        return _connection.Table<BossListDetail>().Where(x => x.BossListId == bossListId).ToList();
    }

    public Outfits GetOutfitsWithId(int bossListOutfitOrGunId)
    {
        return _connection.Table<Outfits>().Where(x => x.Id == bossListOutfitOrGunId).First();
    }

    public GunStore GetGunWithId(int bossListOutfitOrGunId)
    {
		return _connection.Table<GunStore>().Where(x => x.Id == bossListOutfitOrGunId).First();
    }

    public List<Outfits> GetAllOutfitsPageDeactive(int page1, int page2, int page3)
    {
        return _connection.Table<Outfits>().Where(x=>x.PageNum == page1 || x.PageNum == page2 || x.PageNum == page3).Where(x=>x.Active == 0).ToList();
    }

    public List<GunStore> GetAllGunsPageDeactive(int page1, int page2, int page3)
    {
        return _connection.Table<GunStore>().Where(x=>x.PageNum == page1 || x.PageNum == page2 || x.PageNum == page3).Where(x=>x.Active == 0).ToList();
    }

    public List<GunStore> GetGunsWithTypeCondition(int type)
    {
		return _connection.Table<GunStore>().Where(x=>x.Type == type).Where(x=>x.Active == 0).ToList();
    }

	/// <summary>
	/// Only locked outfits are returned, so the milestone updaters never touch or re-flag outfits
	/// that are already unlocked.
	/// </summary>
	List<Outfits> GetOutfitsWithTypeCondition(int type)
	{
		return _connection.Table<Outfits>().Where(x=>x.Type == type).Where(x=>x.Active == 0).ToList();
	}

    public GunStore GetDaylyCheckinGun()
    {
		// This returns the first locked type 3 gun, or null once all of them are unlocked.
		if(_connection.Table<GunStore>().Where(x=>x.Type == 3).Where(x=>x.Active == 0).Count() > 0)
			return _connection.Table<GunStore>().Where(x=>x.Type == 3).Where(x=>x.Active == 0).First();
		return null;
    }

    void CheckOutfitsCondition(Outfits outfits)
    {
        // Unlocking happens when progress reaches or passes the target. For example, Condition 10
        // with CurrentCondition 10 unlocks it. New is set so the outfit is flagged as newly
        // gained.
        if(outfits.Condition <= outfits.CurrentCondition)
        {
			outfits.Active = 1;
            outfits.New = 1;
            _connection.Update(outfits);
        }
    }

    public void UpdateUnlockGunNumber()
    {
		int count = _connection.Table<GunStore>().Where(x=>x.Active == 1).Count();
		// One active gun is left out of the count. For example, 4 active guns give a
		// CurrentCondition of 3.
		count--;
		List<Outfits> outfitsList = GetOutfitsWithTypeCondition(1);
		for (int i = 0; i < outfitsList.Count; i++) {
			Outfits outfits = outfitsList[i];
			outfits.CurrentCondition = count;
			_connection.Update(outfits);
			CheckOutfitsCondition(outfits);
		}
    }

    public void UpdateHeadShot(int headShotNum)
    {
        var player = PlayerInfo ();
        player.HeadShot = headShotNum;
        _connection.Update(player);
    }

    public void UpdateHeadShotOutFitsCondition()
    {
        var outfitsList = GetOutfitsWithTypeCondition(3);
        var player = PlayerInfo ();
        for (int i = 0; i < outfitsList.Count; i++)
        {
			Outfits outfits = outfitsList[i];
			outfits.CurrentCondition = player.HeadShot;
			_connection.Update(outfits);
			CheckOutfitsCondition(outfits);
        }
    }

    public void UpdatePlayCount()
    {
        var player = PlayerInfo ();
        // The incremented count is saved before the outfits read it, so both records agree.
        player.PlayCount ++;
        _connection.Update(player);
        var outfitsList = GetOutfitsWithTypeCondition(2);
        for (int i = 0; i < outfitsList.Count; i++)
        {
			Outfits outfits = outfitsList[i];
            outfits.CurrentCondition = player.PlayCount;
            _connection.Update(outfits);
			CheckOutfitsCondition(outfits);
        }
    }

    public void UpdateCurrentLevel(string level)
    {
        var player = PlayerInfo ();
        player.CurrentLevel = level;
        _connection.Update(player);
        var outfitsList = GetOutfitsWithTypeCondition(4);
        for (int i = 0; i < outfitsList.Count; i++)
        {
			// For example, "Level12" gives 12. A name whose remainder is not an integer throws,
			// but only after the player's level has already been saved above, and only when a type
			// 4 outfit is still locked.
			int levelNum = int.Parse(level.Replace("Level", string.Empty));
			Outfits outfits = outfitsList[i];
            outfits.CurrentCondition = levelNum;
            _connection.Update(outfits);
            CheckOutfitsCondition(outfits);
        }
    }

    /// <summary>
    /// This only reads CollectCoin, so the player's coins must be saved before it is called.
    /// </summary>
    public void UpdateCoinCondition()
    {
        var player = PlayerInfo ();
        var outfitsList = GetOutfitsWithTypeCondition(5);
        for (int i = 0; i < outfitsList.Count; i++)
        {
			Outfits outfits = outfitsList[i];
			outfits.CurrentCondition = player.CollectCoin;
			_connection.Update(outfits);
			CheckOutfitsCondition(outfits);
        }

    }

    public void UpdateShootBullets(int bulletNum)
    {
        var player = PlayerInfo ();
        player.ShootBullets = bulletNum;
        _connection.Update(player);
    }

    /// <summary>
    /// This reads ShootBullets as stored, so UpdateShootBullets should run first.
    /// </summary>
    public void UpdateShootBulletsCondition()
    {
		var player = PlayerInfo ();
		var outfitsList = GetOutfitsWithTypeCondition(6);
		for (int i = 0; i < outfitsList.Count; i++)
		{
			Outfits outfits = outfitsList[i];
			outfits.CurrentCondition = player.ShootBullets;
			_connection.Update(outfits);
			CheckOutfitsCondition(outfits);
		}
    }

    public void UpdateDaysPlay()
    {
		var player = PlayerInfo ();
		player.DaysPlay ++;
		_connection.Update(player);
		List<Outfits> outfitsList = GetOutfitsWithTypeCondition(7);
		for (int i = 0; i < outfitsList.Count; i++)
		{
			Outfits outfits = outfitsList[i];
			outfits.CurrentCondition = player.DaysPlay;
			_connection.Update(outfits);
			CheckOutfitsCondition(outfits);
		}
    }

    public void BossDefeat(int bossListId, int bossId)
    {
        // A boss that is not in this list is ignored.
        if(_connection.Table<BossListDetail>().Where(x=>x.BossListId == bossListId).Where(x => x.BossId == bossId).Count() > 0)
        {
			BossListDetail bossDetail = _connection.Table<BossListDetail> ().Where (x => x.BossListId == bossListId).Where (x => x.BossId == bossId).First ();
			bossDetail.Defeat = 1;
			_connection.Update (bossDetail);
        }
    }

	/// <summary>
	/// Each Config is mapped to a Settings row. InsertOrReplace overwrites a row with the same
	/// primary key instead of adding a duplicate.
	/// </summary>
	public void InsertOrReplace(Config config)
	{
		var setting = new Settings ();
		setting.Id = config.id;
		setting.Name = config.key_name;
		setting.ValueInt = config.int_value;
		setting.ValueString = config.string_value;
		_connection.InsertOrReplace (setting);
	}
}
