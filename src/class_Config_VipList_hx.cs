using System;
using XLua;

/// <summary>
/// VIP levels from 0: name, charge needed (cost) and the privileges of the level.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_VipList_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public int lv;
        public string name;
        public int cost;
        public int getchild;
        public int tl_up;
        public int jl_up;
        public int luck;
        public int hl_up;
        public int sign;
    }

    public class_Entry_hx[] array;

    public class_Entry_hx Find(int level)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].lv == level)
                return array[i];
        }
        return null;
    }

    /// <summary>
    /// The level's name, or an empty string for a level not in the table.
    /// </summary>
    public string GetNameByLevel(int level)
    {
        class_Entry_hx entry = Find(level);
        return entry != null ? entry.name : string.Empty;
    }
}
