using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// One feast: its size (up), host (uid, name), guests and their seats, points, start time.
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_PartyInst_hx
{
    /// <summary>
    /// One seat; a free seat is null or has no uid.
    /// </summary>
    [Hotfix]
    [Serializable]
    public class class_SeatInfo_hx
    {
        public string uid;
        public string iconId;
        public string recordName;
        public long time;
        public int add;
    }

    public int up;
    public string uid;
    public string name;
    public int joins;
    public int score;
    public int integral;
    public int foes;
    public long time;
    public List<class_SeatInfo_hx> joinMap = new List<class_SeatInfo_hx>();
    /// <summary>
    /// Uids of the guests who have taken a seat, with their seat index.
    /// </summary>
    public Dictionary<string, int> joinUid = new Dictionary<string, int>();
}
