/*
 * Shows one gift choice from the banquet list config. When clicked, it checks that the player can
 * pay and then passes the entry's id to the callback given by SetData. A gift is paid either in
 * gold or in a config-named item. For item gifts the icon comes from the cost item's view model;
 * for the others it comes from the entry itself. TryInit runs once, on the first SetData. It
 * creates that view model and adds Refresh to a record-manager event, and OnDestroy removes it
 * again.
 */
using M4u;
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix]
public class PartyGiftCardVC : M4uContextMonoBehaviour
{
    bool inited;

    class_Config_BanquetList_hx.class_Entry_hx cfg;
    public ItemVM CostItem { get; set; }

    M4uProperty<Sprite> icon = new M4uProperty<Sprite>();
    public Sprite Icon {
        get { return icon.Value; }
        set { icon.Value = value; }
    }

    M4uProperty<string> name = new M4uProperty<string>();
    public string Name {
        get { return name.Value; }
        set { name.Value = value; }
    }

    M4uProperty<bool> isCostItem = new M4uProperty<bool>();
    public bool IsCostItem {
        get { return isCostItem.Value; }
        set { isCostItem.Value = value; }
    }

    M4uProperty<int> costNum = new M4uProperty<int>();
    public int CostNum {
        get { return costNum.Value; }
        set { costNum.Value = value; }
    }

    M4uProperty<bool> isUsed = new M4uProperty<bool>();
    public bool IsUsed {
        get { return isUsed.Value; }
        set { isUsed.Value = value; }
    }

    M4uProperty<bool> buildable = new M4uProperty<bool>();
    public bool Buildable {
        get { return buildable.Value; }
        set { buildable.Value = value; }
    }

    M4uProperty<int> score = new M4uProperty<int>();
    public int Score
    {
        get { return score.Value; }
        set { score.Value = value; }
    }

    void TryInit()
    {
        if (inited)
            return;
        inited = true;
        CostItem = new ItemVM();
        // Removed in OnDestroy. For a card that was never set up, removing a handler that was
        // never added has no effect.
        RecordManager.Inst.onUnionRecardChange += Refresh;
    }

    void OnDestroy()
    {
        RecordManager.Inst.onUnionRecardChange -= Refresh;
    }

    System.Action<string> callback;
    public void SetData(class_Config_BanquetList_hx.class_Entry_hx _cfg, System.Action<string> _callback)
    {
        TryInit();
        callback = _callback;

        cfg = _cfg;
        Name = cfg.name;
        IsCostItem = cfg.costType == class_Config_BanquetList_hx.class_Entry_hx.CostType.Item;
        CostNum = cfg.costNum;
        Score = cfg.score;

        if (IsCostItem)
        {
            CostItem.SetData(cfg.cost);
            Icon = CostItem.IconTexture;
        }
        else
        {
            Icon = cfg.IconTexture;
        }

        Refresh();
    }

    void Refresh()
    {
        // Both flags are set to true on every call, whatever cfg or the record holds.
        Buildable = true;
        IsUsed = true;
    }

    /// <summary>
    /// Gold gifts check the player's gold and offer the top-up screen; item gifts need their cost
    /// in the item.
    /// </summary>
    public void OnClick_Go()
    {
        // In UI test mode the click does nothing, and the callback is not called.
        if (GameManager.Inst.UITest)
            return;
        // Compares the player's gold with costNum. For example, 80 gold against a cost of 100
        // opens the confirm window, and answering yes switches to the IAP state without choosing
        // the gift.
        if (cfg.costType == class_Config_BanquetList_hx.class_Entry_hx.CostType.Gold && RecordManager.rec.gold < cfg.costNum)
        {
            ConfirmWindowVC.Show(string.Format("{0}不足，是否前往充值", CommonFunctions.GetResName(ResourceType.gold)), (yes) => {
                if (yes)
                {
                    GameStateManager.Inst.ToState(GameStateEnum.IAP);
                }
            }, ConfirmWindowVC.Style.Yes);
            return;
        }
        if (cfg.costType == class_Config_BanquetList_hx.class_Entry_hx.CostType.Item)
        {
            // The item count is read from the record manager by the cost item's id. A shortfall
            // shows a message, and the gift is not chosen.
            if (RecordManager.Inst.func_GetPropsNumber_hx(cfg.cost) < cfg.costNum)
            {
                MessageVC.Show("材料不足");
                return;
            }
        }
        callback(cfg.id);
    }
}
