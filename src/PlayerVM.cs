using M4u;
using UnityEngine;
using XLua;

/// <summary>
/// View model of the player, bound as "Player.Name", "Player.Copper", ...: follows the player
/// record through RecordManager.onRecordChange; OnChange may also be called directly.
/// </summary>
[Hotfix]
public class PlayerVM : M4uContext
{
    private M4uProperty<string> name = new M4uProperty<string>();
    private M4uProperty<int> guanzhiLevel = new M4uProperty<int>();
    private M4uProperty<string> levelName = new M4uProperty<string>();
    private M4uProperty<int> vipLevel = new M4uProperty<int>();
    private M4uProperty<long> gold = new M4uProperty<long>();
    private M4uProperty<long> copper = new M4uProperty<long>();
    private M4uProperty<long> food = new M4uProperty<long>();
    private M4uProperty<long> soldier = new M4uProperty<long>();
    private M4uProperty<long> guanzhiExp = new M4uProperty<long>();
    private M4uProperty<long> nextExp = new M4uProperty<long>();

    public string Name
    {
        get { return name.Value; }
        set { name.Value = value; }
    }

    public int GuanzhiLevel
    {
        get { return guanzhiLevel.Value; }
        set { guanzhiLevel.Value = value; }
    }

    /// <summary>
    /// Name of the official level.
    /// </summary>
    public string LevelName
    {
        get { return levelName.Value; }
        set { levelName.Value = value; }
    }

    public int VipLevel
    {
        get { return vipLevel.Value; }
        set { vipLevel.Value = value; }
    }

    public long Gold
    {
        get { return gold.Value; }
        set { gold.Value = value; }
    }

    public long Copper
    {
        get { return copper.Value; }
        set { copper.Value = value; }
    }

    public long Food
    {
        get { return food.Value; }
        set { food.Value = value; }
    }

    public long Soldier
    {
        get { return soldier.Value; }
        set { soldier.Value = value; }
    }

    public long GuanzhiExp
    {
        get { return guanzhiExp.Value; }
        set { guanzhiExp.Value = value; }
    }

    /// <summary>
    /// Experience needed for the next official level (0 when the level is not in the table).
    /// </summary>
    public long NextExp
    {
        get { return nextExp.Value; }
        set { nextExp.Value = value; }
    }

    public PlayerVM()
    {
        OnChange();
        RecordManager.Inst.onRecordChange += OnChange;
    }

    /// <summary>
    /// Copies the record; without a record the values stay as they are.
    /// </summary>
    public void OnChange()
    {
        class_PlayerRecord_Main_hx rec = RecordManager.Inst.playerRecord;
        if (rec == null)
        {
            return;
        }
        Name = rec.recordName;
        GuanzhiLevel = rec.guanzhiLevel;
        VipLevel = rec.vipLevel;
        Gold = rec.gold;
        Copper = rec.copper;
        Food = rec.food;
        Soldier = rec.soldier;
        GuanzhiExp = rec.guanzhiExp;
        Config_PlayerLevelEntry level = ConfigManager.Inst.FindPlayerLevel(rec.guanzhiLevel);
        LevelName = level != null ? level.level_name : string.Empty;
        NextExp = level != null ? level.next_exp : 0;
    }
}
