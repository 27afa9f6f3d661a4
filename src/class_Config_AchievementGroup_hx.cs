using System;
using UnityEngine;
using XLua;

/// <summary>
/// Achievement groups: one per statistics type; grounp_id is "grounp" and the group number from 1;
/// childNumber = steps in the group.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_AchievementGroup_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public int type;
        public string grounp_id;
        public string icon;
        public int childNumber;
        public string name;

        public Sprite iconTexture { get { return ResourceManager.Inst.LoadSprite(String.Format("texture/achievement/{0}", icon)); } }
    }

    public class_Entry_hx[] array;
}
