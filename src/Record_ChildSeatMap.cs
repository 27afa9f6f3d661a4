using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// The nursery seats (rec.chidrenSeatMap): seats by seat id, sn = seats owned. lastUpdateTime is
/// stamped locally when a reply arrives.
/// </summary>
[Hotfix]
[Serializable]
public class Record_ChildSeatMap
{
    [Hotfix]
    [Serializable]
    public class Record_ChildSeat
    {
        public long lastUpdateTime;
    }

    public long lastUpdateTime;
    public int sn;
    public Dictionary<string, Record_ChildSeat> map = new Dictionary<string, Record_ChildSeat>();
}
