using System;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[Collection("game")]
public class XgsrTests
{
    readonly GameFixture game;

    public XgsrTests(GameFixture fixture)
    {
        game = fixture;
    }

    // An open event closes five hours from now, a closed one closed a minute ago.
    static long CloseTime(bool open)
    {
        return NetConfigManager.Inst.SimServerTime + (open ? 18000 : -60);
    }

    const string Rank = "\"rank\": {\"pranking\": [{\"uid\": \"u2\", \"recordName\": \"Wang\", \"rank\": 0, \"score\": 900}], \"uranking\":"
        + " [{\"uid\": \"9\", \"recordName\": \"Tang\", \"rank\": 0, \"score\": 5000}], \"my_prank\": [3, 50], \"my_urank\": [1, 800], \"union_name\": \"U\"}";

    static XGSRHelper Helper { get { return MonoSingleton<XGSRHelper>.instance; } }

    static MessageVC Message { get { return CommonObjects.Inst.message.Component; } }

    static string Event(string id, bool open)
    {
        return "{\"event_id\": \"" + id + "\", \"event_template_id\": \"xgsr01\", \"is_open\": " + (open ? "true" : "false")
            + ", \"boss_hp\": 600000, \"xgsrEventTime\": {\"start_ts\": 1649900000, \"close_ts\": " + CloseTime(open) + "}}";
    }

    // Nothing in src lists the events: the event's rank request, sent as that missing caller would, brings it.
    void LoadEvent(string id, bool open)
    {
        game.Reply("xgsr.get_rank", 1000, "{\"xgsrEvent\": " + Event(id, open) + ", " + Rank + "}");
        bool done = false;
        new XGSRHandler(XGSRHandler.Module.get_rank, new XGSRHandler.PostBody.Extension { key = id }, (ok, body) => done = ok).func_Send_hx();
        GameFixture.RunUntil(() => done);
    }

    // Each test has its own event (named after it), since the helper keeps one UI per event.
    XGSRRootVC OpenEvent(bool open = true, [CallerMemberName] string id = null)
    {
        game.LogIn("{\"uid\": \"u1\", \"recordName\": \"Li\", \"gold\": 100, \"LMMap\": {\"id\": 7}, \"XgsrPersonalData\": {\"" + id
            + "\": {\"weapon_bag\": [0, 2, 1], \"token\": 300, \"token_buy_times\": {\"dj001\": 5}}}}");
        LoadEvent(id, open);
        Helper.ChangeCurrentEventAndCreateUI(id);
        Assert.True(GameFixture.Enter(GameStateEnum.XGSR));
        return Helper.currentXgsrUIRoot;
    }

    string LastBody()
    {
        return game.Server.Received.Last(r => r.Route == "xgsr").Body;
    }

    [Fact]
    public void TheEventScreenShowsTheEventsUiAndKeepsItWhenLeft()
    {
        OpenEvent();
        GameObject ui = Helper.currentXgsrUI;
        Assert.True(ui.activeInHierarchy);
        Assert.Same(CommonObjects.Inst.uiroot.transform, ui.transform.parent);

        GameFixture.ToState(GameStateEnum.Home);
        Assert.False(ui.activeSelf);
        Assert.True(ui != null);

        Assert.True(GameFixture.Enter(GameStateEnum.XGSR));
        Assert.Same(ui, Helper.currentXgsrUI);
        Assert.True(ui.activeInHierarchy);
    }

