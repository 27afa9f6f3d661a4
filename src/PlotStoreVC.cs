/*
 * Lists every plot store entry from config with its item and cost, and keeps Score in step with
 * the record's PlotMap.integral. Start builds the list once, sets Score immediately and then
 * subscribes to onRecordChange. OnDestroy removes that handler so the manager does not keep
 * calling into a destroyed component.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class PlotStoreVC : M4u.M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;

    M4u.M4uProperty<int> score = new M4u.M4uProperty<int>();
    public int Score
    {
        get { return score.Value; }
        set { score.Value = value; }
    }

    void Start()
    {
        Refresh();
        OnChange();
        RecordManager.Inst.onRecordChange += OnChange;
    }

    void OnDestroy()
    {
        RecordManager.Inst.onRecordChange -= this.OnChange;
    }
    void Refresh()
    {
        alloter.ResetAllItems();
        var plotStoreCfgs = ConfigManager.Inst.config_PlotStoreTable.array;
        foreach (var cfg in plotStoreCfgs)
        {
            var item = alloter.MakeNewItem();
            var vc = item.GetComponent<PlotStoreItemVC>();

            if (vc != null)
            {
                vc.SetData(cfg.item, cfg.cost);
            }
        }
    }

    void OnChange()
    {
        Score = RecordManager.rec.PlotMap.integral;
    }
}
