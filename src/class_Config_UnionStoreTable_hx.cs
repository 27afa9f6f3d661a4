using System;
using XLua;

/// <summary>
/// The alliance store: item sold, contribution it costs, alliance level it needs.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_UnionStoreTable_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string id;
        public int level;
        public string item;
        public int cost;
    }

    public class_Entry_hx[] array;
}
