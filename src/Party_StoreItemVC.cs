/*
 * One item in the party store, built on ItemVC. It can be set from a store record together with
 * its index in the store list, in which case the config entry is looked up by the record's id. It
 * can also be set straight from a config entry. Times shows 1 while the record's status is 0, and
 * 0 otherwise. Buying checks Times and the player's integral against Cost, then sends a buy
 * request with the store index and plays the reward rise on success. UI test mode skips the checks
 * and the request and marks the record bought locally.
 */
using M4u;
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix]
public class Party_StoreItemVC : ItemVC
{

    public RewardRiser rewardRiser;
    class_Config_BanquetStore_hx.class_Entry_hx cfg;
    class_Record_PartyMap_hx.class_StoreItem_hx rec;
    int storeId { get; set; }

    int maxTimes;

    M4uProperty<int> cost = new M4uProperty<int>();
    public int Cost
    {
        get { return cost.Value ; }
        set { cost.Value = value; }
    }

    M4uProperty<int> times = new M4uProperty<int>();
    public int Times
    {
        get { return times.Value; }
        set { times.Value = value; }
    }

    M4uProperty<int> dis = new M4uProperty<int>();
    public int Dis
    {
        get { return dis.Value; }
        set { dis.Value = value; }
    }

    public void SetData(class_Record_PartyMap_hx.class_StoreItem_hx _rec, int _storeId)
    {
        storeId = _storeId;
        rec = _rec;
        cfg = ConfigManager.Inst.config_banquetStore.FindById(rec.id);
        // Integer division, so a per of 85 gives 8. It is set before the config check and so holds
        // even for an unknown id.
        Dis = rec.per / 10;
        if (cfg == null)
        {
            Debug.LogErrorFormat("Invalid party store item id: {0}", rec.id);
            // An unknown id leaves Cost, the item display and Times as they were.
            return;
        }
        base.SetData(cfg.item, 1);

        Cost = cfg.cost;
        Refresh();
    }

    /// <summary>
    /// This overload leaves rec as it was, which is null on a fresh item. In that case Refresh
    /// leaves Times unchanged.
    /// </summary>
    public void SetData(class_Config_BanquetStore_hx.class_Entry_hx _cfg, int _maxTimes)
    {
        maxTimes = _maxTimes;
        cfg = _cfg;
        base.SetData(cfg.item, cfg.number);
        Cost = cfg.cost;
        Refresh();
    }

    protected void OnEnable()
    {
        base.OnEnable();
        Refresh();
    }

    void Refresh()
    {
        if (rec == null)
            return; 
        // Each store entry allows one purchase: status 0 gives 1, and any other value gives 0.
        Times = rec.status == 0 ? 1 : 0;
    }

    public void OnClick_Buy()
    {
        if (GameManager.Inst.UITest)
        {
            DoBuy();
            return;
        }

        if (Times <= 0)
        {
            MessageVC.Show("兑换次数已经用完");
            return;
        }
        // Integral must be at least Cost. For example, 90 against a cost of 100 shows a message
        // and sends nothing.
        if (RecordManager.rec.PartyMap.integral < Cost)
        {
            MessageVC.Show("积分不足");
            return;
        }
        DoBuy();
    }

    void DoBuy()
    {
        if (GameManager.Inst.UITest)
        {
            rec.status = 1;
            Refresh();
            MessageVC.Show("购买成功");
            rewardRiser.ClearItems();
            rewardRiser.AddThing(new ThingGroup(cfg.item, 1));
            rewardRiser.Rise();
            return;
        }

        var extension = new PartyHandler.PostBody.Extension();
        // Only the store index from SetData is sent to identify the item.
        extension.index = storeId;

        Debug.LogError("RecordManager.rec.PartyMap.store[storeId].per:" + RecordManager.rec.PartyMap.store[storeId].per);

        // On success only the reward animation plays. Times is not changed here and updates only
        // when SetData or Refresh sees a new status.
        var handler = new PartyHandler(PartyHandler.Module.buy, extension, (success, retBody) => {
            if (success)
            {
                MessageVC.Show("购买成功");
                rewardRiser.ClearItems();
                rewardRiser.AddThing(new ThingGroup(cfg.item, 1));
                rewardRiser.Rise();
            }
        });
        handler.func_Send_hx();
    }
}
