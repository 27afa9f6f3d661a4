/*
 * Shows a dated reward list for the current activity. Enabling refreshes once and subscribes
 * Refresh to record changes, and disabling removes that subscription, so each enable pairs with
 * one handler. Refresh fills the start and end dates from the activity run log and rebuilds one
 * row per daily-charge reward entry for the current loop id.
 */
using System.Collections.Generic;
using UnityEngine;
using M4u;

public class YamenPRankViewVC : M4uContextMonoBehaviour
{
	public enum YMEType
    {
        Person = 0,
        Union = 1
    };

    public UIItemAlloter alloter;

	private M4uProperty<string> startTime = new M4uProperty<string>();
	public string StartTime
	{
		get { return startTime.Value; }
		set { startTime.Value = value; }
	}

	private M4uProperty<string> endTime = new M4uProperty<string>();
	public string EndTime
	{
		get { return endTime.Value; }
		set { endTime.Value = value; }
	}
    private M4uProperty<int> dailyCharge = new M4uProperty<int>();
    public int DailyCharge
    {
        get { return dailyCharge.Value; }
        set { dailyCharge.Value = value; }
    }

    public YMEType type;

	void OnEnable()
    {
        if (GameStateManager.Inst.curGameStateType == GameStateEnum.GSInvalid)
        {
            return;
        }

		Refresh();

		// Added after the first Refresh; OnDisable removes it.
		RecordManager.Inst.onRecordChange += Refresh;
	}

	void OnDisable()
	{
        RecordManager.Inst.onRecordChange -= Refresh;
    }

	public void Refresh()
	{
		if (RecordManager.rec == null)
		{
			return;
		}

		class_Record_ActivityDetail_hx r = null;
		// When the activity id is missing, r stays null, so StartTime and EndTime keep their
		// previous values.
		RecordManager.Inst.activityRunLog.list.TryGetValue(RecordManager.rec.activityMap.activityId, out r);
		if (r != null)
		{
			StartTime = CommonFunctions.MakeDataTimeString(r.start, "mm月dd日");
			EndTime = CommonFunctions.MakeDataTimeString(r.end, "mm月dd日");
		}

        // The current loop id selects which daily-charge reward entries are listed.
        string id = RecordManager.Inst.currentLoopDailyChargeReward;
        List<class_Config_ChargeDayReward_hx.class_Entry_hx> list = ConfigManager.Inst.config_ChargeDayReward.FindById(id);

        // Clears earlier rows so that each record change rebuilds the list instead of appending to
        // it.
        alloter.ResetAllItems();
        for (int i = 0; i < list.Count; i++)
        {
            GameObject entryRootGameObject = alloter.MakeNewItem();

            ChargeReward_DailyChargeItemVC vc = entryRootGameObject.GetComponent<ChargeReward_DailyChargeItemVC>();
            vc.SetData(list[i]);
        }
    }
}
