using M4u;
using UnityEngine;

/// <summary>
/// One row of the plot store (PlotStoreVC): the item and its price in plot integral.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class PlotStoreItemVC : M4uContextMonoBehaviour
{
    public ItemVM Item { get; set; }

    M4uProperty<int> cost = new M4uProperty<int>();
    public int Cost
    {
        get { return cost.Value; }
        set { cost.Value = value; }
    }

    bool inited = false;

    void TryInit()
    {
        if (inited)
            return;
        inited = true;
        Item = new ItemVM();
    }

    public void SetData(string _itemId, int _cost)
    {
        TryInit();
        Item.SetData(_itemId);
        Cost = _cost;
    }
}
