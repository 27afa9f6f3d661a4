/*
 * Shows one activity entry as a data-bound card. SetData copies the config's name and icon and the
 * record's start, end and status into bindable properties. The countdown is then recomputed every
 * frame from the record's end time minus the simulated server time. Clicking the card passes the
 * same config and record to the shared activity detail view and shows it. SetData has to run
 * before this component's first Update, because UpdateCountDown reads rec.
 */
using UnityEngine;
using UnityEngine.UI;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ActivityCardVC : M4uContextMonoBehaviour
{
	private class_Config_RAList_hx.class_Entry_hx cfg;
    private class_Record_ActivityDetail_hx rec;

    private M4uProperty<string> activityName = new M4uProperty<string>();
    public string ActivityName
    {
        get { return activityName.Value; }
        set { activityName.Value = value; }
    }

    private M4uProperty<Sprite> iconTexture = new M4uProperty<Sprite>();
    public Sprite IconTexture
    {
        get { return iconTexture.Value; }
        set { iconTexture.Value = value; }
    }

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

    private M4uProperty<string> countDown = new M4uProperty<string>();
    public string CountDown
    {
        get { return countDown.Value; }
        set { countDown.Value = value; }
    }

    private M4uProperty<int> status = new M4uProperty<int>();
    public int Status
    {
        get { return status.Value; }
        set { status.Value = value; }
    }

	public void SetData(class_Config_RAList_hx.class_Entry_hx _cfg, class_Record_ActivityDetail_hx _rec)
	{
		cfg = _cfg;
		rec = _rec;
		ActivityName = cfg.cb_name;
		IconTexture = cfg.iconSprite;
		StartTime = CommonFunctions.MakeDataTimeString(rec.start, "mm月dd日hh点");
		EndTime = CommonFunctions.MakeDataTimeString(rec.end, "mm月dd日hh点");
		Status = rec.status;
		// Fills the countdown at once, so it is set before the next frame's Update.
		UpdateCountDown ();
	}

	void Update()
	{
		UpdateCountDown ();
	}

	void UpdateCountDown()
	{
		// The span goes negative once the end time has passed; what is shown then depends on
		// MakeCountDownString.
		long timeSpan = (rec.end - NetConfigManager.Inst.SimServerTime);

        CountDown = CommonFunctions.MakeCountDownString(timeSpan);
	}

	public void OnClick_GoDetail()
	{
		// The detail view gets its data before it is shown, so it opens with this card's entry.
		CommonObjects.Inst.activity.Component.detail.SetData (cfg, rec);
		CommonFunctions.Show (CommonObjects.Inst.activity.Component.detail.gameObject);
	}
}
