/*
 * Lists the achievements of one group in a scroll view. func_SetData_hx reads the group's
 * claimed-reward counter. It then sorts the group's achievements and fills one AcvDetailItemVC per
 * entry through the alloter. Finally it rebuilds the layout and scrolls to the first entry whose
 * task status is Complete. RecordManager.rec must exist when it is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class AcvDetailVC : MonoBehaviour
{
    public UIItemAlloter alloter;
    public ScrollRect scroll;  
    public LayoutGroup layout;

    private class_Config_AchievementGroup_hx.class_Entry_hx groupCfg;
    private int groupStasticsIdx;
    private int groupProgress;
    private int groupId = -1;
    private static int _testSize = 30;

    public void func_SetData_hx(int _groupId, class_Config_AchievementGroup_hx.class_Entry_hx _groupCfg) {
        groupId = _groupId;
        groupCfg = _groupCfg;
        groupStasticsIdx = ConfigManager.Inst.config_TaskIdxTable.FindIndex(TaskType.Achievement, _groupCfg.type);
        groupProgress = RecordManager.rec.taskMap.SnCountReward[groupStasticsIdx];
        alloter.ResetAllItems();

        GameObject targetGo = null;
        List<class_Config_Achievement_hx.class_Entry_hx> cfgs = ConfigManager.Inst.config_Achievement.FindAcvByType(groupCfg.type);
        // The sort reads groupProgress, so the counter has to be stored first.
        cfgs.Sort(CompareAcv);
        int cfgCount;
        // A group with more than 50 achievements shows only the first 20 after sorting; a group
        // with 50 or fewer shows them all.
        if (cfgs.Count > 50) {
            cfgCount = 20;
        } else {
            cfgCount = cfgs.Count;
        }
        for (int i = 0; i < cfgCount; ++i) {
            GameObject go = alloter.MakeNewItem();
            AcvDetailItemVC vc = go.GetComponent<AcvDetailItemVC>();
            vc.func_SetData_hx(groupId, cfgs[i]);
            if (targetGo == null && cfgs[i].GetStatus() == TaskStatus.Complete) {
                targetGo = go;
            }
        }

        RectTransform layoutTransform = layout.GetComponent<RectTransform>();
        // The layout is rebuilt now so item positions are final before AutoScroll reads targetGo's
        // local position.
        LayoutRebuilder.ForceRebuildLayoutImmediate(layoutTransform);
        if (targetGo != null) {
            AutoScroll(targetGo);
        }
    }


    /// <summary>
    /// Example with groupProgress 3: numbers 1, 2, 3, 4 sort as 3, 4, 1, 2. Entries below the
    /// counter go last, and each part is in ascending num order.
    /// </summary>
    private int CompareAcv(class_Config_Achievement_hx.class_Entry_hx a, class_Config_Achievement_hx.class_Entry_hx b) {
        if (a.num < groupProgress && b.num >= groupProgress)
            return 1;

        if (a.num >= groupProgress && b.num < groupProgress)
            return -1;

        if (a.num < b.num)
            return -1;

        if (a.num > b.num)
            return 1;

        return 0;
    }

    private void AutoScroll(GameObject _go) {
        // Moves the content up by the item's local y so the item lines up with the top of the
        // content. Only the y value comes from the item; x and z stay as they are.
        Vector3 p = scroll.content.localPosition;
        p.y = -_go.transform.localPosition.y;
        scroll.content.localPosition = p;
    }


}
