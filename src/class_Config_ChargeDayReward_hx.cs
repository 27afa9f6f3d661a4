using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// Daily-charge rewards: rows of the same id form one loop; each row gives rewards on a day once
/// charge (yuan) is reached.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_ChargeDayReward_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string id;
        public int day;
        public int charge;
        public List<ThingGroup> rewards = new List<ThingGroup>();
    }

    public class_Entry_hx[] array;

    /// <summary>
    /// The rows of one loop, in table order (an empty list for an unknown id).
    /// </summary>
    public List<class_Entry_hx> FindById(string id)
    {
        List<class_Entry_hx> list = new List<class_Entry_hx>();
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].id == id)
                list.Add(array[i]);
        }
        return list;
    }
}
