/*
 * Mirrors one production line of the player record (business, agriculture or soldiers, chosen at
 * construction) into bindable properties, and runs a local clock that regenerates its charges. The
 * constructor subscribes to record changes and copies the record at once. Each later change copies
 * it again and resets the baseline time. Update is meant to be called repeatedly: it adds one
 * charge for each Refresh-length period crossed since the previous call, caps the count at Up, and
 * writes a countdown text while no charges remain.
 */
using System;
using M4u;
using UnityEngine;
using XLua;
using Object = UnityEngine.Object;

[Hotfix (HotfixFlag.Stateless)]
public class ProductVM : M4uContext
{
    public M4uProperty<int> sum = new M4uProperty<int>();
    public M4uProperty<int> daySum = new M4uProperty<int>();
    public M4uProperty<int> times = new M4uProperty<int>();
    public M4uProperty<long> time = new M4uProperty<long>();
    public M4uProperty<string> countDown = new M4uProperty<string>();
    public M4uProperty<int> up = new M4uProperty<int>();
    public M4uProperty<int> refresh = new M4uProperty<int>();

    private ProduceType produceType;
    private Record_Produce produceRec;
    private long lastUpdateTime;       //最后一次刷新时间

    /// <summary>
    /// The handler is attached before the first copy. If there is no player record yet, OnChange
    /// returns and the properties keep their defaults until a later change.
    /// </summary>
    public ProductVM(ProduceType type)
    {
        RecordManager.Inst.onRecordChange += OnChange;
        this.produceType = type;
        OnChange();
    }

    public int Sum
    {
        get { return sum.Value; }
        set { sum.Value = value; }
    }

    public int DaySum
    {
        get { return daySum.Value; }
        set { daySum.Value = value; }
    }

    public int Times
    {
        get { return times.Value; }
        set
        {
            times.Value = value;
            // Charges added by Update are written through, so they stay in the cached record entry
            // until the next record change replaces it.
            if (null != produceRec)
            {
                produceRec.times = value;
            }
        }
    }

    public long Time
    {
        get { return time.Value; }
        set { time.Value = value; }
    }

    public string CountDown
    {
        get { return countDown.Value; }
        set { countDown.Value = value; }
    }

    public int Up
    {
        get { return up.Value; }
        set { up.Value = value; }
    }

    public int Refresh
    {
        get { return refresh.Value; }
        set { refresh.Value = value; }
    }
    
    void OnDestroy()
    {
        RecordManager.Inst.onRecordChange -= OnChange;
    }

    public void OnChange()
    {
        class_PlayerRecord_Main_hx rec = RecordManager.Inst.playerRecord;
        if (null == rec) {
            return;
        }

        produceRec = null;
        switch (produceType)
        {
            case ProduceType.business:
                produceRec = rec.produceMap.business;
                break;
            case ProduceType.agriculture:
                produceRec = rec.produceMap.agriculture;
                break;
            case ProduceType.soldiers:
                produceRec = rec.produceMap.soldiers;
                break;
        }
        Sum = produceRec.sum;
        DaySum = produceRec.daySum;
        Times = produceRec.times;
        Time = produceRec.time;
        Up = rec.produceMap.up;
        Refresh = rec.produceMap.refresh;
        // Baseline for Update, so periods that have already passed by this moment are not counted
        // again.
        lastUpdateTime = CommonFunctions.GetTimeStamp(true);
    }

    public void Update()
    {
        long tstamp = NetConfigManager.Inst.SimServerTime;
        // Periods are counted from Time in steps of Refresh, which must not be zero. Example: Time
        // 1000, Refresh 600, now 2500: 1500 % 600 = 300, so nextTime = 2500 - 300 + 600 = 2800 and
        // timeLeft = 300.
        var nextTime = tstamp - (tstamp - Time) % Refresh + Refresh;
        var timeLeft = nextTime - tstamp;
        // Period indexes at the previous call and now. In the example with lastUpdateTime 1900,
        // round1 = 900 / 600 = 1 and round2 = 1500 / 600 = 2, so one charge is added.
        var round1 = (int)((lastUpdateTime - Time) / Refresh);
        var round2 = (int)((tstamp - Time) / Refresh);
        if (round2 > round1 && Times < Up)
        {
            Times += round2 - round1;
            Times = Mathf.Min(Up, Times);
        }
        lastUpdateTime = tstamp;

        // timeLeft counts to the end of the current period counted from Time.
        if (Times <= 0)
        {
            //计算小时、分钟、秒数
            var hour = (int) timeLeft / (60 * 60);
            // Example: timeLeft 3725 gives 1 hour, 125 / 60 = 2 minutes and 5 seconds, shown as
            // 01:02:05.
            var minu = (int) (timeLeft % (60 * 60)) / 60;
            var secs = (int) timeLeft % 60;
            CountDown = string.Format("{0:00}:{1:00}:{2:00}", hour, minu, secs);
        }
    }
}
