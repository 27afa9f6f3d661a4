using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// XGSR event templates: the weapons of the event, boss hp, the asset bundles' base name
/// (asset_id) and the rank reward types (rows of config_xgsr_rank_reward).
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_XGSR_Main_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string id;
        public List<string> weaponIds = new List<string>();
        public long boss_hp;
        public string asset_id;
        public string personal_rank_reward;
        public string union_rank_reward;

        /// <summary>
        /// The weapon rows of weaponIds, in the same order. Filled by func_Parse.
        /// </summary>
        public List<class_Config_XGSR_Weapons_hx.class_Entry_hx> weaponCfgs = new List<class_Config_XGSR_Weapons_hx.class_Entry_hx>();

        public void func_Parse(class_Config_XGSR_Weapons_hx weapons)
        {
            weaponCfgs.Clear();
            for (int i = 0; i < weaponIds.Count; i++)
            {
                weaponCfgs.Add(weapons.Find(weaponIds[i]));
            }
        }
    }

    public class_Entry_hx[] array;

    /// <summary>
    /// Needs the weapon table loaded first.
    /// </summary>
    public void func_Parse(class_Config_XGSR_Weapons_hx weapons)
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i].func_Parse(weapons);
        }
    }

    public class_Entry_hx Find(string templateId)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].id == templateId)
                return array[i];
        }
        return null;
    }
}
