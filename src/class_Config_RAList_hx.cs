using System;
using UnityEngine;
using XLua;

/// <summary>
/// The activities (运营活动): name and icon of each.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_RAList_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string id;
        public string cb_name;
        public string icon;

        public Sprite iconSprite { get { return ResourceManager.Inst.LoadSprite(String.Format("texture/activity/{0}", icon)); } }
    }

    public class_Entry_hx[] array;
}
