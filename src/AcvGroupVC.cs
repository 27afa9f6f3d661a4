/*
 * Shows one achievement group tile: icon, name, claimed count against the group's child number,
 * and the current achievement's target and progress. func_SetData_hx derives a zero-based id from
 * the group id string and stores the config. func_Refresh_hx reloads the counts from the record
 * and sets RewardAvailable when the achievement matching the counter has its task done. Once Init
 * has seen a record, the refresh also runs on each task record change. Clicking the tile opens the
 * shared detail view for this group.
 */
using System;
using UnityEngine;
using M4u;
using XLua;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class AcvGroupVC : M4uContextMonoBehaviour {
	private int id;
    private int stasticsIdx;
    private class_Config_AchievementGroup_hx.class_Entry_hx cfg;
    private bool inited = false;
    /// <summary>
    /// One Task is reused across refreshes and reset from each new achievement's condition.
    /// </summary>
    private Task currentTask = new Task();

    private M4uProperty<Sprite> iconTexture = new M4uProperty<Sprite>();
    public Sprite IconTexture {
        get{ return iconTexture.Value; }
        set{ iconTexture.Value = value; }
    }

    private M4uProperty<int> groupTarget = new M4uProperty<int>();
    public int GroupTarget {
        get { return groupTarget.Value; }
        set{ groupTarget.Value = value; }
    }

    private M4uProperty<int> groupProgress = new M4uProperty<int>();
    public int GroupProgress {
        get { return groupProgress.Value; }
        set{ groupProgress.Value = value; }
    }

    private M4uProperty<long> acvTarget = new M4uProperty<long>();
    public long AcvTarget {
        get { return acvTarget.Value; }
        set{ acvTarget.Value = value; }
    }

    private M4uProperty<long> acvProgress = new M4uProperty<long>();
    public long AcvProgress {
        get { return acvProgress.Value; }
        set{ acvProgress.Value = value; }
    }

    private M4uProperty<string> name = new M4uProperty<string>();
    public string Name {
        get{ return name.Value; }
        set{ name.Value = value; }
    }

    private M4uProperty<bool> rewardAvailable = new M4uProperty<bool>();
    public bool RewardAvailable {
        get{ return rewardAvailable.Value; }
        set{ rewardAvailable.Value = value; }
    }

    private void Init(){
        // Subscribes at most once, and only after a record exists. Both func_SetData_hx and
        // func_Refresh_hx call Init, so a record that appears later still gets the subscription.
        if (RecordManager.rec != null && !inited) {
            inited = true;
            RecordManager.Inst.onTaskRecordChange += func_Refresh_hx;
        }
    }

    public void func_SetData_hx(class_Config_AchievementGroup_hx.class_Entry_hx _cfg) {
        Init ();
        string prefix = "grounp";
        // Strips the prefix and parses the rest; for example, "grounp3" gives 3, so id becomes 2.
        // An id shorter than the prefix, or with a non-numeric tail, throws.
        string numString = _cfg.grounp_id.Substring (prefix.Length, _cfg.grounp_id.Length - prefix.Length);
        id = Convert.ToInt32 (numString) - 1;
        cfg = _cfg;
        stasticsIdx = ConfigManager.Inst.config_TaskIdxTable.FindIndex(TaskType.Achievement, cfg.type);
        IconTexture = cfg.iconTexture;
        GroupTarget = cfg.childNumber;
        Name = cfg.name;
        func_Refresh_hx ();
    }

    private void func_Refresh_hx() {
        Init ();
        GroupProgress = RecordManager.rec.taskMap.SnCountReward[stasticsIdx];
        // A counter of 0 means nothing is claimed yet, so the targets are cleared instead of
        // looked up.
        if (GroupProgress == 0) {
            AcvTarget = 0;
            AcvProgress = 0;
            RewardAvailable = false;
            return;
        }

        // Find is passed the counter minus one, so with a counter of 4 it is asked for 3. The
        // target and progress come from a task rebuilt from that entry's condition.
        class_Config_Achievement_hx.class_Entry_hx acvCfg = ConfigManager.Inst.config_Achievement.Find(cfg.type, GroupProgress-1);
        currentTask.SetData(TaskType.Achievement, acvCfg.type, acvCfg.condition);
        AcvTarget = currentTask.ConditionValue;
		AcvProgress = currentTask.progress;
        RewardAvailable = func_CheckReward_hx ();
    }

    public void OnClick() {
        AcvDetailVC vc = CommonObjects.Inst.achievement.Component.detail;
        vc.func_SetData_hx(id, cfg);
        CommonFunctions.Show(vc.gameObject);
    }

    private bool func_CheckReward_hx(){
        // Scans every achievement config. Only entries of this group's type whose num equals the
        // counter are checked, and the first one with a done task returns true.
        foreach (class_Config_Achievement_hx.class_Entry_hx acvCfg in ConfigManager.Inst.config_Achievement.array) {
			if (acvCfg.type != cfg.type)
				continue;
            int groupProgress = GroupProgress;
            if (acvCfg.num < groupProgress)
                continue;
            if (acvCfg.num > groupProgress)
                continue;
            if (acvCfg.task.IsDone()) {
                return true;
            }
        }
        return false;
    }
}
