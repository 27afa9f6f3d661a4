/*
 * Sets three notice flags each time the bar is enabled: one for daily tasks, one for achievements
 * and one for fuli rewards. Each flag comes from scanning configuration tables and player records,
 * and the M4u properties carry it to bound views. The flags are not recomputed while the bar stays
 * enabled.
 */
using DG.Tweening;
using M4u;
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class BottomNavBarVC : M4uContextMonoBehaviour {
    public Button menkeButton;
    public Button itemButton;
    public Button questButton;
    public Button achievementButton;
    public Button shopButton;
    public Button bonusButton;

    private M4uProperty<bool> dailyTaskNotice = new M4uProperty<bool>();
    private M4uProperty<bool> acvNotice = new M4uProperty<bool>();
    private M4uProperty<bool> fuliNotice = new M4uProperty<bool>();

    public bool DailyTaskNotice { get { return dailyTaskNotice.Value; } set { dailyTaskNotice.Value = value; } }
    public bool AcvNotice { get { return acvNotice.Value; } set { acvNotice.Value = value; } }
    public bool FuliNotice { get { return fuliNotice.Value; } set { fuliNotice.Value = value; } }

    private void OnEnable()
    {
        // The daily flag is set when any daily task is complete or any liveness entry qualifies;
        // the || skips the liveness scan once a complete daily task is found.
        DailyTaskNotice = CheckDailyTask() || CheckLiveness();
        AcvNotice = CheckAchievement();
        // Checks the sign-in interval, then whether the first-pay reward is Complete, then whether
        // any VIP reward is available, and stops at the first that holds.
        FuliNotice = DailySignItemVC.CheckDayInterval() || RecordManager.Inst.func_CheckFirstPayFuliAvailable_hx() == TaskStatus.Complete || RecordManager.Inst.func_CheckAnyVipFuliAvailable_hx();
    }

    private bool CheckDailyTask()
    {

        foreach (var daily in ConfigManager.Inst.config_DailyList.array)
        {
            if (daily.GetTaskStatus() == TaskStatus.Complete)
                return true;
        }
        return false;
    }

    private bool CheckLiveness()
    {

        // An entry qualifies when its id is not in the active set and the day's points reach its
        // condition. For example, 60 points against conditions 40 and 80 flags the 40 entry unless
        // that entry is already active.
        foreach (var entry in ConfigManager.Inst.config_LivenessTable.array)
        {
            if (RecordManager.rec.taskMap.DayCountMap.active.Contains(entry.id)) continue;
            if (RecordManager.rec.taskMap.DayCountMap.point < entry.condition) continue;
            return true;
        }
        return false;
    }

    private bool CheckAchievement()
    {

        // Returns true at the first achievement whose status is Complete; an empty table gives
        // false.
        foreach (var entry in ConfigManager.Inst.config_Achievement.array)
        {
            TaskStatus task = entry.GetStatus();
            if (task == TaskStatus.Complete)
            {
                return true;
            }
        }
        return false;
    }
}
