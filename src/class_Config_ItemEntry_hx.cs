using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

/// <summary>
/// One item. mk_type says what a hero-power item raises (1 all, 2 force, 3 intelligence,
/// 4 political, 5 charm, 6 book exp, 7 skill exp) and mk by how much; heroPropPath is the M4u
/// path of that value under "Hero.". merge lists the materials that make one of this item.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_ItemEntry_hx
{
    public string id;
    public string name;
    public string describe;
    public string icon;
    public ItemType itemType;
    public bool isRandomHeroItem;
    public bool isRandomWifeItem;
    public int mk_type;
    public int mk;
    public string heroPropName;
    public string heroPropPath;
    /// <summary>
    /// The materials one of this item is made from; empty for an item not made from others.
    /// </summary>
    public List<ThingGroup> merge = new List<ThingGroup>();

    public Sprite iconTexture { get { return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.itemIconPath, icon)); } }

    /// <summary>
    /// True when the item is made from materials and the player holds enough of each.
    /// </summary>
    public bool IsMergeEnable()
    {
        if (merge.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < merge.Count; i++)
        {
            if (RecordManager.Inst.func_GetPropsNumber_hx(merge[i].id) < merge[i].number)
            {
                return false;
            }
        }
        return true;
    }
}
