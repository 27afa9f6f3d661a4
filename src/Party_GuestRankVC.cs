/*
 * Ranks the visitors stored in the player's party map by score, highest first. Each time the panel
 * is enabled while the game is running, it sends an enter request. On success it rebuilds the
 * ranking from the record and asks the party root whether the party has ended, refreshing the main
 * party panel if so.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix]
public class Party_GuestRankVC : M4u.M4uContextMonoBehaviour {
    public UIItemAlloter alloter;

    M4u.M4uProperty<bool> showEmptyTip = new M4u.M4uProperty<bool>();
    public bool ShowEmptyTip {
        get { return showEmptyTip.Value; }
        set { showEmptyTip.Value = value; }
    }

    private void OnEnable()
    {
        // 在游戏没有走起来的时候，不要发
        if (GameStateManager.Inst.curGameStateType == GameStateEnum.GSInvalid)
            return;

        SendRequest();
    }

    void SendRequest()
    {
        var handler = new PartyHandler(PartyHandler.Module.enter, new PartyHandler.PostBody.Extension(), (success, ret) => {
            if (success)
            {
                ShowRank();
                var partyRoot = CommonObjects.Inst.partyRoot.Component;
                if (partyRoot.CheckPartyEnd())
                    partyRoot.main.Refresh();
            }
        });
        handler.func_Send_hx();
    }

    int CompareVisitor(string a, string b)
    {
        // Both keys come from the same dictionary in ShowRank, so both lookups find their entries.
        // Equal scores return 0 and may end up in either order.
        var entryA = RecordManager.rec.PartyMap.visitor[a];
        var entryB = RecordManager.rec.PartyMap.visitor[b];

        if (entryA.score > entryB.score)
            return -1;
        if (entryA.score < entryB.score)
            return 1;
        return 0;
    }

    void ShowRank()
    {
        alloter.ResetAllItems();

        // 将访客entry转换成列表
        var entryList = new List<string>(RecordManager.rec.PartyMap.visitor.Keys);
        entryList.Sort(CompareVisitor);

        // The tip is decided from the dictionary's count, and rows are still built from the sorted
        // key list below.
        ShowEmptyTip = RecordManager.rec.PartyMap.visitor.Count == 0;

        for (int i = 0; i < entryList.Count; i++)
        {
            var itemGo = alloter.MakeNewItemAndGetComponent<RankEntryVC>();
            // Ranks start at 1. For example, visitors with scores 30, 50 and 10 become rows 1, 2
            // and 3 holding 50, 30 and 10.
            itemGo.SetData(i + 1, entryList[i], RecordManager.rec.PartyMap.visitor[entryList[i]]);
        }
    }
}
