using M4u;
using UnityEngine;
using XLua;

/// <summary>
/// One item cell, and the item-detail panel (prefab _Prefabs/_UIRoot/ItemDetail): shows a thing
/// and an amount through its Item view model.
/// </summary>
[Hotfix]
public class ItemVC : M4uContextMonoBehaviour
{
    private ItemVM item;

    public ItemVM Item
    {
        get
        {
            if (item == null)
            {
                item = new ItemVM();
            }
            return item;
        }
    }

    public void SetData(ThingGroup _thing)
    {
        Item.SetData(_thing);
    }

    public void SetData(string _itemId, long _number)
    {
        Item.SetData(new ThingGroup(_itemId, _number));
    }

    /// <summary>
    /// Shown again: the amounts in the record may have changed meanwhile.
    /// </summary>
    protected virtual void OnEnable()
    {
        Item.SetData(new ThingGroup(Item.itemId, Item.Number));
    }
}
