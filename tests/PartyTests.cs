/*
 * Drives the feast screen end to end against the fixture's scripted server. Each test logs in and
 * queues the replies its clicks will need with game.Reply before it clicks. It then enters the
 * Party state and reads the views. LogIn records where the test's own requests begin in
 * game.Server.Received, so Body only sees requests sent after login. Map and Feast build the JSON
 * records those replies carry. Both are stamped with the current time, so every countdown starts
 * full.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

[Collection("game")]
public class PartyTests
{
    readonly GameFixture game;

    public PartyTests(GameFixture fixture)
    {
        game = fixture;
    }

    /// <summary>
    /// Read on every call, so each record carries the time it was built. The countdown patterns
    /// below allow up to ten seconds to pass after that.
    /// </summary>
    static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

    // Three joins left, 250 points, two store slots (the second sold), three store refreshes left.
    static string Map(string more = "")
    {
        // refresh is now, so the store countdown starts at its full two hours. more is spliced in
        // before the closing brace, so it must begin with a comma.
        return "{\"times\": 3, \"integral\": 250, \"rtimes\": 3, \"refresh\": " + Now + ", \"store\": [{\"id\": \"store01\", \"per\": 85},"
            + " {\"id\": \"store02\", \"per\": 100, \"status\": 1}]" + more + "}";
    }

    // A family feast of host h1 that started now: Gu sits on seat 0, seats 1 and 2 are free.
    static string Feast
    {
        get
        {
            // joinUid maps g1 to seat index 0, matching the first joinMap entry. The two empty
            // objects become the free seats. time is now, so about 24 hours are left.
            return "{\"up\": 10, \"uid\": \"h1\", \"name\": \"Host\", \"joins\": 1, \"score\": 30, \"time\": " + Now + ","
                + " \"joinMap\": [{\"uid\": \"g1\", \"recordName\": \"Gu\", \"time\": 5, \"add\": 10}, {}, {}], \"joinUid\": {\"g1\": 0}}";
        }
    }

    static PartyRootVC Root { get { return CommonObjects.Inst.partyRoot.Component; } }

    static string Message { get { return CommonObjects.Inst.message.Component.Message; } }

    /// <summary>
    /// Count of requests already received when login finished; Body skips past them.
    /// </summary>
    int start;

    string Body(string module)
    {
        // Last takes the newest body when a module was sent more than once. Last throws if no such
        // request was sent after login.
        return game.Server.Received.Skip(start).Last(r => r.Route == "party" && r.Module == module).Body;
    }

    void LogIn(string more = "")
    {
        game.LogIn("{\"uid\": \"u1\", \"guanzhiLevel\": 5, \"gold\": 50" + more + "}");
        // Taken after the login's own requests, so those never match Body.
        start = game.Server.Received.Count;
        // Cleared so a message assertion can only pass on a message raised after login.
        CommonObjects.Inst.message.Component.Message = null;
    }

    // Logs in and enters the feast screen with that feast record.
    PartyRootVC Open(string partyMap, string more = "")
    {
        LogIn(more);
        // Queued before Enter, whose result depends on this reply, as
        // AFailedEntryReportsFalseAndKeepsTheRecord shows.
        game.Reply("party.enter", 1000, "{\"PartyMap\": " + partyMap + "}");
        Assert.True(GameFixture.Enter(GameStateEnum.Party));
        // The guest ranking's own request on opening is answered.
        Party_GuestRankVC rank = Part<Party_GuestRankVC>();
        // ShowEmptyTip covers feasts with no visitors, where no rows ever appear.
        GameFixture.RunUntil(() => rank.ShowEmptyTip || Rows<RankEntryVC>(rank.alloter).Length > 0);
        return Root;
    }

    // The one part of that type under the feast screen, as its layout ships it.
    static T Part<T>() where T : Component
    {
        // Includes inactive children. Single throws on none or more than one, so a layout change
        // fails here.
        return Root.GetComponentsInChildren<T>(true).Single();
    }

    static T[] Rows<T>(UIItemAlloter alloter) where T : Component
    {
        // Rows come back in the alloter's order, which the assertions take as display order.
        return alloter.GetAvailableItems().Select(g => g.GetComponent<T>()).ToArray();
    }

    // Opens Host's feast by the id entered.
    InPartyVC OpenFeast()
    {
        // Queued first because OnClick_Search sends party.find with the typed uid, checked as
        // user_id h1 below.
        game.Reply("party.find", 1000, "{\"open\": " + Feast + "}");
        Root.uidInput.text = "h1";
        Root.OnClick_Search();
        // The reply is handled later, so the test waits for the window rather than checking at
        // once.
        GameFixture.RunUntil(() => Root.inParty.gameObject.activeSelf);
        return Root.inParty;
    }

    // Takes seat 1 of Host's feast with the first gift, until the seat reward shows.
    Party_JoinRewardVC TakeSeat()
    {
        Open(Map(), ", \"propsMap\": {\"dj019\": 1}");
        // Seat 1 is the first free seat. With joins left, the click opens the gift picker instead
        // of sending a join.
        Rows<InParty_SeatVC>(OpenFeast().alloter)[1].OnCilck_TakeSeat();
        Assert.True(Root.partyGift.gameObject.activeSelf);
        // The join reply echoes the feast with joins 2, which gives MemberNow 2. Its times 2
        // replaces Map's 3.
        string open = Feast.Replace("\"joins\": 1", "\"joins\": 2");
        game.Reply("party.join", 1000, "{\"record\": {\"open\": " + open + ", \"host_info\": {\"iconId\": \"i1\"}, \"times\": 2, \"integral\": 260}, \"reward\": \"dj001\", \"add\": 10}");

        // The first card is gift01. It is payable only because the login record holds one dj019.
        Rows<PartyGiftCardVC>(Root.partyGift.alloter)[0].OnClick_Go();
        GameFixture.RunUntil(() => Root.joinReward.gameObject.activeSelf);
        return Root.joinReward;
    }

    [Fact]
    public void EnteringTheFeastScreenLoadsTheFeastRecord()
    {
        Party_MainVC main = Open(Map()).main;

        Assert.Equal(3, RecordManager.rec.PartyMap.times);
        Assert.Equal(new[] { 3, 250 }, new[] { main.Times, main.Integral });
        // Entering names no feast, so user_id and key are empty and index is 0.
        Assert.Equal("{\"module\":\"enter\",\"extension\":{\"user_id\":\"\",\"key\":\"\",\"index\":0}}", Body("enter"));
    }

    [Fact]
    public void AFailedEntryReportsFalseAndKeepsTheRecord()
    {
        // The record already holds times 2, so an unchanged 2 below shows the error reply's map of
        // 3 was ignored.
        LogIn(", \"PartyMap\": {\"times\": 2}");
        game.Reply("party.enter", (int)SERVER_RET.RET_SERVER_ERROR, "{\"PartyMap\": " + Map() + "}");

        Assert.False(GameFixture.Enter(GameStateEnum.Party));
        Assert.Equal(2, RecordManager.rec.PartyMap.times);
        Assert.Equal(GameStateEnum.Home, GameStateManager.Inst.curGameStateType);
    }

    [Fact]
    public void TheFeastWindowShowsHostSeatsLogAndTimeLeft()
    {
        Open(Map());
        InPartyVC feast = OpenFeast();
        // Opening a feast hides the main panel; OnClick_Back below brings it back.
        Assert.False(Root.main.gameObject.activeSelf);
        Assert.Contains("\"user_id\":\"h1\"", Body("find"));

        // HostName, MemberNow 1 and Score 30 come straight from Feast's name, joins and score.
        Assert.Equal(new object[] { "家宴", "Host", 1, 10, 30 }, new object[] { feast.Title, feast.HostName, feast.MemberNow, feast.MaxMember, feast.Score });
        InParty_SeatVC[] seats = Rows<InParty_SeatVC>(feast.alloter);
        // Seat 0 is Gu's from joinUid. The empty objects become Empty seats, and only those can be
        // joined.
        Assert.Equal(new[] { EPartySeatStatus.Taken, EPartySeatStatus.Empty, EPartySeatStatus.Empty }, seats.Select(s => s.Status));
        Assert.Equal(new[] { false, true, true }, seats.Select(s => s.CanJoin));
        Assert.Single(Rows<InParty_LogItemVC>(feast.logList.alloter));
        // The feast time is now, so the full 24 hours show, or up to ten seconds less.
        Assert.Matches("^(24:00:00|23:59:5[0-9])$", feast.CountDown);

        // The log's time order leaves the record's seats as they are, so the same feast shown again has Gu on seat 0.
        class_Record_PartyInst_hx rec = JsonConvert.DeserializeObject<class_Record_PartyInst_hx>(Feast);
        feast.SetData(rec);
        feast.SetData(rec);
        Assert.Equal(new[] { EPartySeatStatus.Taken, EPartySeatStatus.Empty, EPartySeatStatus.Empty }, Rows<InParty_SeatVC>(feast.alloter).Select(s => s.Status));

        feast.OnClick_Back();
        Assert.False(feast.gameObject.activeSelf);
        Assert.True(Root.main.gameObject.activeSelf);
    }

    [Fact]
    public void TakingASeatWithAGiftJoinsTheFeastAndShowsTheReward()
    {
        TakeSeat();

        // MemberNow follows the joins 2 in the feast echoed by the join reply.
        Assert.Equal(2, Root.inParty.MemberNow);
        Assert.Equal(2, RecordManager.rec.PartyMap.times);
        Assert.Equal("Host", Root.joinReward.Name);
        // key is the card clicked (gift01), and index is the seat taken (1).
        Assert.Contains("\"user_id\":\"h1\",\"key\":\"gift01\",\"index\":1", Body("join"));
    }

    [Fact]
    public void TheGiftPickerListsTheGiftsAndChecksTheirPrice()
    {
        Open(Map());
        // Seat 2 is the other free seat. This login holds no dj019.
        Rows<InParty_SeatVC>(OpenFeast().alloter)[2].OnCilck_TakeSeat();
        PartyGiftVC picker = Root.partyGift;
        PartyGiftCardVC[] cards = Rows<PartyGiftCardVC>(picker.alloter);
        Assert.Equal(new[] { "薄礼", "厚礼" }, cards.Select(c => c.Name));
        Assert.Equal(new[] { true, false }, cards.Select(c => c.IsCostItem));

        cards[0].OnClick_Go();
        // The item gift is refused with a plain message, not a dialog.
        Assert.Equal("材料不足", Message);
        cards[1].OnClick_Go();
        // Gold 50 is too little for the second gift, which asks through the confirm dialog. The
        // 100 set next is enough, so its price lies above 50 and at most 100.
        Assert.Equal("仙玉不足，是否前往充值", CommonObjects.Inst.confirm.Component.Text);
        RecordManager.rec.gold = 100;
        cards[1].OnClick_Go();
        // Paying closes the picker and sends the join. No join reply is queued, so only the
        // request is checked.
        Assert.False(picker.gameObject.activeSelf);
        // Waits first, because Body throws while no join has been sent.
        GameFixture.RunUntil(() => game.Server.Received.Skip(start).Any(r => r.Module == "join"));
        Assert.Contains("\"key\":\"gift02\",\"index\":2", Body("join"));
    }

    [Fact]
    public void TheSeatRewardRisesAndClosesOnlyASecondAfterEachStep()
    {
        Party_JoinRewardVC reward = TakeSeat();
        // items[1] carries the add 10 from the join reply.
        Assert.Equal(10, reward.riser.items[1].number);

        // A click within the first second changes nothing, so both items stay.
        reward.OnClick();
        Assert.Equal(2, reward.riser.items.Count);
        // 31 engine steps let the second pass before the next click.
        EngineLoop.Run(31);
        reward.OnClick();
        Assert.True(reward.riser.items.Count < 2);
        // A click straight after the last step is ignored again, so the window stays open.
        reward.OnClick();
        Assert.True(reward.gameObject.activeSelf);
        EngineLoop.Run(31);
        reward.OnClick();
        Assert.False(reward.gameObject.activeSelf);
    }

    [Fact]
    public void TheGuestRankingSortsVisitorsByScore()
    {
        // Visitor B's score 9 ranks above A's 5, whatever order the map lists them in.
        Open(Map(", \"visitor\": {\"a\": {\"recordName\": \"A\", \"score\": 5}, \"b\": {\"recordName\": \"B\", \"score\": 9}}"));

        Assert.Equal(new[] { "1 B", "2 A" }, Rows<RankEntryVC>(Part<Party_GuestRankVC>().alloter).Select(r => r.Rank + " " + r.Name));
    }

    [Fact]
    public void TheHistoryListsOwnFeastsOldestFirst()
    {
        // Two of the player's own feasts with times 200 and 100. They are listed oldest first, so
        // this array shows reversed. Only the first has joins and foes.
        Open(Map(", \"myparty\": [{\"up\": 10, \"time\": 200, \"joins\": 4, \"foes\": 1}, {\"up\": 30, \"time\": 100}]"));

        Party_MyPartyHistoryItemVC[] rows = Rows<Party_MyPartyHistoryItemVC>(Part<Party_MyPartyHistoryVC>().alloter);
        Assert.Equal(new[] { "神秘数据", "家宴" }, rows.Select(r => r.PartyName));
        Assert.Equal(new[] { 1, 2 }, rows.Select(r => r.Index));
        // rows[1] is the time-200 feast: GuestNumber from joins 4 and FoeNumber from foes 1.
        Assert.Equal(new[] { 4, 1 }, new[] { rows[1].GuestNumber, rows[1].FoeNumber });
    }

    [Fact]
    public void AnEndedFeastIsReportedWithTheGuestsWhoScored()
    {
        LogIn();
        // The feast started 90000 seconds ago, beyond the 24 hours a feast runs, so entering asks
        // party.report for it without any click.
        game.Reply("party.enter", 1000, "{\"PartyMap\": " + Map(", \"myparty\": [{\"up\": 50, \"time\": " + (Now - 90000) + "}]") + "}");
        game.Reply("party.report", 1000, "{\"up\": 50, \"joins\": 3, \"score\": 8, \"integral\": 4,"
            + " \"joinMap\": [{\"recordName\": \"A\", \"score\": 5}, {\"recordName\": \"B\", \"score\": 0}, {\"recordName\": \"C\", \"score\": 3}]}");
        Assert.True(GameFixture.Enter(GameStateEnum.Party));
        Party_PartyReportVC report = Root.partyReport;

        GameFixture.RunUntil(() => report.gameObject.activeSelf);
        // PartyName follows up 50. MemberNumber, ScoreChange and IntegralChange come from joins 3,
        // score 8 and integral 4.
        Assert.Equal(new object[] { "官宴", 3, 8, 4 }, new object[] { report.PartyName, report.MemberNumber, report.ScoreChange, report.IntegralChange });
        // B scored 0 and is left out. A's 5 ranks above C's 3.
        Assert.Equal(new[] { "1 A", "2 C" }, Rows<RankEntryVC>(report.alloter).Select(r => r.Rank + " " + r.Name));
    }

    [Fact]
    public void HoldingAFeastShowsItsNoticeAndTheRunningFeast()
    {
        Open(Map());
        Assert.False(Root.createSuccess.gameObject.activeSelf);
        // The reply's resource gold 20 replaces the login's 50.
        game.Reply("party.create", 1000, "{\"open\": {\"up\": 10, \"uid\": \"u1\", \"time\": " + Now + "}, \"resource\": {\"gold\": 20}}");

        Root.OnClick_Create(10);
        GameFixture.RunUntil(() => Root.createSuccess.gameObject.activeSelf);
        Assert.Equal("家宴 u1", Root.createSuccess.PartyName + " " + Root.createSuccess.Uid);
        // HasParty follows the open record in the create reply.
        Assert.True(Root.main.HasParty);
        Assert.Equal(20, RecordManager.rec.gold);
        // The number passed to OnClick_Create is sent as index.
        Assert.Contains("\"index\":10", Body("create"));
    }

    [Fact]
    public void ThePointsStoreShowsItsSlotsPointsAndRefreshes()
    {
        Open(Map());
        Party_StoreVC store = Part<Party_StoreVC>();

        Party_StoreItemVC[] rows = Rows<Party_StoreItemVC>(store.alloter);
        // The costs 100 and 200 belong to store01 and store02, in slot order.
        Assert.Equal(new[] { 100, 200 }, rows.Select(r => r.Cost));
        // The unsold slot offers one buy; the sold slot (status 1) offers none.
        Assert.Equal(new[] { 1, 0 }, rows.Select(r => r.Times));
        // per 85 shows as Dis 8.
        Assert.Equal(8, rows[0].Dis);
        // Integral from integral 250 and Times from rtimes 3. MaxTimes 5 is not in the record.
        Assert.Equal(new[] { 250, 3, 5 }, new[] { store.Integral, store.Times, store.MaxTimes });
        Assert.Matches("^(02:00:00|01:59:5[0-9])$", store.CountDown);
    }

    [Fact]
    public void BuyingInThePointsStoreMarksTheSlotSold()
    {
        Open(Map());
        Party_StoreVC store = Part<Party_StoreVC>();
        // integral 150 replaces 250, the first slot costing 100. props adds dj001.
        game.Reply("party.buy", 1000, "{\"integral\": 150, \"props\": {\"dj001\": 1}}");

        Rows<Party_StoreItemVC>(store.alloter)[0].OnClick_Buy();
        GameFixture.RunUntil(() => Message == "购买成功");
        // The bought slot's status in the record becomes 1, the same as the sold slot in Map.
        Assert.Equal(1, RecordManager.rec.PartyMap.store[0].status);
        Assert.Equal(150, store.Integral);
        Assert.Equal(0, Rows<Party_StoreItemVC>(store.alloter)[0].Times);
        // index is the bought slot's position.
        Assert.Contains("\"index\":0", Body("buy"));
    }

    [Fact]
    public void RefreshingThePointsStoreCostsMoreForEachRefreshUsed()
    {
        Open(Map());
        Party_StoreVC store = Part<Party_StoreVC>();
        // The reply replaces both slots with one store03 slot and sets rtimes to 2.
        game.Reply("party.Rstore", 1000, "{\"store\": [{\"id\": \"store03\", \"per\": 100}], \"rtimes\": 2, \"refresh\": " + Now + ", \"resource\": {\"gold\": 20}}");

        store.OnClick_Refresh();
        UseItemSingleVC confirm = CommonObjects.Inst.useItemSingle.Component;
        // With 3 of 5 refreshes left, two are used. The confirm asks for 30 before anything is
        // sent.
        Assert.Equal(30, confirm.useNumber);
        confirm.OnClick_Yes();
        // Waits for both the new count and the new slot list, since they arrive with the same
        // reply.
        GameFixture.RunUntil(() => store.Times == 2 && Rows<Party_StoreItemVC>(store.alloter).Length == 1);
        // store03 costs 300.
        Assert.Equal(new[] { 300 }, Rows<Party_StoreItemVC>(store.alloter).Select(r => r.Cost));
        Assert.Equal(20, RecordManager.rec.gold);
    }

    [Fact]
    public void NoJoinsLeftASoldSlotAndTooFewPointsAreRefused()
    {
        // times 0 leaves no joins.
        PartyRootVC root = Open(Map().Replace("\"times\": 3", "\"times\": 0"));
        Rows<InParty_SeatVC>(OpenFeast().alloter)[1].OnCilck_TakeSeat();
        Assert.Equal("今日次数已经用完", Message);
        // The refusal happens before the gift picker opens.
        Assert.False(root.partyGift.gameObject.activeSelf);

        Party_StoreItemVC[] rows = Rows<Party_StoreItemVC>(Part<Party_StoreVC>().alloter);
        // rows[1] is the sold slot.
        rows[1].OnClick_Buy();
        Assert.Equal("兑换次数已经用完", Message);
        // 50 points is below the 100 the first slot costs.
        RecordManager.rec.PartyMap.integral = 50;
        rows[0].OnClick_Buy();
        Assert.Equal("积分不足", Message);
    }
}
