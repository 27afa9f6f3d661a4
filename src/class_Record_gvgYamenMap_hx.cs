using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// Cross-server yamen record (rec.gvgMap); same members as class_Record_YamenMap_hx plus gvg, with its own nested types.
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_gvgYamenMap_hx
{
    /// <summary>
    /// One hero in a yamen fight.
    /// </summary>
    [Hotfix]
    [Serializable]
    public class class_YamenHero_hx
    {
        public int baoji;
        public long hp;
        public float rate;
        public long power;
        /// <summary>
        /// Hp left.
        /// </summary>
        public long less;
        public int levelLimit;
    }

    /// <summary>
    /// The fight under way: the enemy's heroes by hero id and the player's hero (selfInfo).
    /// </summary>
    [Hotfix]
    [Serializable]
    public class class_Battle_hx
    {
        public long score;
        public Dictionary<string, class_YamenHero_hx> heroMap = new Dictionary<string, class_YamenHero_hx>();
        public int heroSn;
        public string name;
        public int attack;
        public int skill;
        public string heroid;
        public class_YamenHero_hx selfInfo;
        /// <summary>
        /// Display order of the enemy heroes (keys of heroMap).
        /// </summary>
        public List<string> outRand = new List<string>();
        public int successive;
    }

    public int green;
    public long score;
    public class_Battle_hx battle;
    public YamenMode yamenMode;
    /// <summary>
    /// Boosts bought, by boost id.
    /// </summary>
    public Dictionary<string, int> store = new Dictionary<string, int>();
    /// <summary>
    /// Heroes sent out.
    /// </summary>
    public List<string> outMap = new List<string>();
    public long end;
    public string initHero_HeroId = string.Empty;
    public string initHero_enemyName = string.Empty;
    /// <summary>
    /// Heroes that have already fought.
    /// </summary>
    public List<string> dareMap = new List<string>();
    public long ranktime;
    public GVG gvg;
}
