/*
 * Looks up a king title row by id with a scan in row order.
 */
using System;
using XLua;

/// <summary>
/// King titles by id ("king001" ...).
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_KingTable_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string id;
        public string name;
    }

    public class_Entry_hx[] array;

    /// <summary>
    /// The first row with an equal id wins; an id that no row has returns null.
    /// </summary>
    public class_Entry_hx FindEntry(string id)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].id == id)
                return array[i];
        }
        return null;
    }
}
