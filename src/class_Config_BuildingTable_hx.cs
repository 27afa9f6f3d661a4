using System;
using XLua;

/// <summary>
/// Buildings of the visit map: name and the sprite name (bg) of the building in the map.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_BuildingTable_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string id;
        public string name;
        public string bg;
    }

    public class_Entry_hx[] array;

    public class_Entry_hx FindBuilding(string id)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].id == id)
                return array[i];
        }
        return null;
    }
}
