/*
 * Shows one open party that the local player is looking at: its kind, host, guest count, score,
 * time left, its seats and a log of guests. SetData copies a party record into bound properties
 * and rebuilds the seat list and the log, and Update then recomputes the countdown from that same
 * record every frame. Clicking an empty seat checks the player's remaining tries and opens the
 * shared gift picker with a callback. The chosen gift id and the seat index are then sent as a
 * join request. A successful reply feeds the returned record back into SetData and opens the join
 * reward panel.
 */
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix]
public class InPartyVC : M4u.M4uContextMonoBehaviour {
    public UIItemAlloter alloter;

    /// <summary>
    /// Party shown now. It stays null until the first SetData, and Refresh checks for that, so
    /// Update does nothing before a record arrives.
    /// </summary>
    class_Record_PartyInst_hx rec;

    M4u.M4uProperty<string> title = new M4u.M4uProperty<string>();
    public string Title { //影响名字
        get { return title.Value; }
        set { title.Value = value; }
    }

    M4u.M4uProperty<string> hostName = new M4u.M4uProperty<string>();
    public string HostName
    {
        get { return hostName.Value; }
        set { hostName.Value = value; }
    }

    M4u.M4uProperty<int> memberNow = new M4u.M4uProperty<int>();
    public int MemberNow { //成员已有数量
        get { return memberNow.Value; }
        set { memberNow.Value = value; }
    }

    M4u.M4uProperty<int> maxMember = new M4u.M4uProperty<int>();
    public int MaxMember
    {
        get { return maxMember.Value; }
        set { maxMember.Value = value; }
    }

    M4u.M4uProperty<int> score = new M4u.M4uProperty<int>();
    public int Score {
        get { return score.Value; }
        set { score.Value = value; }
    }

    M4u.M4uProperty<string> hostUID = new M4u.M4uProperty<string>();
    public string HostUID
    {
        get { return hostUID.Value; }
        set { hostUID.Value = value; }
    }

    M4u.M4uProperty<string> countDown = new M4u.M4uProperty<string>();
    public string CountDown {
        get { return countDown.Value; }
        set { countDown.Value = value; }
    }
    public InParty_LogListVC logList;

    bool inited;

    void TryInit()
    {
        if (inited)
            return;
        inited = true;
    }

    public void SetData(class_Record_PartyInst_hx _rec)
    {
        TryInit();
        rec = _rec;

        // Only sizes 10 and 50 set a title. Any other value of up leaves whatever Title held from
        // an earlier party.
        if (rec.up == 10)
            Title = TextRes.Get("Party_PartyName_Family", "家宴");
        else if (rec.up == 50)
            Title = TextRes.Get("Party_PartyName_Goverment", "官宴");

        HostName = rec.name;
        MemberNow = rec.joins;
        MaxMember = rec.up;
        Score = rec.score;
        HostUID = rec.uid;

        ShowSeats();
        ShowLog();
        Refresh();
    }

    // Update is called once per frame
    void Update()
    {
        Refresh();
    }

    void Refresh()
    {
        if (rec == null)
            return;
        // The target time is the party's start plus the configured duration, so the string shrinks
        // as Update calls this each frame.
        CountDown = CommonFunctions.MakeCountDownStringTo(rec.time + ConstantConfigManager.Inst.partyDuration);
    }

    private void OnEnable()
    {

    }


    // 试图展示Log
    void ShowLog()
    {
        logList.SetData(rec);
    }

    protected void ShowSeats()
    {
        // The local player may sit only if not already listed among this party's guests and not
        // its host. The same flag is passed to every seat.
        bool canJoin = rec.joinUid.ContainsKey(RecordManager.rec.uid) == false && rec.uid != RecordManager.rec.uid;

        alloter.ResetAllItems();
        for (int i = 0; i < rec.joinMap.Count; i++)
        {
            var itemGo = alloter.MakeNewItem();
            var item = itemGo.GetComponent<InParty_SeatVC>();
            item.SetData(rec.joinMap[i], i, canJoin);
        }
    }

    // 座位被点击了，seatIdx 座位位置
    public void OnClick_TakeSeat(int _seatIdx)
    {
        // A count of zero or less stops here, before the gift picker opens.
        if (RecordManager.rec.PartyMap.times <= 0)
        {
            MessageVC.Show("今日次数已经用完");
            return;
        }
        // The picker keeps this callback and calls it with the chosen gift id, so the seat index
        // reaches the join request through the closure.
        CommonObjects.Inst.partyRoot.Component.partyGift.SetData(_giftId => {
            func_DoTakeSeat_hx(_giftId, _seatIdx);
        });
        CommonFunctions.Show(CommonObjects.Inst.partyRoot.Component.partyGift.gameObject);
    }

    void func_DoTakeSeat_hx(string _giftId, int _seatId)
    {
        var extension = new PartyHandler.PostBody.Extension();
        extension.user_id = rec.uid;
        extension.key = _giftId;
        extension.index = _seatId;

        var handler = new PartyHandler(PartyHandler.Module._join, extension, (success, retBody) => {
            if (success)
            {
                var body = (PartyHandler.RetBody_Join)retBody;
                // The reply's record replaces rec, so the seats, the log and the countdown redraw
                // with the new guest included.
                SetData(body.record.open);
                CommonObjects.Inst.partyRoot.Component.joinReward.SetData(body);
                CommonFunctions.Show(CommonObjects.Inst.partyRoot.Component.joinReward.gameObject);
            }
        });
        handler.func_Send_hx();
    }

    public void OnClick_Back()
    {
        CommonFunctions.Hide(gameObject);
        CommonFunctions.Show(CommonObjects.Inst.partyRoot.Component.main.gameObject);
    }
}
