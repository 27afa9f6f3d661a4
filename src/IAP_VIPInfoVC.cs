/*
 * View that rebuilds the VIP card list each time it is enabled. It makes one IAP_VIPCardVC for
 * each VipList entry, from index 1 on, whose level does not exceed VIPHelper.GetMaxVisibleLevel().
 */
using M4u;
using UnityEngine;
using UnityEngine.Events;
[XLua.Hotfix]
public class IAP_VIPInfoVC : MonoBehaviour
{
    public UIItemAlloter alloter;

    void OnEnable()
    {
        Refresh();
    }
    void Refresh()
    {
        alloter.ResetAllItems();

        class_Config_VipList_hx.class_Entry_hx[] list = ConfigManager.Inst.config_VipList.array;

        int iShowThrough = VIPHelper.GetMaxVisibleLevel();
        // Starting at 1 leaves the first array entry out.
        for (int i = 1; i < list.Length; i++)
        {
            if (list[i].lv > iShowThrough)
            {
                continue;
            }
            
            var ui = alloter.MakeNewItem();
            var item = ui.GetComponent<IAP_VIPCardVC>();
            item.SetData(list[i].lv);
        }


    }
}
