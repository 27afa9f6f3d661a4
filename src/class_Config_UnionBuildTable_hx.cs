using System;
using XLua;

/// <summary>
/// Alliance builds (daily donations): name and the score (wealth, contribution, exp) each brings.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_UnionBuildTable_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string id;
        public string name;
        public int score;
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
