using System;
using XLua;

/// <summary>
/// Charge goods: id = the game's product id, payid = the store's product id, pay = price in yuan,
/// normal = gold given.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_IAPTable_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string id;
        public string payid;
        public int pay;
        public int normal;
    }

    public class_Entry_hx[] array;

    public class_Entry_hx Findpayid(string payid)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].payid == payid)
                return array[i];
        }
        return null;
    }

    public class_Entry_hx FindGoods(string id)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].id == id)
                return array[i];
        }
        return null;
    }
}
