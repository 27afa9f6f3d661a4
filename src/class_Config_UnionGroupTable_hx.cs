using System;
using XLua;

/// <summary>
/// Alliance posts (UnionGroup values): name and the contribution a member needs for the post.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_UnionGroupTable_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public UnionGroup group;
        public string name;
        public int gx;
    }

    public class_Entry_hx[] array;

    public class_Entry_hx Find(UnionGroup group)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].group == group)
                return array[i];
        }
        return null;
    }
}
