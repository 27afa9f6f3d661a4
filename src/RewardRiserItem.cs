/*
 * Binds one reward pop-up to view properties. SetData copies a RiseItemDef into ThingName, Number
 * and Type, and resolves a ThingGroup's display name through an ItemVM that is created on first
 * use.
 */
using UnityEngine;
using M4u;
using XLua;

[Hotfix]
public class RewardRiserItem : M4uContextMonoBehaviour
{
    RiseItemDef data;
    bool inited;

    public ItemVM Item { get; set; }

    M4uProperty<string> thingName = new M4uProperty<string>();
    public string ThingName
    {
        get
        {
            return thingName.Value;
        }
        set
        {
            thingName.Value=value;
        }
    }

    M4uProperty<string> number = new M4uProperty<string>();
    public string Number
    {
        get
        {
            return number.Value;
        }
        set
        {
            number.Value=value;
        }
    }

    M4uProperty<RiseItemDef.RiseItemType> type = new M4uProperty<RiseItemDef.RiseItemType>();
    public RiseItemDef.RiseItemType Type
    {
        get
        {
            return type.Value;
        }
        set
        {
            type.Value=value;
        }
    }

    /// <summary>
    /// The ItemVM is created only once, so a pooled item reused for many entries keeps a single
    /// view model.
    /// </summary>
    void TryInit()
    {
        if (!inited)
        {
            inited = true;
            Item = new ItemVM();
        }
    }

    public void SetData(RiseItemDef _data)
    {
        TryInit();

        data = _data;    
        Type = data.type;

        if (Type == RiseItemDef.RiseItemType.ThingGroup)
        {
            // The name comes from the view model after it takes the ThingGroup, so SetData must
            // run before ThingName is read.
            Item.SetData(data.thingGroup);
            ThingName = Item.Name;
            Number = data.thingGroup.number.ToString();
        }
        else if (Type == RiseItemDef.RiseItemType.Text)
        {
            // Text entries bypass Item entirely; Number shows the raw long, so 15 becomes "15".
            ThingName = data.text;
            Number = data.number.ToString();
        }
    }
}
