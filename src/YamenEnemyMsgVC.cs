/*
 * Enemy list panel. On enable it assumes there are no enemies and sends a foe request. A
 * successful reply rebuilds one row per entry, numbered from 1 in the dictionary's enumeration
 * order without sorting, and NoEnemy is set from the reply's count.
 */
using System.Collections.Generic;
using UnityEngine;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenEnemyMsgVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;

    M4uProperty<bool> noEnemy = new M4uProperty<bool>();

    public bool NoEnemy
    {
        get { return noEnemy.Value; }
        set { noEnemy.Value = value; }
    }
    
    void OnEnable()
    {
        // NoEnemy stays true if there is no record or the request fails, because only a successful
        // reply reaches Refresh.
        this.NoEnemy = true;
        this.SendRequest();
    }

    public void SendRequest()
    {
        if (RecordManager.rec == null)
        {
            return;
        }

        new YamenHandler(YamenHandler.Module.foe, string.Empty, string.Empty, string.Empty, string.Empty, (bool success, object retBody) =>
        {
            if (success)
            {
                Dictionary<string, YamenHandler.class_RetBody_EnemyMsg_hx> _msgs = (Dictionary<string, YamenHandler.class_RetBody_EnemyMsg_hx>)retBody;
                this.Refresh(_msgs);
            }
        }).func_Send_hx();
    }

    void Refresh(Dictionary<string, YamenHandler.class_RetBody_EnemyMsg_hx> msgs)
    {
        this.alloter.ResetAllItems();
        
        int Id = 1;
        foreach (var item in msgs)
        {
            GameObject itemGo = this.alloter.MakeNewItem();
            YamenEnemyMsgItemVC emsgItem = itemGo.GetComponent<YamenEnemyMsgItemVC>();
            emsgItem.Id = Id;
            emsgItem.SetData(item.Value);
            Id++;
        }

        // An empty reply leaves no rows and NoEnemy set to true.
        this.NoEnemy = msgs.Count == 0;
    }
}
