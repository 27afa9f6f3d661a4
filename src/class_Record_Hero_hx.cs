/*
 * Holds one hero's serializable state as plain public fields: int level and exp counters, long
 * power and stat values, and a skill map whose two nested skill records are created with the
 * object, so both are non-null on a new hero.
 */
using System;
using XLua;

/// <summary>
/// One hero of the player (value of rec.heroMap).
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_Hero_hx
{
    [Hotfix]
    [Serializable]
    public class class_Skill_hx
    {
        public int level;
    }

    [Hotfix]
    [Serializable]
    public class class_SkillMap_hx
    {
        public class_Skill_hx debate = new class_Skill_hx();
        public class_Skill_hx learn = new class_Skill_hx();
    }

    public int level;
    public int levelLimit;
    public int talentSn;
    public long fightPower;
    public int bookExp;
    public int skillExp;
    public long property;
    public long force;
    public long intelligence;
    public long political;
    public long charm;
    public class_SkillMap_hx skillMap = new class_SkillMap_hx();
}
