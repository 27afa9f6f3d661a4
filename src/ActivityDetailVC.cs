/*
 * Shows one activity's details through bound M4u properties and keeps its countdown running.
 * SetData copies the name and icon from the config entry and the times and status from the record,
 * then computes the countdown at once. From then on, Update recomputes the countdown every frame
 * from the stored record, so nothing is timed until SetData has been called.
 */
using M4u;
using UnityEngine;
using XLua;

/// <summary>
/// Detail panel of one activity (ActivityVC.detail), opened from an activity card: name, icon,
/// dates, status and the time left.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ActivityDetailVC : M4uContextMonoBehaviour
{
	/// <summary>
	/// Only SetData sets this. While it is null, Update returns early, so the countdown stays empty
	/// until data arrives.
	/// </summary>
	class_Record_ActivityDetail_hx rec;

	M4uProperty<string> activityName = new M4uProperty<string>();
	public string ActivityName { get { return activityName.Value; } set { activityName.Value = value; } }

	M4uProperty<Sprite> iconTexture = new M4uProperty<Sprite>();
	public Sprite IconTexture { get { return iconTexture.Value; } set { iconTexture.Value = value; } }

	M4uProperty<string> startTime = new M4uProperty<string>();
	public string StartTime { get { return startTime.Value; } set { startTime.Value = value; } }

	M4uProperty<string> endTime = new M4uProperty<string>();
	public string EndTime { get { return endTime.Value; } set { endTime.Value = value; } }

	M4uProperty<int> status = new M4uProperty<int>();
	public int Status { get { return status.Value; } set { status.Value = value; } }

	M4uProperty<string> countDown = new M4uProperty<string>();
	public string CountDown { get { return countDown.Value; } set { countDown.Value = value; } }

	public void SetData(class_Config_RAList_hx.class_Entry_hx _cfg, class_Record_ActivityDetail_hx _rec)
	{
		rec = _rec;
		ActivityName = _cfg.cb_name;
		IconTexture = _cfg.iconSprite;
		StartTime = CommonFunctions.MakeDataTimeString(_rec.start, "mm月dd日hh点");
		EndTime = CommonFunctions.MakeDataTimeString(_rec.end, "mm月dd日hh点");
		Status = _rec.status;
		UpdateCountDown();
	}

	void Update()
	{
		if (rec == null)
		{
			return;
		}
		UpdateCountDown();
	}

	/// <summary>
	/// Example: rec.end 1000 and a server time of 400 pass 600 to the formatter. Once the server
	/// time passes the end, the difference is negative.
	/// </summary>
	void UpdateCountDown()
	{
		CountDown = CommonFunctions.MakeCountDownString(rec.end - NetConfigManager.Inst.SimServerTime);
	}
}
