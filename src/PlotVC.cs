/*
 * Runs the plot hub screen. Each frame it compares server time with two configured windows, one
 * for the Mongolia fight and one for the Gourdin boss, and sets Status, Title and, while idle, a
 * countdown to the next window. The window bounds are loaded once through TryInit. Entering a
 * fight sends one or two PlotHandler requests and swaps the idle view for the matching child view
 * only after success. InitViews and BackToIdleScreen both return to the idle layout, and when a
 * running window ends, Update shows a notice and resets the views.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class PlotVC : M4u.M4uContextMonoBehaviour
{
    public enum PlotStatus
    {
        Idle,
        Mongolia,
        Gourdin,
    }

    public M4u.M4uProperty<PlotStatus> status = new M4u.M4uProperty<PlotStatus>();
    public M4u.M4uProperty<string> countDown = new M4u.M4uProperty<string>();
    public M4u.M4uProperty<string> title = new M4u.M4uProperty<string>();

    /// <summary>
    /// These are the titles for the two windows. While idle, Title shows the one for the upcoming
    /// window.
    /// </summary>
    public string title_mongolia = "蒙古军来袭";
    public string title_gourdin = "围剿葛二蛋";

    public PlotStatus Status
    {
        get { return status.Value; }
        set { status.Value = value; }
    }

    public string CountDown
    {
        get { return countDown.Value; }
        set { countDown.Value = value; }
    }
    public string Title
    {
        get { return title.Value; }
        set { title.Value = value; }
    }

    public BossFightVC fight;
    public MongoliaVC monglia;
    public GourdinVC gourdin;
    public GameObject idle;
    public PlotLadderVC ladderWindow;
    public PlotStoreVC storeWindow;
    public GourdinRankReportVC gourdinRankReport;

    private bool inited = false;

    long mongoliaStartTime = 0;
    long mongoliaEndTime = 0;

    long gourdinStartTime = 0;
    long gourdinEndTime = 0;

    /// <summary>
    /// UpdateStatus calls this as well, so the window bounds are loaded even if it is called before
    /// OnEnable.
    /// </summary>
    void TryInit()
    {
        if (inited)
            return;
        inited = true;

        InitTimeConfig();
    }

    /// <summary>
    /// Resets to the idle layout with every fight, ladder and store panel hidden, including the
    /// shared battle hero list.
    /// </summary>
    void InitViews()
    {
        CommonFunctions.SetActive(this.fight.gameObject, false);
        CommonFunctions.SetActive(this.monglia.gameObject, false);
        CommonFunctions.SetActive(this.gourdin.gameObject, false);
        CommonFunctions.SetActive(this.idle, true);
        CommonFunctions.SetActive(this.ladderWindow.gameObject, false);
        CommonFunctions.SetActive(this.storeWindow.gameObject, false);

        CommonFunctions.SetActive(CommonObjects.Inst.battleHerolist.Inst, false);
    }

    private void OnEnable()
    {
        TryInit();
        InitViews();
        // The rank report is shown only while the record manager holds a pending
        // gourdinRankReward.
        if (RecordManager.Inst.gourdinRankReward != null)
        {
            this.gourdinRankReport.gameObject.SetActive(true);
        }
        else
        {
            this.gourdinRankReport.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each constant yields a start and an end stamp. UpdateStatus compares them with
    /// SimServerTime_BJ24Hours, and its wrap step adds 24 * 3600, so the values are handled as
    /// seconds within one day.
    /// </summary>
    void InitTimeConfig()
    {
        ConstantConfigManager.Inst.Load2TimeStamps("DF_PLOT_BATTLE_TIME", out mongoliaStartTime, out mongoliaEndTime);
        ConstantConfigManager.Inst.Load2TimeStamps("DF_PLOT_BOSS_TIME", out gourdinStartTime, out gourdinEndTime);

    }

    /// <summary>
    /// Inside a window, with both bounds exclusive, Status names that window. Otherwise Status is
    /// Idle, and the next window is chosen by where now falls relative to the two start times.
    /// </summary>
    public PlotStatus UpdateStatus()
    {
        TryInit();

        var nowTime = NetConfigManager.Inst.SimServerTime_BJ24Hours;

        if (nowTime > mongoliaStartTime && nowTime < mongoliaEndTime)
        {
            Status = PlotStatus.Mongolia;
            Title = title_mongolia;
        }
        else if (nowTime > gourdinStartTime && nowTime < gourdinEndTime)
        {
            Status = PlotStatus.Gourdin;
            Title = title_gourdin;

        }
        else
        {
            Status = PlotStatus.Idle;
            var nextStatus = PlotStatus.Idle;
            // Example with Mongolia starting at 43200 and Gourdin at 72000: at 50000 the next
            // window is Gourdin, while at 80000 or at 10000 it is Mongolia.
            if (mongoliaStartTime < gourdinStartTime)
            {
                if (nowTime > mongoliaStartTime && nowTime <= gourdinStartTime)
                {
                    nextStatus = PlotStatus.Gourdin;
                }
                else
                {
                    nextStatus = PlotStatus.Mongolia;
                }
            }
            else
            {
                if (nowTime > gourdinStartTime && nowTime <= mongoliaStartTime)
                {
                    nextStatus = PlotStatus.Mongolia;
                }
                else
                {
                    nextStatus = PlotStatus.Gourdin;
                }
            }
            Title = (nextStatus == PlotStatus.Mongolia) ? title_mongolia : title_gourdin;
            //under 1day
            long sec = (nextStatus == PlotStatus.Mongolia) ? mongoliaStartTime - nowTime : gourdinStartTime - nowTime;
            // A start time earlier in the day than now means tomorrow. At 80000 with Mongolia at
            // 43200, -36800 plus 86400 gives 49600 seconds.
            if (sec < 0)
            {
                sec += 24 * 3600;
            }
            CountDown = CommonFunctions.MakeCountDownString(sec);

        }

        return Status;
    }


    void Update()
    {
        // Status is read before UpdateStatus changes it, so the notice fires only on the frame
        // when a Mongolia or Gourdin window turns Idle, not on every idle frame.
        var oldStatus = Status;
        var newStatus =  UpdateStatus();

        if (oldStatus != newStatus && newStatus == PlotStatus.Idle)
        {
            ConfirmWindowVC.Show("副本时间已结束", null, ConfirmWindowVC.Style.Yes);
            this.InitViews();
        }

    }

    /// <summary>
    /// Any status other than Mongolia, Idle included, takes the Gourdin path.
    /// </summary>
    public void OnClick_EnterBattle()
    {
        if (Status == PlotStatus.Mongolia)
        {
            EnterMongolia();
        }
        else
        {
            EnterGourdin();
        }
    }

    void EnterMongolia()
    {
        // The Mongolia log is handed to monglia before its view is enabled. If the request fails,
        // the idle view stays.
        var handler = new PlotHandler(PlotHandler.Module.MGJ, PlotHandler.Exc.log, string.Empty, string.Empty, delegate (bool success, object retBody)
        {
            if (success)
            {
                    this.monglia.SetLog((PlotHandler.RetBody_Mongolia_Log)retBody);
                    this.DoEnterMongolia();
            }
        });
        handler.func_Send_hx();
    }

    void EnterGourdin()
    {
        GetBossHP();
    }

    /// <summary>
    /// Gourdin entry chains two requests, boss hp and then log, and shows the view only if both
    /// succeed. Neither reply body is read here.
    /// </summary>
    void GetBossHP()
    {
        var handler = new PlotHandler(PlotHandler.Module.Boss, PlotHandler.Exc.bosshp, string.Empty, string.Empty, delegate (bool success, object retBody)
        {
            if (success)
            {
                GetGourdinLog();
            }
        }); 
        handler.func_Send_hx();
    }

    void GetGourdinLog()
    {
        var handler = new PlotHandler(PlotHandler.Module.Boss, PlotHandler.Exc.log, string.Empty, string.Empty, delegate (bool success, object retBody)
        {
            if (success)
            {
                this.DoEnterGourdin();
            }
        });
        handler.func_Send_hx();
    }

    void DoEnterMongolia()
    {
        this.idle.SetActive(false);
        this.monglia.gameObject.SetActive(true);
    }

    public void BackToIdleScreen()
    {
        CommonFunctions.SetActive(this.idle, true);
        CommonFunctions.SetActive(this.monglia.gameObject, false);
        CommonFunctions.SetActive(this.gourdin.gameObject, false);
        CommonFunctions.SetActive(this.fight.gameObject, false);
    }

    void DoEnterGourdin()
    {
        this.idle.SetActive(false);
        this.gourdin.gameObject.SetActive(true);
    }


    //ladder list
    public void OnClick_Ladder()
    {
        this.ladderWindow.gameObject.SetActive(true);
    }

    public void OnClick_Store()
    {
        this.storeWindow.gameObject.SetActive(true);
    }
}
