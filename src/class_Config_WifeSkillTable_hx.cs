using System;
using XLua;

/// <summary>
/// Wife skills: each raises a property (heroPropName) of one hero (influence_hero) by add_hero_sum
/// or by add_hero_rate percent per level, and unlocks at an intimacy.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_WifeSkillTable_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string id;
        public string wife_skill_name;
        public int intimacy;
        public int add_hero_sum;
        public float add_hero_rate;
        public string heroPropName;
        public string influence_hero;

        /// <summary>
        /// Name of the hero the skill acts on, or an empty string when that hero is not in config.
        /// </summary>
        public string heroName
        {
            get
            {
                Config_HeroEntry hero = ConfigManager.Inst.FindHero(influence_hero);
                return hero != null ? hero.member_name : string.Empty;
            }
        }
    }

    public class_Entry_hx[] array;

    public class_Entry_hx Find(string id)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].id == id)
                return array[i];
        }
        return null;
    }
}
