/*
 * Loads every config table once and answers lookups on their rows. The first read of Inst creates
 * the instance and runs LoadAll. LoadAll reads the tables in a fixed order, gives a second parsing
 * pass to those that need it, and builds an id index over the items. The finders then scan the
 * loaded arrays or use the index, and return null on a miss. A missing table throws from LoadAll,
 * which stops loading at that table.
 */
using System;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;
using XLua;

/// <summary>
/// Loads the config tables on first use, each one a JSON TextAsset of the "config" asset bundle
/// named after the table, and serves their rows.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ConfigManager
{
    /// <summary>
    /// Every table is read from this bundle, and a table's asset name is its table name.
    /// </summary>
    public const string CONFIG_BUNDLE = "config";

    private static ConfigManager _sInst = null;
    /// <summary>
    /// The instance is published before the tables load, because parsing the hero table looks
    /// books up through it.
    /// </summary>
    public static ConfigManager Inst
    {
        get
        {
            // Creation and loading happen together on the first read; later reads only return the
            // stored instance.
            if (_sInst == null)
            {
                _sInst = new ConfigManager();
                _sInst.LoadAll();
            }
            return _sInst;
        }
    }

    #region Tables
    /// <summary>
    /// Both the Config_ tables and the class_..._hx tables are filled by LoadTable. Only those
    /// given a func_Parse call in LoadAll get a second pass after loading.
    /// </summary>
    public Config_HeroBookTable config_HeroBookTable;
    public Config_HeroTable config_HeroTable;
    public Config_HeroSkillLevelTable config_HeroSkillLevelTable;
    public Config_RoleTable config_RoleTable;
    public Config_PlayerLevelTable config_PlayerLevelTable;
    public Config_TutorEntry config_TutorTable;

    public class_Config_ItemTable_hx config_ItemTable;
    /// <summary>
    /// Index over the item rows, built in LoadAll. Each row is stored under its id, so FindItem is
    /// a dictionary lookup rather than a scan.
    /// </summary>
    public Dictionary<string, class_Config_ItemEntry_hx> config_ItemDict = new Dictionary<string, class_Config_ItemEntry_hx>();
    /// <summary>
    /// Item ids in table order, one per row. A repeated id appears here twice, while the dictionary
    /// keeps only its last row.
    /// </summary>
    public List<string> itemKeys = new List<string>();

    public class_Config_IAPTable_hx config_IAPTable;
    public class_Config_KingTable_hx config_KingTable;
    public class_Config_VipList_hx config_VipList;
    public class_Config_GodSign_hx config_GodSign;
    public class_Config_WifeTable_hx config_WifeTable;
    public class_Config_WifeSkillTable_hx config_WifeSkillTable;
    public class_Config_WifeSkillLevelTable_hx config_WifeSkillLevelTable;
    public class_Config_BuildingTable_hx config_buildingTable;
    public class_Config_VisitTable_hx config_visitTable;
    public class_Config_PrisonerTable_hx config_PrisonerTable;
    public class_Config_YamenBoostTable_hx config_YamenBoostTable;
    public class_Config_Yamen_hx config_YamenReward;
    public class_Config_YamenRewardTable_hx config_YamenRewardTable;
    public class_Config_YamenRankList_hx config_YamenRankList;
    public class_Config_LevelLimitTable_hx config_LevelLimitTable;
    public class_Config_ChargeDayReward_hx config_ChargeDayReward;
    public class_Config_RAList_hx config_RAList;
    public class_Config_BanquetList_hx config_banquetList;
    public class_Config_BanquetStore_hx config_banquetStore;
    public class_Config_UnionStoreTable_hx config_UnionStoreTable;
    public class_Config_UnionBuildTable_hx config_UnionBuildTable;
    public class_Config_UnionBossTable_hx config_UnionBossTable;
    public class_Config_UnionGroupTable_hx config_UnionGroupTable;
    public class_Config_PlotNoonTable_hx config_PlotNoonTable;
    public class_Config_PlotStoreTable_hx config_PlotStoreTable;
    public class_Config_Achievement_hx config_Achievement;
    public class_Config_AchievementGroup_hx config_AchievementGroup;
    public class_Config_TaskIdxTable_hx config_TaskIdxTable;
    public class_Config_DailyList_hx config_DailyList;
    public class_Config_LivenessTable_hx config_LivenessTable;
    public class_Config_Predict_hx config_Predict;
    public class_Config_XGSR_Weapons_hx config_xgsr_weapons;
    public class_Config_XGSR_Main_hx config_xgsr_main;
    public class_Config_RankList_hx config_xgsr_rank_reward;
    public class_Config_XGSR_TokenExchange_hx config_xgsr_token_exchange;
    #endregion

    private void LoadAll()
    {
        // Books before heroes: a hero's talent is summed from its books.
        config_HeroBookTable = LoadTable<Config_HeroBookTable>("HeroBookTable");
        config_HeroTable = LoadTable<Config_HeroTable>("HeroTable");
        // func_Parse runs right after each table that needs it is loaded, before any later table
        // that might read it.
        config_HeroTable.func_Parse();
        config_HeroSkillLevelTable = LoadTable<Config_HeroSkillLevelTable>("HeroSkillLevelTable");
        config_RoleTable = LoadTable<Config_RoleTable>("RoleTable");
        config_RoleTable.func_Parse();
        config_PlayerLevelTable = LoadTable<Config_PlayerLevelTable>("PlayerLevelTable");
        config_PlayerLevelTable.func_Parse();
        config_TutorTable = LoadTable<Config_TutorEntry>("TutorTable");

        // Items get no func_Parse; the loop below indexes them instead.
        config_ItemTable = LoadTable<class_Config_ItemTable_hx>("ItemTable");
        // Clearing first keeps the index and the key list from carrying rows from an earlier fill.
        config_ItemDict.Clear();
        itemKeys.Clear();
        for (int i = 0; i < config_ItemTable.array.Length; i++)
        {
            class_Config_ItemEntry_hx item = config_ItemTable.array[i];
            // Assigning through the indexer instead of Add means a repeated id replaces the
            // earlier row rather than throwing.
            config_ItemDict[item.id] = item;
            itemKeys.Add(item.id);
        }

        config_IAPTable = LoadTable<class_Config_IAPTable_hx>("IAPTable");
        config_KingTable = LoadTable<class_Config_KingTable_hx>("KingTable");
        config_VipList = LoadTable<class_Config_VipList_hx>("VipList");
        config_GodSign = LoadTable<class_Config_GodSign_hx>("GodSign");
        config_WifeTable = LoadTable<class_Config_WifeTable_hx>("WifeTable");
        config_WifeSkillTable = LoadTable<class_Config_WifeSkillTable_hx>("WifeSkillTable");
        config_WifeSkillLevelTable = LoadTable<class_Config_WifeSkillLevelTable_hx>("WifeSkillLevelTable");
        config_buildingTable = LoadTable<class_Config_BuildingTable_hx>("BuildingTable");
        config_visitTable = LoadTable<class_Config_VisitTable_hx>("VisitTable");
        config_PrisonerTable = LoadTable<class_Config_PrisonerTable_hx>("PrisonerTable");
        config_YamenBoostTable = LoadTable<class_Config_YamenBoostTable_hx>("YamenBoostTable");
        config_YamenReward = LoadTable<class_Config_Yamen_hx>("YamenReward");
        config_YamenRewardTable = LoadTable<class_Config_YamenRewardTable_hx>("YamenRewardTable");
        config_YamenRankList = LoadTable<class_Config_YamenRankList_hx>("YamenRankList");
        config_LevelLimitTable = LoadTable<class_Config_LevelLimitTable_hx>("LevelLimitTable");
        config_ChargeDayReward = LoadTable<class_Config_ChargeDayReward_hx>("ChargeDayReward");
        config_RAList = LoadTable<class_Config_RAList_hx>("RAList");
        config_banquetList = LoadTable<class_Config_BanquetList_hx>("BanquetList");
        config_banquetStore = LoadTable<class_Config_BanquetStore_hx>("BanquetStore");
        config_UnionStoreTable = LoadTable<class_Config_UnionStoreTable_hx>("UnionStoreTable");
        config_UnionBuildTable = LoadTable<class_Config_UnionBuildTable_hx>("UnionBuildTable");
        config_UnionBossTable = LoadTable<class_Config_UnionBossTable_hx>("UnionBossTable");
        config_UnionGroupTable = LoadTable<class_Config_UnionGroupTable_hx>("UnionGroupTable");
        config_PlotNoonTable = LoadTable<class_Config_PlotNoonTable_hx>("PlotNoonTable");
        config_PlotStoreTable = LoadTable<class_Config_PlotStoreTable_hx>("PlotStoreTable");
        config_TaskIdxTable = LoadTable<class_Config_TaskIdxTable_hx>("TaskIdxTable");
        config_Achievement = LoadTable<class_Config_Achievement_hx>("Achievement");
        config_AchievementGroup = LoadTable<class_Config_AchievementGroup_hx>("AchievementGroup");
        config_DailyList = LoadTable<class_Config_DailyList_hx>("DailyList");
        config_LivenessTable = LoadTable<class_Config_LivenessTable_hx>("LivenessTable");
        config_Predict = LoadTable<class_Config_Predict_hx>("Predict");
        // Weapons before the event templates: a template lists its weapons' rows.
        config_xgsr_weapons = LoadTable<class_Config_XGSR_Weapons_hx>("XGSRWeapons");
        config_xgsr_main = LoadTable<class_Config_XGSR_Main_hx>("XGSRMain");
        // The event template table is parsed with the weapons table passed in, which is why
        // weapons are loaded just before it.
        config_xgsr_main.func_Parse(config_xgsr_weapons);
        config_xgsr_rank_reward = LoadTable<class_Config_RankList_hx>("XGSRRankReward");
        config_xgsr_rank_reward.func_Parse();
        config_xgsr_token_exchange = LoadTable<class_Config_XGSR_TokenExchange_hx>("XGSRTokenExchange");
    }

    /// <summary>
    /// Reads one table from the config bundle. A table missing from the bundle stops the load
    /// with its name.
    /// </summary>
    private T LoadTable<T>(string tableName)
    {
        // The "as" cast gives null both for a missing asset and for an asset that is not a
        // TextAsset, so both cases throw below.
        TextAsset text = AssetBundleManager.LoadAssetSync(CONFIG_BUNDLE, tableName) as TextAsset;
        if (text == null)
        {
            // The message names both the table and the bundle, so a failed first read of Inst
            // shows which asset is absent.
            throw new InvalidOperationException(String.Format("config table {0} is missing from bundle {1}", tableName, CONFIG_BUNDLE));
        }
        // JsonUtility fills the fields of a new T from the JSON object by field name. For tables
        // like those shown here, the rows land in their array field.
        return JsonUtility.FromJson<T>(text.text);
    }

    #region Finders (null when absent)
    /// <summary>
    /// Each finder scans in row order and returns the first match, so with duplicate ids the
    /// earliest row wins. Each one relies on its table being loaded, which Inst ensures before
    /// returning.
    /// </summary>
    public Config_HeroBookEntry FindBook(string bookId)
    {
        Config_HeroBookEntry[] array = config_HeroBookTable.array;
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].book_id == bookId)
                return array[i];
        }
        return null;
    }

    public Config_HeroEntry FindHero(string heroId)
    {
        Config_HeroEntry[] array = config_HeroTable.array;
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].member_id == heroId)
                return array[i];
        }
        return null;
    }

    /// <summary>
    /// Example: with rows for levels 1, 2 and 3, asking for level 4 or 0 returns null.
    /// </summary>
    public Config_HeroSkillLevelEntry FindHeroSkillLevel(int level)
    {
        Config_HeroSkillLevelEntry[] array = config_HeroSkillLevelTable.array;
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].level == level)
                return array[i];
        }
        return null;
    }

    public Config_RoleEntry FindRole(string roleId)
    {
        Config_RoleEntry[] array = config_RoleTable.array;
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].role_id == roleId)
                return array[i];
        }
        return null;
    }

    /// <summary>
    /// player_level must match exactly; a level past the table's last row returns null.
    /// </summary>
    public Config_PlayerLevelEntry FindPlayerLevel(int level)
    {
        Config_PlayerLevelEntry[] array = config_PlayerLevelTable.array;
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].player_level == level)
                return array[i];
        }
        return null;
    }

    public class_Config_ItemEntry_hx FindItem(string itemId)
    {
        class_Config_ItemEntry_hx item = null;
        // Dictionary.TryGetValue throws on a null key, so a null id skips the lookup and returns
        // null. On a miss, TryGetValue also leaves item null.
        if (itemId != null)
        {
            config_ItemDict.TryGetValue(itemId, out item);
        }
        return item;
    }

    public class_Config_WifeTable_hx.class_Entry_hx FindWife(string wifeId)
    {
        // The wife, wife-skill and prisoner lookups go to each table's own Find, and that table
        // decides what a miss returns.
        return config_WifeTable.Find(wifeId);
    }

    public class_Config_WifeSkillTable_hx.class_Entry_hx FindWifeSkill(string skillId)
    {
        return config_WifeSkillTable.Find(skillId);
    }

    public class_Config_PrisonerTable_hx.class_Entry_hx FindPrisoner(string prisonerId)
    {
        return config_PrisonerTable.Find(prisonerId);
    }

    /// <summary>
    /// The post's name, or an empty string for a value not in the table.
    /// </summary>
    public string GetUnionGroupName(UnionGroup group)
    {
        // Both union-group getters look the post up again on each call rather than caching it.
        class_Config_UnionGroupTable_hx.class_Entry_hx entry = config_UnionGroupTable.Find(group);
        return entry != null ? entry.name : string.Empty;
    }

    /// <summary>
    /// Contribution a member needs for the post; 0 for a value not in the table.
    /// </summary>
    public int GetUnionGroupGXRequired(UnionGroup group)
    {
        class_Config_UnionGroupTable_hx.class_Entry_hx entry = config_UnionGroupTable.Find(group);
        return entry != null ? entry.gx : 0;
    }
    #endregion
}
