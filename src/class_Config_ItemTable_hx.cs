using System;
using XLua;

/// <summary>
/// The item table; ConfigManager serves its rows through FindItem, itemKeys and config_ItemDict.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_ItemTable_hx
{
    public class_Config_ItemEntry_hx[] array;
}
