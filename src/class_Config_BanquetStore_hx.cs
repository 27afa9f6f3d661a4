using System;
using XLua;

/// <summary>
/// The feast store: item sold, price in feast points and how many come in one purchase.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_BanquetStore_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string id;
        public string item;
        public int cost;
        public int number;
    }

    public class_Entry_hx[] array;

    public class_Entry_hx FindById(string id)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].id == id)
                return array[i];
        }
        return null;
    }
}
