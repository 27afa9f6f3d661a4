using System;
using UnityEngine;
using XLua;

/// <summary>
/// Yamen fight boosts: type 1 heals (up percent of hp), 2 raises crits, 3 raises attack; paid with
/// cost green points (cost_type 1) or gold (cost_type 2).
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_YamenBoostTable_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string id;
        public string icon;
        public int type;
        public int up;
        public string cost_icon;
        public int cost;
        public int cost_type;

        public Sprite iconTexture { get { return ResourceManager.Inst.LoadSprite(String.Format("texture/yamen/boost/{0}", icon)); } }
        public Sprite costIconSprite { get { return CommonFunctions.GetItemIcon(cost_icon); } }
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