    [Fact]
    public void ChangingTheEventShowsItsOwnUiMadeOnceFromItsBundle()
    {
        OpenEvent();
        string first = RecordManager.Inst.currentEventId;
        GameObject firstUi = Helper.currentXgsrUI;
        LoadEvent("other" + first, true);

        Helper.ChangeCurrentEventAndCreateUI("other" + first);
        Assert.Equal("other" + first, RecordManager.Inst.currentEventId);
        Assert.Equal("xgsr", Helper.currentXgsrUI.name);
        Assert.NotSame(firstUi, Helper.currentXgsrUI);
        Assert.False(firstUi.activeSelf);
        Assert.Same(Helper.currentXgsrUI.GetComponent<XGSRRootVC>(), Helper.currentXgsrUIRoot);

        Helper.ChangeCurrentEventAndCreateUI(first);
        Helper.ChangeCurrentEventAndCreateUI("");
        Assert.Same(firstUi, Helper.currentXgsrUI);
        Assert.Equal(first, RecordManager.Inst.currentEventId);
    }

    [Fact]
    public void TheWeaponCountIsReadFromTheOwnWeaponBagOfTheEvent()
    {
        OpenEvent();
        Assert.Equal(2, Helper.GetWeaponIndex("xw03"));
        Assert.Equal(2, Helper.GetWeaponNumber("xw02"));
        Assert.Equal(0, Helper.GetWeaponNumber("xw01"));

        string other = "other" + RecordManager.Inst.currentEventId;
        LoadEvent(other, true);
        Helper.ChangeCurrentEventAndCreateUI(other);
        Assert.Equal(0, Helper.GetWeaponNumber("xw02"));
    }

    [Fact]
    public void TheEventUiOpensOnItsMainViewEachTime()
    {
        XGSRRootVC root = OpenEvent();
        root.main.OnClick_Rank();
        Assert.True(root.rank.gameObject.activeSelf);

        GameFixture.ToState(GameStateEnum.Home);
        Assert.True(GameFixture.Enter(GameStateEnum.XGSR));

        Assert.True(root.main.gameObject.activeSelf);
        Assert.False(root.rank.gameObject.activeSelf);
        Assert.False(root.battle.gameObject.activeSelf);
    }

    [Fact]
    public void TheMainViewShowsTheEventDatesAndOpensTheOtherViews()
    {
        XGSRRootVC root = OpenEvent();
        Assert.Equal("2022-04-14", root.main.StartDate);
        Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(CloseTime(true)).ToOffset(TimeSpan.FromHours(8)).ToString("yyyy-MM-dd"), root.main.CloseDate);
        Assert.True(root.main.IsOpen);

        root.main.OnClick_Weapon();
        root.main.OnClick_Exchange();
        root.main.OnClick_Rank();
        Assert.True(root.weapon.gameObject.activeSelf && root.store.gameObject.activeSelf && root.rank.gameObject.activeSelf);

