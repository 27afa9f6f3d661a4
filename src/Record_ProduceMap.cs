using System;
using XLua;

/// <summary>
/// The production record (reply of enter_produce, rec.produceMap).
/// </summary>
[Hotfix]
[Serializable]
public class Record_ProduceMap
{
    public Record_Produce business = new Record_Produce();
    public Record_Produce agriculture = new Record_Produce();
    public Record_Produce soldiers = new Record_Produce();
    /// <summary>
    /// Most uses a slot can hold.
    /// </summary>
    public int up;
    /// <summary>
    /// Seconds for one use to come back.
    /// </summary>
    public int refresh;

    public void func_SetLastUpdateTime_hx(long time)
    {
        if (business != null)
            business.lastUpdateTime = time;
        if (agriculture != null)
            agriculture.lastUpdateTime = time;
        if (soldiers != null)
            soldiers.lastUpdateTime = time;
    }

    /// <summary>
    /// One-key collection spends every use of every slot: the uses drop to 0 and the refill
    /// countdown starts now.
    /// </summary>
    public void OneKey()
    {
        long now = NetConfigManager.Inst.SimServerTime;
        Record_Produce[] slots = new Record_Produce[] { business, agriculture, soldiers };
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i] != null && slots[i].times > 0)
            {
                slots[i].times = 0;
                slots[i].time = now;
                slots[i].lastUpdateTime = now;
            }
        }
    }
}
