/*
 * Shows the cross-server event rules from a GVG record passed to SetData. SetData stores the
 * record, copies the get and join flags, formats start and end times and computes the countdown.
 * Update then recomputes the countdown every frame. The two buttons open rank panels on the shared
 * yamen component.
 */
using M4u;
using UnityEngine;

public class YamenRuleVC : M4uContextMonoBehaviour
{
    public M4uProperty<int> score1 = new M4uProperty<int>();
    private M4uProperty<string> startTime = new M4uProperty<string>();
    private M4uProperty<string> endTime = new M4uProperty<string>();
    private M4uProperty<string> countDown = new M4uProperty<string>();
    public M4uProperty<bool> get = new M4uProperty<bool>();
    public M4uProperty<bool> join = new M4uProperty<bool>();

    public int Score1
    {
        get { return score1.Value; }
        set { score1.Value = value; }
    }
    public bool Get
    {
        get { return get.Value; }
        set { get.Value = value; }
    }
    public bool Join
    {
        get { return join.Value; }
        set { join.Value = value; }
    }
    public string StartTime
    {
        get { return startTime.Value; }
        set { startTime.Value = value; }
    }
    public string EndTime
    {
        get { return endTime.Value; }
        set { endTime.Value = value; }
    }
    public string CountDown
    {
        get { return countDown.Value; }
        set { countDown.Value = value; }
    }
    /// <summary>
    /// Stays null until SetData runs, so the countdown stays unset before then.
    /// </summary>
    private GVG gvg;
    public void SetData(GVG _gvg)
    {
        gvg = _gvg;

        Get = gvg.get;
        Join = gvg.join;
        // Start and end are formatted with a pattern that includes month, day and hour.
        StartTime = CommonFunctions.MakeDataTimeString(gvg.start, "mm月dd日hh点");
        EndTime = CommonFunctions.MakeDataTimeString(gvg.end, "mm月dd日hh点");
        UpdateCountDown();
    }


    private void Update()
    {
        UpdateCountDown();
    }
    private void UpdateCountDown()
    {
        if (gvg == null)
        {
            return;
        }
        // For example, an end of 5000 and a server time of 4200 give a gap of 800 for the
        // formatter.
        long gap = gvg.end - NetConfigManager.Inst.SimServerTime;

        CountDown = CommonFunctions.MakeCountDownString(gap);
    }

    /// <summary>
    /// Activates the component's Rank member, while On_ClickRank activates its rank member.
    /// </summary>
    public void On_ClickReward()
    {
        CommonObjects.Inst.yamen.Component.Rank.gameObject.SetActive(true);
    }

    public void On_ClickRank()
    {
        CommonObjects.Inst.yamen.Component.rank.gameObject.SetActive(true);
    }
}
