using System;
using XLua;

/// <summary>
/// The plot store: item sold and its price in plot points (rec.PlotMap.integral).
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_PlotStoreTable_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string item;
        public int cost;
    }

    public class_Entry_hx[] array;
}
