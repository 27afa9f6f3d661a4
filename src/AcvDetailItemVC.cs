/*
 * Shows one achievement in a group's detail list, with its reward button. func_SetData_hx stores
 * the config and its task and looks up the group's statistics slot. func_Refresh_hx compares the
 * achievement's number with the group's claimed-reward counter in the record. From that it chooses
 * a status, a progress color and whether the row is current. The refresh runs again on every task
 * record change. The reward button sends a request and, on success, plays the rewards through
 * rewardRiser.
 */
using System;
using UnityEngine;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class AcvDetailItemVC : M4uContextMonoBehaviour{
    private int groupId;
    private int groupStasticsIdx;
    private class_Config_Achievement_hx.class_Entry_hx cfg;
    private Task task;
    public RewardRiser rewardRiser;

    private M4uProperty<AchievementStatus> status = new M4uProperty<AchievementStatus>();
    public AchievementStatus Status {
        get{ return status.Value; }
        set{ status.Value = value; }
    }

    private M4uProperty<int> id = new M4uProperty<int>();
    public int Id {
        get{ return id.Value; }
        set{ id.Value = value; }
    }

    private M4uProperty<string> name = new M4uProperty<string>();
    public string Name {
        get{ return name.Value; }
        set{ name.Value = value; }
    }

    private M4uProperty<long> progress = new M4uProperty<long>();
    public long Progress {
        get{ return progress.Value; }
        set{ progress.Value = value; }
    }

    private M4uProperty<long> target = new M4uProperty<long>();
    public long Target {
        get{ return target.Value; }
        set{ target.Value = value; }
    }

    private M4uProperty<string> reward = new M4uProperty<string>();
    public string Reward {
        get{ return reward.Value; }
        set{ reward.Value = value; }
    }

    private M4uProperty<Color> progressColor = new M4uProperty<Color>();
    public Color ProgressColor {
        get{ return progressColor.Value; }
        set{ progressColor.Value = value; }
    }

    private M4uProperty<bool> isCurrent = new M4uProperty<bool>();
    public bool IsCurrent {
        get{ return isCurrent.Value; }
        set{ isCurrent.Value = value; }
    }

    void Awake() {
        // Refreshes on every task record change, using the config last passed to func_SetData_hx.
        RecordManager.Inst.onTaskRecordChange += func_Refresh_hx;
    }

    public void func_SetData_hx(int _groupId, class_Config_Achievement_hx.class_Entry_hx _cfg) {
        cfg = _cfg;
        groupId = _groupId;
        // This index into taskMap.SnCountReward is found the same way by AcvGroupVC and
        // AcvDetailVC.
        groupStasticsIdx = ConfigManager.Inst.config_TaskIdxTable.FindIndex(TaskType.Achievement, cfg.type);
        Id = cfg.num;
        Name = cfg.name;
        task = cfg.task;
        Target = task.ConditionValue;
        Reward = makeRewardString();
        // This row may be an item the alloter reused, so items left in the riser from an earlier
        // achievement are destroyed.
        rewardRiser.itemAlloter.ReleaseAllItems();
        func_Refresh_hx();
    }

    private void func_Refresh_hx() {
        // Without a record the bound values keep their previous state.
        if (RecordManager.rec == null)
            return;
        Progress = task.progress;
        // Counter of claimed rewards in this group. Achievements numbered below it are claimed,
        // and the one equal to it is the current one.
        int currentProgress = RecordManager.rec.taskMap.SnCountReward[groupStasticsIdx];
        ProgressColor = Color.white;
        IsCurrent = false;
        // Example with currentProgress 5: Id 3 is RewardReceived, Id 5 is Complete or InProgress
        // depending on its task, and Id 7 is WaitProgress if its task is done, otherwise Disable.
        if (Id < currentProgress) {
            Status = AchievementStatus.RewardReceived;
        }else if (Id > currentProgress) {
            if (task.IsDone()) {
                Status = AchievementStatus.WaitProgress;
            } else {
                Status = AchievementStatus.Disable;
            }
        } else {
            if (task.IsDone()) {
                Status = AchievementStatus.Complete;
                ProgressColor = Color.green;
                IsCurrent = true;
            } else {
                Status = AchievementStatus.InProgress;
                ProgressColor = Color.red;
                IsCurrent = true;
            }
        }
    }

    private string makeRewardString() {
        // Joins rewards as name+number separated by commas; for example, two rewards give "A+10,
        // B+2". One ItemVM is reused for each reward, and an empty reward list gives an empty
        // string.
        string ret = string.Empty;
        ItemVM itemVM = new ItemVM ();
        for (var i = 0; i < cfg.rewards.Count; i++) {
            itemVM.SetData (cfg.rewards [i]);
            ret += string.Format("{0}{1}+{2}", i == 0 ? string.Empty : ", ", itemVM.Name, itemVM.Number);
        }
        return ret;
    }

    public void OnClick_GetReward() {
        TaskHandler handler = new TaskHandler (TaskHandler.Module.reward, (int)TaskType.Achievement, cfg.type, string.Empty, delegate(bool success, object ret) {
            // Only a successful reply shows the rewards and the message; a failure shows nothing
            // here.
            if (success) {
                rewardRiser.ClearItems();
                rewardRiser.AddThings(cfg.rewards);
                rewardRiser.Rise();
                MessageVC.Show("领取成功");
            }
        });
        handler.func_Send_hx();
    }
}
