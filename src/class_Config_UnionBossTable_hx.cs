using System;
using XLua;

/// <summary>
/// Alliance bosses: name, level, and the opening price in alliance wealth (cost) or gold.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_UnionBossTable_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string id;
        public string name;
        public int level;
        public int cost;
        public int gold;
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
