/*
 * Party store panel. While enabled, it listens to the record manager's record-change event. On
 * each change and on enable, it rebuilds one item per store entry and copies the integral, the
 * refresh count, the configured maximum and the countdown to the next automatic refresh. The
 * countdown is also recalculated every frame. A manual refresh asks for confirmation at a gold
 * price that grows with the refreshes used, then sends a store refresh request.
 */
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix]
public class Party_StoreVC : M4u.M4uContextMonoBehaviour {
    public UIItemAlloter alloter;
    M4u.M4uProperty<int> integral = new M4u.M4uProperty<int>();
    public int Integral
    {
        get { return integral.Value; }
        set { integral.Value = value; }
    }

    M4u.M4uProperty<int> times = new M4u.M4uProperty<int>();
    public int Times
    {
        get { return times.Value; }
        set { times.Value = value; }
    }

    M4u.M4uProperty<int> maxTimes = new M4u.M4uProperty<int>();
    public int MaxTimes
    {
        get { return maxTimes.Value; }
        set { maxTimes.Value = value; }
    }

    M4u.M4uProperty<string> countDown = new M4u.M4uProperty<string>();
    public string CountDown
    {
        get { return countDown.Value; }
        set { countDown.Value = value; }
    }

    private void OnEnable()
    {
        RecordManager.Inst.onRecordChange += Refresh;
        Refresh();
    }

    private void OnDisable()
    {
        // Unsubscribing here pairs with OnEnable, so repeated enables do not stack handlers.
        RecordManager.Inst.onRecordChange -= Refresh;
    }

    void Refresh()
    {
        // SetItems checks for a missing record itself, so it runs before the null check below.
        SetItems();
        if (RecordManager.rec == null)
            return;
        Integral = RecordManager.rec.PartyMap.integral;
        Times = RecordManager.rec.PartyMap.rtimes;
        MaxTimes = ConstantConfigManager.Inst.GetValue<int>("DF_PARTY_REFRESH_TIMES");
        UpdateCountdown();
    }

    void SetItems()
    {
        if (RecordManager.rec == null)
            return;
        alloter.ResetAllItems();
        var list = RecordManager.rec.PartyMap.store;
        for (int i = 0; i < list.Count; i++)
        {
            var itemGo = alloter.MakeNewItem();
            var item = itemGo.GetComponent<Party_StoreItemVC>();
            item.SetData(list[i], i);
        }
    }

    // Update is called once per frame
    void Update()
    {
        UpdateCountdown();
    }

    void UpdateCountdown()
    {
        if (RecordManager.rec == null)
            return;
        // The target is the last refresh time plus the configured automatic refresh interval.
        CountDown = CommonFunctions.MakeCountDownStringTo(RecordManager.rec.PartyMap.refresh + ConstantConfigManager.Inst.partyStoreAutoRefreshInterval);
    }

    public void OnClick_Refresh()
    {
        if (GameManager.Inst.UITest)
        {
            // UI test mode only rebuilds the items, with no price and no request.
            SetItems();
            return;
        }

        var price = GetRefreshPrice();

        UseItemSingleVC.Show(ResourceType.gold, price, "刷新", (yes, useNumber) => {
            if (yes)
            {
                DoRefresh();
            }
        });
    }

    void DoRefresh()
    {
        // The reply is ignored. New store contents appear only when Refresh runs again, either
        // from the record-change event or on the next enable.
        var handler = new PartyHandler(PartyHandler.Module.Rstore, new PartyHandler.PostBody.Extension(), (success, retBody) => {
        });
        handler.func_Send_hx();
    }

    int GetRefreshPrice()
    {
        // The price rises by 10 per refresh used. With MaxTimes 5 and Times 3 it is 10 + 2 * 10 =
        // 30, and when Times equals MaxTimes it is 10.
        return 10 + (MaxTimes - Times) * 10;
    }
}
