using System;
using XLua;

/// <summary>
/// The cards of the yamen streak reward: reward 1 = skill exp, 2 = book exp, 3 = the restore item;
/// text describes it.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_YamenRewardTable_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string id;
        public int reward;
        public string text;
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