        LoadEvent(RecordManager.Inst.currentEventId, false);
        Assert.False(root.main.IsOpen);
    }

    [Fact]
    public void AClosedEventRefusesTheBattle()
    {
        XGSRRootVC root = OpenEvent(false);

        root.main.OnClick_Battle();
        Assert.Equal("活动已经结束了", Message.Message);
        Assert.False(root.battle.gameObject.activeSelf);

        root.battle.OnClick_Attack();
        Assert.True(root.battle.attackButton.activeSelf);
    }

    [Fact]
    public void TheBattleViewShowsTheBossHpAndChoosesAWeaponLeft()
    {
        XGSRRootVC root = OpenEvent();

        root.main.OnClick_Battle();

        Assert.True(root.battle.gameObject.activeSelf);
        Assert.Equal(1000000, root.battle.slider.maxValue);
        Assert.Equal(600000, root.battle.slider.Value);
        Assert.Equal(2, RecordManager.Inst.currentXGSRPersonalData.currentWeaponIndex);
        Assert.Equal("xw03", root.battle.currentWeaponItem.Item.itemId);
        root.battle.OnClick_ChooseWeapon();
        Assert.True(root.weapon.gameObject.activeSelf);
    }

    [Fact]
    public void AnAttackReportsItsScoreUpdatesTheBossAndRanksAndGoesOnWithTheNextWeapon()
    {
        XGSRRootVC root = OpenEvent();
        XGSRBattleVC battle = root.battle;
        root.main.OnClick_Battle();
        // A view without an attack animation ends the attack at once; the own rows' types come from the attack.
        battle.animator = null;
        battle.myPRank.entityType = RankEntryVC.EEntityType.Union;
        game.Reply("xgsr.attack", 1000, "{\"score\": 50, \"add\": \"dj001\", \"xgsrEvent\": " + Event(RecordManager.Inst.currentEventId, true)
            .Replace("600000", "598000") + ", \"personal\": {\"weapon_bag\": [0, 2, 0], \"token\": 350}, " + Rank + "}");

        battle.OnClick_Attack();
        GameFixture.RunUntil(() => battle.report.gameObject.activeSelf);

        Assert.Contains("\"module\":\"attack\",\"extension\":{\"key\":\"" + RecordManager.Inst.currentEventId + "\",\"index\":2", LastBody());
        Assert.Equal(new[] { 50L, 598000L }, new[] { battle.report.Score, battle.slider.Value });
        Assert.Equal("dj001", battle.report.item.Item.itemId);
        Assert.Equal("xw02", battle.currentWeaponItem.Item.itemId);
        Assert.True(battle.attackButton.activeSelf);
        Assert.Equal(new[] { "4", "Li" }, new[] { battle.myPRank.Rank, battle.myPRank.Name });
        Assert.Equal(RankEntryVC.EEntityType.Person, battle.myPRank.entityType);
        Assert.Equal(new[] { "2", "U" }, new[] { battle.myURank.Rank, battle.myURank.Name });
        Assert.Equal(RankEntryVC.EEntityType.Union, battle.myURank.entityType);
        Assert.Equal("Wang", battle.pRankAlloter.GetAvailableItems().Single().GetComponent<RankEntryVC>().Name);
    }

    // The personal rank-reward view inside the rank view, shown from the main view.
    static XGSRRankRewardViewVC RankView(XGSRRootVC root)
    {
        XGSRRankRewardViewVC view = root.rank.transform.Find("Person").GetComponent<XGSRRankRewardViewVC>();
        root.main.OnClick_Rank();
        return view;
    }

    [Fact]
    public void TheRankRewardViewShowsTheRewardsTheOwnRankAndTheTimeLeft()
    {
        XGSRRankRewardViewVC view = RankView(OpenEvent());

        Assert.Equal(10, view.RewardRankNumber);
        Assert.Equal(3, view.alloter.GetAvailableItems().Count);
        Assert.Equal("4", view.MyRank);
        Assert.Equal(XGSRRankRewardStatus.TooEarly, view.RewardStatus);
        Assert.Contains(view.CountDown, new[] { "05:00:00", "04:59:59" });
        Assert.False(view.rankDetail.gameObject.activeSelf);
    }

    [Fact]
    public void AfterTheEventARankInTheRewardsMayClaimAndAnUnrankedPlayerMayNot()
    {
        XGSRRankRewardViewVC view = RankView(OpenEvent(false));
        Assert.Equal(XGSRRankRewardStatus.Enable, view.RewardStatus);
        Assert.Equal("00:00:00", view.CountDown);

        game.Reply("xgsr.get_rank", 1000, "{" + Rank.Replace("[3, 50]", "[-1, 0]") + "}");
        view.OnClick_Ranking();
        GameFixture.RunUntil(() => view.MyRank == "1000+");

        Assert.Equal(XGSRRankRewardStatus.RankTooLow, view.RewardStatus);
    }

    [Fact]
    public void TheFullRankingListsThePlayersAndTheOwnRow()
    {
        XGSRRankRewardViewVC view = RankView(OpenEvent());
        game.Reply("xgsr.get_rank", 1000, "{" + Rank.Replace("[3, 50]", "[6, 70]") + "}");

        view.OnClick_Ranking();
        GameFixture.RunUntil(() => view.rankDetail.gameObject.activeSelf);

        Assert.Contains("\"module\":\"get_rank\",\"extension\":{\"key\":\"" + RecordManager.Inst.currentEventId, LastBody());
        Assert.Equal(XGSRRankRewardViewVC.EType.Person, view.rankDetail.Type);
        Assert.Equal("Wang", view.rankDetail.alloter.GetAvailableItems().Single().GetComponent<RankEntryVC>().Name);
        Assert.Equal(new[] { "7", "Li" }, new[] { view.rankDetail.myInfo.Rank, view.rankDetail.myInfo.Name });
        Assert.Equal(70, view.rankDetail.myInfo.Score);
    }

    [Fact]
    public void ClaimingTheRankRewardPaysItAndMarksItReceived()
    {
        XGSRRankRewardViewVC view = RankView(OpenEvent(false));
        game.Reply("xgsr.get_prank_reward", 1000, "{\"add\": {\"gold\": 1000}, \"resource\": {\"gold\": 1100}}");

        view.OnClick_GetReward();
        GameFixture.RunUntil(() => view.RewardStatus == XGSRRankRewardStatus.RewardReceived);

        Assert.Equal(1100, RecordManager.rec.gold);
        Assert.Equal(1, RecordManager.Inst.currentXGSRPersonalData.got_prank_reward);
        Assert.Equal("领取成功", Message.Message);
        Assert.Contains("\"module\":\"get_prank_reward\"", LastBody());
    }

    [Fact]
    public void TokensBuyAnItemAndCountTheExchange()
    {
        XGSRRootVC root = OpenEvent();
        root.main.OnClick_Exchange();
        XGSRStore_ItemVC item = root.store.alloter.GetAvailableItems()[1].GetComponent<XGSRStore_ItemVC>();
        Assert.Equal(new[] { 3, 200 }, new[] { item.Times, item.Cost });
        game.Reply("xgsr.redeem_token", 1000, "{\"personal\": {\"weapon_bag\": [0, 2, 1], \"token\": 100, \"token_buy_times\": {\"dj001\": 5, \"dj021\": 1}}}");

        item.OnClick_Buy();
        GameFixture.RunUntil(() => Message.Message == "购买成功");

        Assert.Contains("\"props_id\":\"dj021\"", LastBody());
        Assert.Equal(100, root.store.Token);
        Assert.Equal(2, root.store.alloter.GetAvailableItems()[1].GetComponent<XGSRStore_ItemVC>().Times);
    }

    [Fact]
    public void AnExchangeIsRefusedWhenItsTimesAreUsedUpOrTheTokensAreTooFew()
    {
        XGSRRootVC root = OpenEvent();
        root.main.OnClick_Exchange();
        var items = root.store.alloter.GetAvailableItems().Select(i => i.GetComponent<XGSRStore_ItemVC>()).ToList();
        int sent = game.Server.Received.Count;

        items[0].OnClick_Buy();
        Assert.Equal("兑换次数已经用完", Message.Message);
        items[2].OnClick_Buy();
        Assert.Equal("积分不足", Message.Message);
        EngineLoop.Run(3);
        Assert.Equal(sent, game.Server.Received.Count);
    }

    [Fact]
    public void EachTestItemShowsTheNextWeapon()
    {
        game.LogIn("{\"uid\": \"u1\"}");
        string[] weapons = ConfigManager.Inst.config_xgsr_weapons.array.Select(w => w.xgsr_weapon_id).ToArray();

        string first = NewTestItem().Item.itemId;
        string second = NewTestItem().Item.itemId;

        Assert.Equal(weapons[(Array.IndexOf(weapons, first) + 1) % weapons.Length], second);
    }

    static ItemVC NewTestItem()
    {
        GameObject go = new GameObject("XGSRTestItem");
        go.transform.SetParent(CommonObjects.Inst.uiroot.transform);
        ItemVC item = go.AddComponent<ItemVC>();
        go.AddComponent<XGSRTestItem>();
        return item;
    }
}
