/*
 * Fills the achievement group list, one AcvGroupVC per group config. The list is filled on the
 * first enable after a record exists. The detail view is hidden on every enable.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class AcvMainVC : MonoBehaviour
{
	public UIItemAlloter alloter;
    public AcvDetailVC detail;

    bool inited = false;

    private void TryInit() {
        if (RecordManager.rec != null && !inited) {
            inited = true;
            InitList();
            // The detail object is switched on during the first fill; OnEnable then hides it
            // again.
            if (!detail.gameObject.activeSelf) {
                detail.gameObject.SetActive(true);
            }
        }
    }

    void OnEnable() {
        TryInit();
        CommonFunctions.Hide (detail.gameObject);
    }

    void InitList() {
        class_Config_AchievementGroup_hx.class_Entry_hx[] cfgs = ConfigManager.Inst.config_AchievementGroup.array;
        alloter.ResetAllItems();
        for (var i = 0; i < cfgs.Length; i++) {
            GameObject go = alloter.MakeNewItem();
            AcvGroupVC vc = go.GetComponent<AcvGroupVC>();
            vc.func_SetData_hx(cfgs[i]);
        }
    }
}
