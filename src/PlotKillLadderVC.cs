/*
 * Shows the kill ranking. Each time the object is enabled with a record loaded, it requests the
 * rank module's kill list and, on success, rebuilds the ladder rows from the reply. It also
 * exposes the first listed player as LastKiller.
 */
using System;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class PlotKillLadderVC : M4u.M4uContextMonoBehaviour
{
    public M4u.M4uProperty<string> lastKiller = new M4u.M4uProperty<string>();

    public UIItemAlloter alloter;

    public string LastKiller
    {
        get { return lastKiller.Value; }
        set { lastKiller.Value = value; }
    }

    private void OnEnable()
    {
        if (RecordManager.rec != null)
        {
            RequestLadder();
        }
    }

    void RequestLadder()
    {
        var handler = new PlotHandler(PlotHandler.Module.rank, PlotHandler.Exc.kill, String.Empty, String.Empty, delegate(bool success, object retBody)
        {
            if (success)
            {
                var body = (PlotHandler.RetBody_Rank_Score)retBody;
                RefreshLadder(body);
            }
        });
        handler.func_Send_hx();

    }

    /// <summary>
    /// Rows are recreated from the pooled alloter on every call, and the 0-based server rank is
    /// shown plus one. LastKiller is cleared first and then set from the first row that has a
    /// PlotKillLadderItemVC, so an empty list leaves it empty.
    /// </summary>
    public void RefreshLadder(PlotHandler.RetBody_Rank_Score ret)
    {
        this.LastKiller = String.Empty;

        alloter.ResetAllItems();

        foreach (var entry in ret.rank)
        {
            var item = alloter.MakeNewItem();
            var vc = item.GetComponent<PlotKillLadderItemVC>();
            if (vc != null)
            {
                vc.PlayerName = entry.recordName;
                vc.Rank = entry.rank + 1;
                vc.KillTime = entry.scoreAsTime;

                if (this.LastKiller == String.Empty)
                {
                    this.LastKiller = vc.PlayerName;
                }
            }
        }
    }
}
