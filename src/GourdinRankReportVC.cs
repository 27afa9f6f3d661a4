using UnityEngine;

/// <summary>
/// Rank report of the last 围剿葛二蛋 round; PlotVC shows it while RecordManager.Inst.gourdinRankReward is set:
/// the place reached and the items it earned.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GourdinRankReportVC : M4u.M4uContextMonoBehaviour
{
    public M4u.M4uProperty<int> rank = new M4u.M4uProperty<int>();

    public int Rank
    {
        get { return rank.Value; }
        set { rank.Value = value; }
    }

    public UIItemAlloter rewardAlloter;

    private void OnEnable()
    {
        var report = RecordManager.Inst.gourdinRankReward;
        if (report == null)
            return;

        // Server ranks start at 0; shown ranks start at 1.
        Rank = report.rank + 1;
        rewardAlloter.ResetAllItems();
        foreach (var kv in report.props)
        {
            rewardAlloter.MakeNewItemAndGetComponent<ItemVC>().SetData(kv.Key, kv.Value);
        }
    }
}
