/*
 * Shows the list of defense messages. Enabling the component requests them through YamenHandler's
 * defend module, and only when a player record exists. A successful reply is sorted newest first.
 * The newest time is saved to LocalSaveManager and the main yamen component is notified. One list
 * item is then built per message, numbered from 1.
 */
using System.Collections.Generic;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenDefenseMsgVC : MonoBehaviour
{
    public UIItemAlloter alloter;

    void OnEnable()
    {
        this.Refresh();
    }

    void Refresh()
    {
        // Without a record no request is sent, so the list keeps whatever items it already had.
        if (RecordManager.rec == null)
        {
            return;
        }

        new YamenHandler(YamenHandler.Module.defend, string.Empty, string.Empty, string.Empty, string.Empty, (bool success, object retBody) =>
        {
            if (success)
            {
                Dictionary<string, YamenHandler.class_RetBody_DefenseMsg_hx> _msgs = (Dictionary<string, YamenHandler.class_RetBody_DefenseMsg_hx>)retBody;
                this.SetData(_msgs);
            }
        }).func_Send_hx();
    }

    void SetData(Dictionary<string, YamenHandler.class_RetBody_DefenseMsg_hx> msgs)
    {
        YamenDefenseMsgItemVC item = null;
        this.alloter.ResetAllItems();

        // The dictionary keys are dropped; only the message bodies are listed and sorted.
        List<YamenHandler.class_RetBody_DefenseMsg_hx> msgsList = new List<YamenHandler.class_RetBody_DefenseMsg_hx>(msgs.Values);

        if (msgsList.Count > 0)
        {
            // After this sort index 0 holds the largest time, which is why the next line reads
            // element 0.
            msgsList.Sort(this.MsgCompare);

            // The save and the OnChange call happen only for a non-empty reply; an empty reply
            // leaves the stored time untouched.
            LocalSaveManager.Inst.lastDefenseMsgTime = msgsList[0].time;
            CommonObjects.Inst.yamen.Component.main.OnChange();
        }

        // Id is the 1-based position after sorting, so the newest message gets 1.
        int Id = 1;
        foreach (var msg in msgsList)
        {
            GameObject itemGo = this.alloter.MakeNewItem();
            item = itemGo.GetComponent<YamenDefenseMsgItemVC>();
            item.Id = Id;
            item.SetData(msg);
            Id++;
        }        
    }

    /// <summary>
    /// Orders by time, largest first; for example times 5 and 3 return -1, so the message with time
    /// 5 comes first, and equal times return 0.
    /// </summary>
    int MsgCompare(YamenHandler.class_RetBody_DefenseMsg_hx msg1, YamenHandler.class_RetBody_DefenseMsg_hx msg2)
    {
        if (msg1.time > msg2.time)
        {
            return -1;
        }
        else if (msg1.time == msg2.time)
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }

    void OnClick_Challenge()
    {
    }
}
