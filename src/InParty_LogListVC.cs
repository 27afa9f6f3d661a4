/*
 * Lists the guests of a party who added something, oldest first, numbering the rows from 1 and
 * showing an empty tip when no entry qualifies.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix]
public class InParty_LogListVC : M4u.M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;

    M4u.M4uProperty<bool> showEmptyTip = new M4u.M4uProperty<bool>();
    public bool ShowEmptyTip
    {
        get { return showEmptyTip.Value; }
        set { showEmptyTip.Value = value; }
    }

    public void SetData(class_Record_PartyInst_hx _rec)
    {
        alloter.ResetAllItems();

        // Sorts a copy, oldest first, so the record's joinMap keeps its seat order.
        var joinMap = new List<class_Record_PartyInst_hx.class_SeatInfo_hx>(_rec.joinMap);
        joinMap.Sort(CompareLog);
        int num = 1;
        bool isEmpty = true;
        for (int i = 0; i < joinMap.Count; i++)
        {
            // Entries with add of zero get no row and use up no number, so the shown numbers stay
            // consecutive.
            if (joinMap[i].add == 0)
                continue;

            var item = alloter.MakeNewItemAndGetComponent<InParty_LogItemVC>();
            item.SetData(num, joinMap[i]);
            isEmpty = false;
            num++;
        }
        ShowEmptyTip = isEmpty;
    }

    /// <summary>
    /// Sorts ascending by time. Equal times return 0, and List.Sort is not stable, so guests with
    /// the same time may appear in either order.
    /// </summary>
    private int CompareLog(class_Record_PartyInst_hx.class_SeatInfo_hx a, class_Record_PartyInst_hx.class_SeatInfo_hx b)
    {
        if (a.time < b.time)
            return -1;
        if (a.time > b.time)
            return 1;
        return 0;
    }

}
