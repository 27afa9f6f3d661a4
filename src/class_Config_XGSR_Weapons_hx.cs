using System;
using XLua;

/// <summary>
/// XGSR weapons: the damage one use deals to the boss.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_XGSR_Weapons_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string xgsr_weapon_id;
        public int damage;
    }

    public class_Entry_hx[] array;

    public class_Entry_hx Find(string weaponId)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].xgsr_weapon_id == weaponId)
                return array[i];
        }
        return null;
    }
}
