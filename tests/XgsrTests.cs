/*
 * Drives the XGSR event screens through the running game. Each test logs in with a home reply that
 * lists events, then registers the canned server replies the next step will need. It then calls
 * the click handlers a player would reach and runs frames until the expected view or record change
 * appears. LogInWithEvents must come before TapEntry, since the tap needs Home's entries, and
 * every reply must be registered before the action that sends its request. Requests land in
 * game.Server.Received, which the tests read back to check the module and event key that were
 * sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Joins the shared game collection, so xUnit runs these tests one after another on one fixture.
/// State left by one test is still there for the next, such as the logged-in record and the
/// helper's per-event UIs.
/// </summary>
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
        // 18000 seconds is five hours, which the rank view's countdown shows as 05:00:00. The 60
        // seconds back put a closed event's close time already behind the simulated server time
        // when the reply is read.
        return NetConfigManager.Inst.SimServerTime + (open ? 18000 : -60);
    }

    /// <summary>
    /// Rank block spliced into get_rank and attack replies. The views show my_prank [3, 50] as rank
    /// 4 and my_urank [1, 800] as rank 2, so the first number is zero-based. Tests replace the [3,
    /// 50] pair to vary the player's own row.
    /// </summary>
    const string Rank = "\"rank\": {\"pranking\": [{\"uid\": \"u2\", \"recordName\": \"Wang\", \"rank\": 0, \"score\": 900}], \"uranking\":"
        + " [{\"uid\": \"9\", \"recordName\": \"Tang\", \"rank\": 0, \"score\": 5000}], \"my_prank\": [3, 50], \"my_urank\": [1, 800], \"union_name\": \"U\"}";

    static XGSRHelper Helper { get { return MonoSingleton<XGSRHelper>.instance; } }

    static MessageVC Message { get { return CommonObjects.Inst.message.Component; } }

    /// <summary>
    /// Builds one event with template xgsr01 and a boss at 600000 hp. start_ts is fixed while
    /// close_ts comes from CloseTime, so is_open and the close time always agree.
    /// </summary>
    static string Event(string id, bool open)
    {
        return "{\"event_id\": \"" + id + "\", \"event_template_id\": \"xgsr01\", \"is_open\": " + (open ? "true" : "false")
            + ", \"boss_hp\": 600000, \"xgsrEventTime\": {\"start_ts\": 1649900000, \"close_ts\": " + CloseTime(open) + "}}";
    }

    // Logs in with Home's reply listing the given events; the record holds the player's own data of each.
    void LogInWithEvents(params string[] events)
    {
        // LogIn writes {"record": <its argument>}, so the event list follows the record.
        game.LogIn("{\"uid\": \"u1\", \"recordName\": \"Li\", \"gold\": 100, \"LMMap\": {\"id\": 7}, \"XgsrPersonalData\": {"
            + string.Join(", ", events.Select(e => "\"" + Id(e) + "\": {\"weapon_bag\": [0, 2, 1], \"token\": 300, \"token_buy_times\": {\"dj001\": 5}}"))
            + "}}, \"xgsrEventMap\": {" + string.Join(", ", events.Select(e => "\"" + Id(e) + "\": " + e)) + "}");
    }

    /// <summary>
    /// Takes the event id back out of Event's JSON by quote position. Splitting on quotes gives
    /// "{", "event_id", ": " and then the id at index 3, so this only holds for strings shaped like
    /// Event's output.
    /// </summary>
    static string Id(string ev)
    {
        return ev.Split('"')[3];
    }

    static GameObject Entry(int index)
    {
        // Indexes the entries Home currently shows; the tests tap 0 for the first event listed at
        // login and 1 for the second.
        return CommonObjects.Inst.homeUI.Component.xgsrEntryAlloter.GetAvailableItems()[index];
    }

    // Taps Home's entry of an event, its rank request answered with the event as given.
    void TapEntry(int index, string ev)
    {
        // Registered before the click, because the tap sends get_rank at once.
        game.Reply("xgsr.get_rank", 1000, "{\"xgsrEvent\": " + ev + ", " + Rank + "}");
        Entry(index).GetComponent<Button>().onClick.Invoke();
        // Waiting for newStateIniting to clear, not only for the state change, lets the event UI
        // finish building before callers read Helper.
        GameFixture.RunUntil(() => GameStateManager.Inst.curGameStateType == GameStateEnum.XGSR && !GameStateManager.Inst.newStateIniting);
    }

    // Each test has its own event (named after it), since the helper keeps one UI per event.
    XGSRRootVC OpenEvent(bool open = true, [CallerMemberName] string id = null)
    {
        // Login and tap use the same event JSON, so the record and the rank reply describe one
        // event.
        LogInWithEvents(Event(id, open));
        TapEntry(0, Event(id, open));
        return Helper.currentXgsrUIRoot;
    }

    string LastBody()
    {
        // Body of the newest request on the xgsr route; Last throws if none was sent.
        return game.Server.Received.Last(r => r.Route == "xgsr").Body;
    }

    [Fact]
    public void HomeShowsAnEntryPerEventAndATapOpensTheEventsOwnUiKeptWhenLeft()
    {
        // Both ids carry the test name, so they cannot collide with the events other tests left in
        // the helper.
        string first = Event("first" + nameof(HomeShowsAnEntryPerEventAndATapOpensTheEventsOwnUiKeptWhenLeft), true);
        string second = Event("second" + nameof(HomeShowsAnEntryPerEventAndATapOpensTheEventsOwnUiKeptWhenLeft), true);
        LogInWithEvents(first, second);
        Assert.Equal(2, CommonObjects.Inst.homeUI.Component.xgsrEntryAlloter.GetAvailableItems().Count);
        Assert.Equal("entry_icon", Entry(1).GetComponent<Image>().sprite.name);

        TapEntry(0, first);
        GameObject firstUi = Helper.currentXgsrUI;
        // The rank request is keyed by the tapped event's id, and currentEventId switches to it.
        Assert.Contains("\"module\":\"get_rank\",\"extension\":{\"key\":\"" + Id(first), LastBody());
        Assert.Equal(Id(first), RecordManager.Inst.currentEventId);
        Assert.True(firstUi.activeInHierarchy);
        // The event UI hangs under the shared uiroot rather than under Home.
        Assert.Same(CommonObjects.Inst.uiroot.transform, firstUi.transform.parent);

        // Leaving for Home only deactivates the UI; the Assert.Same at the end relies on it not
        // being destroyed.
        GameFixture.ToState(GameStateEnum.Home);
        Assert.False(firstUi.activeSelf);
        TapEntry(1, second);
        Assert.Equal(Id(second), RecordManager.Inst.currentEventId);
        // The second event gets its own UI object while the first stays inactive.
        Assert.NotSame(firstUi, Helper.currentXgsrUI);
        Assert.True(Helper.currentXgsrUI.activeInHierarchy);
        Assert.False(firstUi.activeSelf);

        GameFixture.ToState(GameStateEnum.Home);
        TapEntry(0, first);
        // Tapping the first event again brings back the very same object.
        Assert.Same(firstUi, Helper.currentXgsrUI);
        Assert.True(firstUi.activeInHierarchy);
    }

    [Fact]
    public void AnEventWhoseUiFailsToLoadKeepsHomeAndLoadsItOnTheNextTap()
    {
        // The retry below uses this same event, so both taps target one id.
        string ev = Event(nameof(AnEventWhoseUiFailsToLoadKeepsHomeAndLoadsItOnTheNextTap), true);
        // The event's template is not on this client yet, so its UI cannot be made.
        string unloadable = ev.Replace("xgsr01", "xgsr99");
        LogInWithEvents(unloadable);
        // Registered here rather than through TapEntry, because the state never reaches XGSR and
        // TapEntry's wait would not end.
        game.Reply("xgsr.get_rank", 1000, "{\"xgsrEvent\": " + unloadable + ", " + Rank + "}");

        Entry(0).GetComponent<Button>().onClick.Invoke();
        // The current id switches even though the UI fails; the three extra frames give a failed
        // state change time to settle before Home is checked.
        GameFixture.RunUntil(() => RecordManager.Inst.currentEventId == Id(ev));
        EngineLoop.Run(3);
        Assert.Equal(GameStateEnum.Home, GameStateManager.Inst.curGameStateType);

        // With template xgsr01 the same id now loads, and the UI made this time is the root's own
        // object.
        TapEntry(0, ev);
        Assert.True(Helper.currentXgsrUI.activeInHierarchy);
        Assert.Same(Helper.currentXgsrUI, Helper.currentXgsrUIRoot.gameObject);
    }

    [Fact]
    public void TheEventUiOpensOnItsMainViewEachTime()
    {
        XGSRRootVC root = OpenEvent();
        root.main.OnClick_Rank();
        Assert.True(root.rank.gameObject.activeSelf);

        // Rebuilds the open event from the id the record holds, so the same entry is tapped again.
        string ev = Event(RecordManager.Inst.currentEventId, true);
        GameFixture.ToState(GameStateEnum.Home);
        TapEntry(0, ev);

        // Reopening lands on the main view although the rank view was the last one shown.
        Assert.True(root.main.gameObject.activeSelf);
        Assert.False(root.rank.gameObject.activeSelf);
        Assert.False(root.battle.gameObject.activeSelf);
    }

    [Fact]
    public void TheMainViewShowsTheEventDatesAndOpensTheOtherViews()
    {
        XGSRRootVC root = OpenEvent();
        // start_ts 1649900000 is shown as a date. The close date is checked against close_ts
        // converted at UTC+8, the offset the view's dates are expected in.
        Assert.Equal("2022-04-14", root.main.StartDate);
        Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(CloseTime(true)).ToOffset(TimeSpan.FromHours(8)).ToString("yyyy-MM-dd"), root.main.CloseDate);
        Assert.True(root.main.IsOpen);

        root.main.OnClick_Weapon();
        root.main.OnClick_Exchange();
        // RankView also presses the rank button, so weapon, store and rank views are all open at
        // once.
        XGSRRankRewardViewVC view = RankView(root);
        Assert.True(root.weapon.gameObject.activeSelf && root.store.gameObject.activeSelf && root.rank.gameObject.activeSelf);

        // Any event reply that finds the event closed closes it on the main view too.
        game.Reply("xgsr.get_rank", 1000, "{\"xgsrEvent\": " + Event(RecordManager.Inst.currentEventId, false) + ", " + Rank + "}");
        view.OnClick_Ranking();
        // The ranking request's reply carries the closed event, and the main view's IsOpen flips
        // without reopening the event.
        GameFixture.RunUntil(() => !root.main.IsOpen);
    }

    [Fact]
    public void AClosedEventRefusesTheBattle()
    {
        XGSRRootVC root = OpenEvent(false);

        root.main.OnClick_Battle();
        // The battle is refused with the end message, and the battle view stays hidden.
        Assert.Equal("活动已经结束了", Message.Message);
        Assert.False(root.battle.gameObject.activeSelf);

        // An attack is refused too: the attack button stays shown instead of hiding as it does
        // while an attack is in flight.
        root.battle.OnClick_Attack();
        Assert.True(root.battle.attackButton.activeSelf);
    }

    [Fact]
    public void TheBattleViewShowsTheBossHpAndChoosesAWeaponLeft()
    {
        XGSRRootVC root = OpenEvent();

        root.main.OnClick_Battle();

        Assert.True(root.battle.gameObject.activeSelf);
        // The slider's maximum comes from the template, while its value is the event's boss_hp of
        // 600000.
        Assert.Equal(1000000, root.battle.slider.maxValue);
        Assert.Equal(600000, root.battle.slider.Value);
        // The bag [0, 2, 1] holds no xw01, two xw02 and one xw03, and the view starts on index 2,
        // xw03.
        Assert.Equal(2, RecordManager.Inst.currentXGSRPersonalData.currentWeaponIndex);
        Assert.Equal("xw03", root.battle.currentWeaponItem.Item.itemId);

        // The weapon view lists the event's weapons with the own counts; an empty one chosen gives way to one left.
        root.battle.OnClick_ChooseWeapon();
        Assert.Equal(new[] { "xw01 0", "xw02 2", "xw03 1" }, Weapons(root).Select(w => w.Item.itemId + " " + w.Item.Number));
        // Picking xw02 (two left) closes the weapon view and makes index 1 current.
        Weapons(root)[1].GetComponent<Button>().onClick.Invoke();
        Assert.False(root.weapon.gameObject.activeSelf);
        Assert.Equal(1, RecordManager.Inst.currentXGSRPersonalData.currentWeaponIndex);
        Assert.Equal("xw02", root.battle.currentWeaponItem.Item.itemId);

        root.battle.OnClick_ChooseWeapon();
        // xw01 is empty, and the view is expected to move to xw03, not back to xw02 which was
        // current.
        Weapons(root)[0].GetComponent<Button>().onClick.Invoke();
        Assert.Equal("xw03", root.battle.currentWeaponItem.Item.itemId);
    }

    static List<ItemVC> Weapons(XGSRRootVC root)
    {
        // The ItemVC of each row in the weapon list, in list order.
        return root.weapon.alloter.GetAvailableItems().Select(i => i.GetComponent<ItemVC>()).ToList();
    }

    [Fact]
    public void AnAttackReportsItsScoreUpdatesTheBossAndRanksAndGoesOnWithTheNextWeapon()
    {
        XGSRRootVC root = OpenEvent();
        XGSRBattleVC battle = root.battle;
        root.main.OnClick_Battle();
        // The battle view has no attack animation (its layout), so the attack ends at once; the own rows' types come from the attack.
        battle.myPRank.entityType = RankEntryVC.EEntityType.Union;
        // Attack reply: score 50, boss hp lowered from 600000 to 598000, bag now [0, 2, 0] so xw03
        // is used up, and tokens raised from 300 to 350.
        game.Reply("xgsr.attack", 1000, "{\"score\": 50, \"add\": \"dj001\", \"xgsrEvent\": " + Event(RecordManager.Inst.currentEventId, true)
            .Replace("600000", "598000") + ", \"personal\": {\"weapon_bag\": [0, 2, 0], \"token\": 350}, " + Rank + "}");

        battle.OnClick_Attack();
        GameFixture.RunUntil(() => battle.report.gameObject.activeSelf);

        // The request names the event and weapon index 2, xw03, the one current before the attack.
        Assert.Contains("\"module\":\"attack\",\"extension\":{\"key\":\"" + RecordManager.Inst.currentEventId + "\",\"index\":2", LastBody());
        Assert.Equal(new[] { 50L, 598000L }, new[] { battle.report.Score, battle.slider.Value });
        Assert.Equal("dj001", battle.report.item.Item.itemId);
        // xw03 ran out, so the battle goes on with xw02.
        Assert.Equal("xw02", battle.currentWeaponItem.Item.itemId);
        Assert.True(battle.attackButton.activeSelf);
        // The own rows come from the Rank block: [3, 50] shows 4 under the player's name, and [1,
        // 800] shows 2 under union_name U.
        Assert.Equal(new[] { "4", "Li" }, new[] { battle.myPRank.Rank, battle.myPRank.Name });
        Assert.Equal(RankEntryVC.EEntityType.Person, battle.myPRank.entityType);
        Assert.Equal(new[] { "2", "U" }, new[] { battle.myURank.Rank, battle.myURank.Name });
        Assert.Equal(RankEntryVC.EEntityType.Union, battle.myURank.entityType);
        Assert.Equal("Wang", battle.pRankAlloter.GetAvailableItems().Single().GetComponent<RankEntryVC>().Name);
    }

    [Fact]
    public void AFailedAttackGivesTheAttackButtonBack()
    {
        XGSRRootVC root = OpenEvent();
        root.main.OnClick_Battle();
        // The RET_SERVER_ERROR code with no body makes the attack fail.
        game.Reply("xgsr.attack", (int)SERVER_RET.RET_SERVER_ERROR);

        root.battle.OnClick_Attack();
        // The button hides while the attack is in flight and comes back once it fails, with no
        // report shown.
        Assert.False(root.battle.attackButton.activeSelf);
        GameFixture.RunUntil(() => root.battle.attackButton.activeSelf);
        Assert.False(root.battle.report.gameObject.activeSelf);
    }

    // The personal rank-reward view inside the rank view, shown from the main view.
    static XGSRRankRewardViewVC RankView(XGSRRootVC root)
    {
        // Found before the click and with inactive children included, because the rank panel is
        // still hidden; Single keeps the Person view out of the panel's reward views.
        XGSRRankRewardViewVC view = root.rank.GetComponentsInChildren<XGSRRankRewardViewVC>(true).Single(v => v.type == XGSRRankRewardViewVC.EType.Person);
        root.main.OnClick_Rank();
        return view;
    }

    [Fact]
    public void TheRankRewardViewShowsTheRewardsTheOwnRankAndTheTimeLeft()
    {
        XGSRRankRewardViewVC view = RankView(OpenEvent());

        // Rewards reach down to rank 10 over three rows; rank 4 is inside that reach, but the
        // event is still open, so the status is TooEarly.
        Assert.Equal(10, view.RewardRankNumber);
        Assert.Equal(3, view.alloter.GetAvailableItems().Count);
        Assert.Equal("4", view.MyRank);
        Assert.Equal(XGSRRankRewardStatus.TooEarly, view.RewardStatus);
        // Either value is accepted, since a second may pass between building the event and drawing
        // the countdown.
        Assert.Contains(view.CountDown, new[] { "05:00:00", "04:59:59" });
        Assert.False(view.rankDetail.gameObject.activeSelf);
    }

    [Fact]
    public void AfterTheEventARankInTheRewardsMayClaimAndAnUnrankedPlayerMayNot()
    {
        // A closed event's countdown stops at zero, and rank 4 may claim.
        XGSRRankRewardViewVC view = RankView(OpenEvent(false));
        Assert.Equal(XGSRRankRewardStatus.Enable, view.RewardStatus);
        Assert.Equal("00:00:00", view.CountDown);

        // [-1, 0] leaves the player unranked; the view shows 1000+ and refuses the claim.
        game.Reply("xgsr.get_rank", 1000, "{" + Rank.Replace("[3, 50]", "[-1, 0]") + "}");
        view.OnClick_Ranking();
        GameFixture.RunUntil(() => view.MyRank == "1000+");

        Assert.Equal(XGSRRankRewardStatus.RankTooLow, view.RewardStatus);
    }

    [Fact]
    public void TheFullRankingListsThePlayersAndTheOwnRow()
    {
        XGSRRankRewardViewVC view = RankView(OpenEvent());
        // [6, 70] moves the own row to rank 7 with score 70.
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
        // The reply adds 1000 gold and sets the total to 1100, which the record takes as its gold.
        game.Reply("xgsr.get_prank_reward", 1000, "{\"add\": {\"gold\": 1000}, \"resource\": {\"gold\": 1100}}");

        view.OnClick_GetReward();
        GameFixture.RunUntil(() => view.RewardStatus == XGSRRankRewardStatus.RewardReceived);

        Assert.Equal(1100, RecordManager.rec.gold);
        // got_prank_reward set to 1 marks the reward received.
        Assert.Equal(1, RecordManager.Inst.currentXGSRPersonalData.got_prank_reward);
        Assert.Equal("领取成功", Message.Message);
        Assert.Contains("\"module\":\"get_prank_reward\"", LastBody());
    }

    [Fact]
    public void TokensBuyAnItemAndCountTheExchange()
    {
        XGSRRootVC root = OpenEvent();
        root.main.OnClick_Exchange();
        // Row 1 is the dj021 exchange, as the request checked below shows: three exchanges left at
        // 200 tokens each.
        XGSRStore_ItemVC item = root.store.alloter.GetAvailableItems()[1].GetComponent<XGSRStore_ItemVC>();
        Assert.Equal(new[] { 3, 200 }, new[] { item.Times, item.Cost });
        // After the buy, 300 tokens less 200 leaves 100, and dj021 bought once leaves two of three
        // exchanges.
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
        // Row 0's limit is already used up by the logged-in buy counts, and row 2 costs more than
        // the 300 tokens held.
        var items = root.store.alloter.GetAvailableItems().Select(i => i.GetComponent<XGSRStore_ItemVC>()).ToList();
        // Taken first, so that after three more frames the count shows no request was sent at all.
        int sent = game.Server.Received.Count;

        items[0].OnClick_Buy();
        Assert.Equal("兑换次数已经用完", Message.Message);
        items[2].OnClick_Buy();
        Assert.Equal("积分不足", Message.Message);
        EngineLoop.Run(3);
        Assert.Equal(sent, game.Server.Received.Count);
    }

    [Fact]
    public void EachTestItemOfTheWeaponViewShowsTheNextWeapon()
    {
        XGSRRootVC root = OpenEvent();
        root.main.OnClick_Weapon();
        // Weapon ids in config order.
        string[] weapons = ConfigManager.Inst.config_xgsr_weapons.array.Select(w => w.xgsr_weapon_id).ToArray();

        string[] shown = root.weapon.GetComponentsInChildren<XGSRTestItem>().Select(t => t.GetComponent<ItemVC>().Item.itemId).ToArray();

        Assert.Equal(2, shown.Length);
        // The second test item shows the weapon after the first in config order, wrapping to the
        // start: with three weapons and the first item on the last one, (2 + 1) % 3 gives 0.
        Assert.Equal(weapons[(Array.IndexOf(weapons, shown[0]) + 1) % weapons.Length], shown[1]);
    }
}
