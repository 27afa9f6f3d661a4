/*
 * Drives the achievement, task, activity and welfare screens through the shared game fixture and
 * checks what they show and send. Each test logs in with a JSON record, queues canned server
 * replies by route with a result code (1000 where the step should succeed), then enters a game
 * state or clicks a view and runs engine frames until the reply has been applied. Results are read
 * from view components reached through CommonObjects, from RecordManager's record, and from
 * game.Server.Received. Received grows through a whole test, so checks that care about one action
 * count only what follows a saved index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class ActivityTests
{
    readonly GameFixture game;
    /// <summary>
    /// Smallest login record, a uid and nothing else, for screens whose data comes from replies.
    /// </summary>
    const string U1 = "{\"uid\": \"u1\"}";
    // Claimed counts and statistics of the four achievement groups (types 2, 4, 40, 55).
    const string Tasks = "{\"uid\": \"u1\", \"taskMap\": {\"SnCountReward\": [1, 0, 0, 0], \"SnCountData\": [12, 0, 0, 0]}";
    /// <summary>
    /// Reply body for activity.enter: the running activity act01, the daily charge loop loop01, and
    /// a run log in which act01 spans 86400 seconds, one day, from its start timestamp.
    /// </summary>
    const string RunLog = "{\"activityMap\": {\"activityId\": \"act01\"}, \"currentLoopDailyChargeReward\": \"loop01\", " +
        "\"list\": {\"act01\": {\"start\": 1700000000, \"end\": 1700086400}}}";

    public ActivityTests(GameFixture fixture) => game = fixture;

    static CommonObjects UI => CommonObjects.Inst;

    /// <summary>
    /// Component T of every item the alloter currently has available, in the alloter's order.
    /// </summary>
    static T[] Items<T>(UIItemAlloter alloter) => alloter.GetAvailableItems().Select(go => go.GetComponent<T>()).ToArray();

    AcvGroupVC[] Groups()
    {
        // Tasks lacks its closing brace so other tests can append fields; here it is closed with
        // nothing added.
        game.LogIn(Tasks + "}");
        // Enter reports whether the state was reached, so a failed entry stops the test here
        // instead of at an empty list.
        Assert.True(GameFixture.Enter(GameStateEnum.Achievement));
        return Items<AcvGroupVC>(UI.achievement.Component.alloter);
    }

    AcvDetailItemVC[] FirstGroupRows()
    {
        // Clicking the first group card fills the detail alloter with that group's steps.
        Groups()[0].OnClick();
        return Items<AcvDetailItemVC>(UI.achievement.Component.detail.alloter);
    }

    // Enters a screen that asks for the activities; gives the modules and item groups sent.
    string[] EnterActivityScreen(GameStateEnum state)
    {
        game.LogIn(U1);
        // Both replies are queued before Enter, which sends the requests; the group reply adds
        // act02, ending at 5, to the run log list.
        game.Reply("activity.enter", 1000, RunLog);
        game.Reply("activity.group", 1000, "{\"list\": {\"act02\": {\"end\": 5}}}");
        // Only requests after this index are mapped, so earlier traffic in the test is ignored.
        int sent = game.Server.Received.Count;
        Assert.True(GameFixture.Enter(state));
        // Each request becomes its module plus the first character after item_group_id": in its
        // body, so a group request for group 2 reads group2; every request the entry sends must
        // carry that key, or Split yields one part and index 1 throws.
        return game.Server.Received.Skip(sent).Select(r => r.Module + r.Body.Split("item_group_id\":")[1][0]).ToArray();
    }

    void OpensWithoutRequest(GameStateEnum state, Func<GameObject> panel)
    {
        game.LogIn(U1);
        int sent = game.Server.Received.Count;
        Assert.True(GameFixture.Enter(state));
        Assert.True(panel().activeInHierarchy);
        // Equal counts prove the screen opened from data already held, with no request sent.
        Assert.Equal(sent, game.Server.Received.Count);
    }

    [Fact]
    public void AchievementScreenListsTheGroups()
    {
        Assert.Equal(new[] { "寻访", "处理事务", "门客升级", "加入联盟" }, Groups().Select(c => c.Name));
        Assert.False(UI.achievement.Component.detail.gameObject.activeSelf);
    }

    [Fact]
    public void GroupCardShowsProgressAndRedDot()
    {
        AcvGroupVC[] cards = Groups();
        // First group: one step claimed (SnCountReward[0] = 1) of three, progress 12 from
        // SnCountData[0], and a reward waiting; the second group, all zeros, shows none.
        Assert.Equal((1, 3, 1L, 12L, true), (cards[0].GroupProgress, cards[0].GroupTarget, cards[0].AcvTarget, cards[0].AcvProgress, cards[0].RewardAvailable));
        Assert.Equal((0, 0L, false), (cards[1].GroupProgress, cards[1].AcvTarget, cards[1].RewardAvailable));
        cards[0].OnClick();
        Assert.True(UI.achievement.Component.detail.gameObject.activeSelf);
    }

    /// <summary>
    /// Step 0 is already claimed, so it sinks below the unclaimed steps 1 and 2.
    /// </summary>
    [Fact]
    public void DetailListsUnclaimedStepsFirst() => Assert.Equal(new[] { 1, 2, 0 }, FirstGroupRows().Select(r => r.Id));

    [Fact]
    public void DetailRowShowsStatusAndReward()
    {
        AcvDetailItemVC[] rows = FirstGroupRows();
        // Step 1 has reached its target, step 2 has not, and step 0 was claimed before.
        Assert.Equal(new[] { AchievementStatus.Complete, AchievementStatus.Disable, AchievementStatus.RewardReceived }, rows.Select(r => r.Status));
        // Progress 12 against target 10 is why step 1 is Complete, and it is the current step.
        Assert.Equal((12L, 10L, "仙玉+40", true), (rows[0].Progress, rows[0].Target, rows[0].Reward, rows[0].IsCurrent));
    }

    [Fact]
    public void ClaimingARewardRefreshesTheRows()
    {
        AcvDetailItemVC row = FirstGroupRows()[0];
        // The reply raises the claimed count of the first group to 2, which turns the row to
        // RewardReceived once applied.
        game.Reply("task.reward", 1000, "{\"SnCountReward\": [2, 0, 0, 0]}");
        row.OnClick_GetReward();
        GameFixture.RunUntil(() => row.Status == AchievementStatus.RewardReceived);

        Assert.Equal(2, RecordManager.rec.taskMap.SnCountReward[0]);
        // The claim request carries task_type 3 and id 2 for the row whose Id is 1.
        Assert.Contains("\"task_type\":3,\"id\":2", game.Server.Received.Last().Body);
        Assert.Equal("领取成功", UI.message.Component.Message);
    }

    [Fact]
    public void TaskProgressComesFromTheRecord()
    {
        // Three heroes at levels 12, 10 and 3, and activity task 7 at 3 in tasksn, close the Tasks
        // record.
        game.LogIn(Tasks + ", \"heroMap\": {\"h1\": {\"level\": 12}, \"h2\": {\"level\": 10}, \"h3\": {\"level\": 3}}, \"activityMap\": {\"tasksn\": {\"7\": 3}}}");
        Task heroes = new Task(), active = new Task(), visits = new Task();
        // Condition 2:10 expects progress 2, matching h1 and h2 at level 10 or above, and
        // ConditionValue 2, the number before the colon.
        heroes.SetData(TaskType.Achievement, 40, "2:10");
        // Active task 7 reads 3 from tasksn against a target of 5, so it is not done.
        active.SetData(TaskType.Active, 7, "5");
        // Achievement type 2 reads its progress 12 from SnCountData[0], which meets the target 10.
        visits.SetData(TaskType.Achievement, 2, "10");

        Assert.Equal((2L, 2L, true), (heroes.progress, heroes.ConditionValue, heroes.IsDone()));
        Assert.Equal((3L, false), (active.progress, active.IsDone()));
        Assert.Equal((12L, true), (visits.progress, visits.IsDone()));
        // A non-numeric value after the colon makes SetData throw FormatException.
        Assert.Throws<FormatException>(() => new Task().SetData(TaskType.Daily, 1, "hero01:x"));
    }

    [Fact]
    public void DailyTaskScreenOpens() => OpensWithoutRequest(GameStateEnum.DailyTask, () => UI.dailyTaskVC.Inst);

    [Fact]
    public void ActivityScreenLoadsEnterThenGroup()
    {
        // Activity sends enter (group 0 in its body) and then a group request for group 2.
        Assert.Equal(new[] { "enter0", "group2" }, EnterActivityScreen(GameStateEnum.Activity));
        Assert.Equal("act01", RecordManager.rec.activityMap.activityId);
        // The run log holds act01 from the enter reply and act02 from the group reply.
        Assert.Equal(new[] { "act01", "act02" }, RecordManager.Inst.activityRunLog.list.Keys.OrderBy(k => k));
        Assert.True(UI.activity.Inst.activeInHierarchy);
    }

    [Fact]
    public void EntryFailingAtEitherStepReportsFalse()
    {
        game.LogIn(U1);
        // 1001 fails the enter step; the count check below shows that no further request follows
        // it.
        game.Reply("activity.enter", 1001);
        int sent = game.Server.Received.Count;
        Assert.False(GameFixture.Enter(GameStateEnum.Shop));
        Assert.Equal(sent + 1, game.Server.Received.Count);

        // This time only enter is answered and the group 1 request of ChargeReward is not, so
        // entry still fails and the state stays Home.
        game.Reply("activity.enter", 1000, RunLog);
        Assert.False(GameFixture.Enter(GameStateEnum.ChargeReward));
        Assert.Equal(GameStateEnum.Home, GameStateManager.Inst.curGameStateType);
    }

    [Fact]
    public void ActivityScreenListsTheRunningActivitiesAndACardOpensItsDetail()
    {
        EnterActivityScreen(GameStateEnum.Activity);
        ActivityCardVC[] cards = Items<ActivityCardVC>(UI.activity.Component.alloter);
        ActivityDetailVC detail = UI.activity.Component.detail;
        Assert.Equal(new[] { "每日充值", "势力冲榜" }, cards.Select(c => c.ActivityName));
        Assert.Equal("11月15日06点", cards[0].StartTime);
        Assert.False(detail.gameObject.activeSelf);

        cards[0].OnClick_GoDetail();

        // Opening a card copies its name and end time into the detail panel.
        Assert.Equal((true, "每日充值", cards[0].EndTime), (detail.gameObject.activeSelf, detail.ActivityName, detail.EndTime));
    }

    [Fact]
    public void ActivityTaskScreenNeedsEnter()
    {
        Assert.Equal(new[] { "enter0" }, EnterActivityScreen(GameStateEnum.ActivityTask));
        Assert.Equal("loop01", RecordManager.Inst.currentLoopDailyChargeReward);
        Assert.True(UI.activityTask.Inst.activeInHierarchy);
    }

    [Fact]
    public void ActivityExchangeScreenNeedsEnter()
    {
        Assert.Equal(new[] { "enter0" }, EnterActivityScreen(GameStateEnum.ActivityExchange));
        Assert.True(UI.activityExchange.Inst.activeInHierarchy);
    }

    [Fact]
    public void ChargeRewardScreenLoadsGroup1AndShowsTheDailyChargeLoop()
    {
        Assert.Equal(new[] { "enter0", "group1" }, EnterActivityScreen(GameStateEnum.ChargeReward));
        YamenPRankViewVC view = UI.chargeReward.Component.dailyCharge;
        ChargeReward_DailyChargeItemVC[] rows = Items<ChargeReward_DailyChargeItemVC>(view.alloter);
        Assert.Equal(("11月15日", "11月16日"), (view.StartTime, view.EndTime));
        // Three daily rows, the charge rising by 6 per day, each with two reward items in its own
        // alloter.
        Assert.Equal(new[] { (1, 6), (2, 12), (3, 18) }, rows.Select(r => (r.Day, r.Charge)));
        Assert.Equal(2, rows[0].alloter.GetAvailableItems().Count);

        // Changing the loop id, announcing a record update and running one frame empties the daily
        // charge rows, so the view rebuilds from the record on change.
        RecordManager.Inst.currentLoopDailyChargeReward = "none";
        RecordManager.Inst.func_UpdateRecord_hx();
        EngineLoop.Step();
        Assert.Empty(view.alloter.GetAvailableItems());
    }

    [Fact]
    public void ShopLoadsGroup3()
    {
        Assert.Equal(new[] { "enter0", "group3" }, EnterActivityScreen(GameStateEnum.Shop));
        Assert.True(UI.shop.Inst.activeInHierarchy);
    }

    [Fact]
    public void TheWelfareScreenSignsInOnceADay()
    {
        LocalSaveManager.Inst.SetInt("DailySignLastDay", -1); // this device never signed in
        game.LogIn("{\"gold\": 5}");
        // The reply's resource gold of 50 replaces the record's 5 rather than adding to it, as the
        // wait for exactly 50 shows.
        game.Reply("fuli.sign", 1000, "{\"resource\": {\"gold\": 50}}");
        Assert.True(GameFixture.Enter(GameStateEnum.Fuli));
        DailySignItemVC sign = UI.fuli.Inst.GetComponentInChildren<DailySignItemVC>();
        sign.OnClick_Sign();
        GameFixture.RunUntil(() => RecordManager.rec.gold == 50);
        Assert.Equal(("签到成功", false), (UI.message.Component.Message, sign.CanSign));

        // A repeat-day result shows the already-signed message and leaves gold at 50, ignoring the
        // 90 in its body.
        game.Reply("fuli.sign", (int)SERVER_RET.RET_REPEAT_SIGN_DAY, "{\"resource\": {\"gold\": 90}}");
        sign.OnClick_Sign();
        GameFixture.RunUntil(() => UI.message.Component.Message == "今日已签到");
        Assert.Equal(50, RecordManager.rec.gold);
        // The repeated tap still sent a request, under module sign.
        Assert.Equal("sign", game.Server.Received.Last().Module);
    }
}
