/*
 * Shows the score ranking. On enable, with a record loaded, it requests the rank module's score
 * list and fills both the player's own row, Mine, and one pooled row per ranked entry.
 */
using System;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class PlotScoreLadderVC : M4u.M4uContextMonoBehaviour
{
    public PlotScoreLadderItemVC Mine;

    public UIItemAlloter alloter;


    private void OnEnable()
    {
        if (RecordManager.rec != null)
        {
            RequestLadder();
        }
    }

    void RequestLadder()
    {
        var handler = new PlotHandler(PlotHandler.Module.rank, PlotHandler.Exc.socre, String.Empty, String.Empty, delegate(bool success, object retBody)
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
    /// Mine uses the local record's name but takes its rank and score from ret.extension. As with
    /// the list rows, the 0-based server rank is shown plus one, so 0 displays as 1.
    /// </summary>
    public void RefreshLadder(PlotHandler.RetBody_Rank_Score ret)
    {
        Mine.PlayerName = RecordManager.rec.recordName;
        Mine.Rank = ret.extension.rank + 1;
        Mine.Score = ret.extension.score;

        alloter.ResetAllItems();

        foreach (var entry in ret.rank)
        {
            var item = alloter.MakeNewItem();
            var vc = item.GetComponent<PlotScoreLadderItemVC>();
            if (vc != null)
            {
                vc.PlayerName = entry.recordName;
                vc.Rank = entry.rank + 1;
                vc.Score = entry.score;
            }
        }
    }
}
