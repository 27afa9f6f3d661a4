/*
 * Tests for home, the city, the boss screen, management production, the campaign and affairs. Each
 * test logs in, queues replies per route, and either enters a state through GameFixture or calls a
 * state's SendRequest directly. Screens are checked by whether their CommonObjects instances exist
 * and are active. Records are checked after accepted replies, and after refused ones to see that
 * they are unchanged. The helpers keep the needed order for each case: queue the reply, count the
 * sent requests, trigger, then wait until a new request appears and run a few more frames so its
 * reply is handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class HomeTests
{
    readonly GameFixture game;

    public HomeTests(GameFixture fixture)
    {
        game = fixture;
    }

    /// <summary>
    /// Sends a screen's entry request and gives every onRequestDone it reports.
    /// </summary>
    static List<bool> Request(GameStateEnum state)
    {
        List<bool> done = new List<bool>();
        GameState screen = GameStateManager.Inst.FindState(state);
        // The state's callback is replaced, so only this helper sees the reports. RunUntil returns
        // at the first report; a one-item result shows only that no second report came before
        // then.
        screen.onRequestDone = ok => done.Add(ok);
        screen.SendRequest();
        GameFixture.RunUntil(() => done.Count > 0);
        return done;
    }

    // Opens management on the given production record and taps a collect button answered with the given reply.
    ManageVC Collect(string produce, ProduceType type, int status, string reply)
    {
        // The enter_produce reply must be queued before entering Manage, and the exc_produce reply
        // before the tap, because each reply is consumed by the next request on its route.
        game.Reply("enter_produce", 1000, produce);
        Assert.True(GameFixture.Enter(GameStateEnum.Manage));
        game.Reply("exc_produce", status, reply);
        int sent = game.Server.Received.Count(r => r.Route == "exc_produce");
        ManageVC manage = CommonObjects.Inst.manageVC.Component;
        manage.OnClick_Collect((int)type);
        // Waits for a new exc_produce request rather than any request, then runs three frames so
        // the reply is handled before the view is returned.
        GameFixture.RunUntil(() => game.Server.Received.Count(r => r.Route == "exc_produce") > sent);
        EngineLoop.Run(3);
        return manage;
    }

    [Fact]
    public void HomeFetchesTheRecordAndShowsItsFourPanels()
    {
        game.LogIn("{\"recordName\": \"Li\"}");
        // Entering Boss first makes Home a real transition, and lets the test check below that the
        // boss panel is destroyed on leaving.
        Assert.True(GameFixture.Enter(GameStateEnum.Boss));
        game.Reply("home_info", 1000, "{\"record\": {\"recordName\": \"Zhao\"}}");
        Assert.True(GameFixture.Enter(GameStateEnum.Home));

        Assert.Equal("Zhao", RecordManager.rec.recordName);
        Assert.True(CommonObjects.Inst.homeUI.instance.activeInHierarchy);
        Assert.True(CommonObjects.Inst.topPlayerInfoVC.instance.activeInHierarchy);
        Assert.True(CommonObjects.Inst.bottomNavBarVC.instance.activeInHierarchy);
        Assert.True(CommonObjects.Inst.leaveHomeButton.instance.activeInHierarchy);
        Assert.Null(CommonObjects.Inst.boss.instance);
    }

    [Fact]
    public void TheCityRefreshesMailThenHomeInfoAndShowsItsPanels()
    {
        game.LogIn("{}");
        game.Reply("mail", 1000, "{\"mail\": []}");
        game.Reply("home_info", 1000, "{\"record\": {\"recordName\": \"Zhao\"}}");
        Assert.True(GameFixture.Enter(GameStateEnum.City));

        // The last two requests sent must be mail, then home_info, in that order, with mail sent
        // as a refresh.
        var sent = game.Server.Received.Skip(game.Server.Received.Count - 2).ToList();
        Assert.Equal(new[] { "mail", "home_info" }, sent.Select(r => r.Route));
        Assert.Equal("refresh", sent[0].Module);
        Assert.Equal("Zhao", RecordManager.rec.recordName);
        Assert.True(CommonObjects.Inst.cityVC.instance.activeInHierarchy);
        Assert.True(CommonObjects.Inst.GoHomeButton.instance.activeInHierarchy);
        Assert.True(CommonObjects.Inst.topPlayerInfoVC.instance.activeInHierarchy);
        Assert.Null(CommonObjects.Inst.homeUI.instance);
    }

    [Fact]
    public void FailedHomeOrMailRepliesKeepTheScreenAndTheRecord()
    {
        game.LogIn("{\"recordName\": \"Li\"}");
        // A home_info reply with status 1001 is refused: entry fails and recordName stays "Li",
        // even though the body carries a new name.
        game.Reply("home_info", 1001, "{\"record\": {\"recordName\": \"Zhao\"}}");
        Assert.False(GameFixture.Enter(GameStateEnum.Home));
        Assert.Equal("Li", RecordManager.rec.recordName);

        game.Reply("mail", 1001);
        int homeInfos = game.Server.Received.Count(r => r.Route == "home_info");
        // When the mail refresh is refused, home_info is never sent; the frames run afterwards
        // give a late send the chance to show up before the count is compared.
        Assert.False(GameFixture.Enter(GameStateEnum.City));
        EngineLoop.Run(3);
        Assert.Equal(homeInfos, game.Server.Received.Count(r => r.Route == "home_info"));
        Assert.Equal(GameStateEnum.Home, GameStateManager.Inst.curGameStateType);
    }

    [Fact]
    public void TheStageCameraStaysWithinItsLimitsAndIsResetWhenHidden()
    {
        game.LogIn("{}");
        // The camera starts at x 50, outside the range -20 to 20, so the first frame must clamp it
        // to 20.
        Camera.main.transform.position = new Vector3(50, 0, -10);
        GameObject stage = new GameObject("HomeStage");
        StageCameraController controller = stage.AddComponent<StageCameraController>();
        controller.minX = -20;
        controller.maxX = 20;

        EngineLoop.Step();
        Assert.Equal(20f, Camera.main.transform.position.x);
        stage.SetActive(false);
        // Deactivating the stage resets the camera straight away, without a further frame.
        Assert.Equal(0f, Camera.main.transform.position.x);
        UnityEngine.Object.Destroy(stage);
    }

    [Fact]
    public void ManagementTakesTheProductionRecordAndOpensOnce()
    {
        game.LogIn("{}");
        game.Reply("enter_produce", 1000, "{\"business\": {\"sum\": 120, \"times\": 2}, \"up\": 5, \"refresh\": 60}");
        // lastUpdateTime must be stamped from simulated server time while the reply is handled, so
        // it falls between the times read before and after.
        long before = NetConfigManager.Inst.SimServerTime;
        Assert.Equal(new[] { true }, Request(GameStateEnum.Manage));
        // Request only sends the entry request; ToState then switches to the screen.
        GameFixture.ToState(GameStateEnum.Manage);

        Record_ProduceMap produce = RecordManager.rec.produceMap;
        Assert.Equal(120, produce.business.sum);
        Assert.Equal(5, produce.up);
        Assert.InRange(produce.business.lastUpdateTime, before, NetConfigManager.Inst.SimServerTime);
        Assert.True(CommonObjects.Inst.manageVC.instance.activeInHierarchy);
    }

    [Fact]
    public void CollectingSoldiersReplacesTheSlotAndPaysFood()
    {
        game.LogIn("{\"food\": 100}");
        ManageVC manage = Collect("{\"soldiers\": {\"times\": 3}, \"refresh\": 60}", ProduceType.soldiers, 1000,
            "{\"soldiers\": {\"sum\": 40, \"times\": 2}, \"resource\": {\"soldier\": 40}, \"extension\": {\"add\": 30}}");

        // The reply replaces the soldiers slot with sum 40 and times 2. Food falls from 100 to 70
        // by the extension's add of 30, and soldier is set to 40 from the resource block.
        GameFixture.RunUntil(() => manage.Soldiers.Times == 2);
        Assert.Equal(40, manage.Soldiers.Sum);
        Assert.Equal(70, RecordManager.rec.food);
        Assert.Equal(40, RecordManager.rec.soldier);
        Assert.Equal("soldiers", game.Server.Received.Last(r => r.Route == "exc_produce").Module);
    }

    [Fact]
    public void OneKeyCollectsEverySlotAndARefusalChangesNothing()
    {
        game.LogIn("{}");
        ManageVC manage = Collect("{\"business\": {\"times\": 3}, \"agriculture\": {\"times\": 1}, \"up\": 5, \"refresh\": 60}",
            ProduceType.onekey, 1001, "{}");
        Assert.Equal(3, manage.Business.Times);
        Assert.Equal(3, RecordManager.rec.produceMap.business.times);

        // An accepted reply with an empty body still sets every slot to zero uses, in both the
        // view and the record.
        game.Reply("exc_produce", 1000, "{}");
        manage.OnClick_Collect((int)ProduceType.onekey);
        GameFixture.RunUntil(() => manage.Business.Times == 0);
        Assert.Equal(0, manage.Agriculture.Times);
        Assert.Equal(0, RecordManager.rec.produceMap.agriculture.times);
        Assert.Equal("onekey", game.Server.Received.Last(r => r.Route == "exc_produce").Module);
    }

    [Fact]
    public void TheProductionCounterCountsDownThenRefillsUses()
    {
        // Time is read before login so the slot's timestamp can be placed 500 seconds in the past.
        long now = NetConfigManager.Inst.SimServerTime;
        game.LogIn("{}");
        game.Reply("enter_produce", 1000, "{\"up\": 3, \"refresh\": 1000, \"business\": {\"times\": 0, \"time\": " + (now - 500) + "}}");
        Assert.True(GameFixture.Enter(GameStateEnum.Manage));
        ProductVM counter = CommonObjects.Inst.manageVC.Component.Business;
        EngineLoop.Step();
        Assert.Equal(0, counter.Times);
        // With refresh 1000 and the last use 500 seconds ago, 500 seconds remain, which is 8
        // minutes 20 seconds, so the text starts with "00:08:".
        Assert.StartsWith("00:08:", counter.CountDown);

        // Moving the clock to 1600 seconds after the read makes 2100 seconds since the slot time:
        // two full periods of 1000, giving 2 uses, which is under the cap of 3.
        NetConfigManager.Inst.SetServerTime(now + 1600);
        EngineLoop.Step();
        // Server time is set back to the real clock so later tests in the shared fixture are not
        // left with a shifted time.
        NetConfigManager.Inst.SetServerTime(DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        Assert.Equal(2, counter.Times);
        Assert.Equal(2, RecordManager.rec.produceMap.business.times);
    }

    [Fact]
    public void TheCampaignTakesSoldiersAndBattleMapAndOpensOnce()
    {
        game.LogIn("{\"soldier\": 10}");
        game.Reply("enter_stage", 1000, "{\"soldier\": 500, \"battleMap\": {\"chapter\": 3}}");
        Assert.Equal(new[] { true }, Request(GameStateEnum.Campaign));
        GameFixture.ToState(GameStateEnum.Campaign);

        Assert.Equal(500, RecordManager.rec.soldier);
        Assert.Equal(3, RecordManager.rec.battleMap.chapter);
        Assert.True(CommonObjects.Inst.campaignVC.instance.activeInHierarchy);
        // The fight view is created but left inactive, and its stage is put under stageroot.
        Assert.False(CommonObjects.Inst.fightVC.instance.activeSelf);
        Assert.Same(CommonObjects.Inst.stageroot.transform, CommonObjects.Inst.fightStage.instance.transform.parent);
    }

    [Fact]
    public void RefusedEnterRepliesReportFalseOnceAndKeepTheRecord()
    {
        game.LogIn("{\"soldier\": 10}");
        game.Reply("enter_produce", 1001);
        // Refused bodies are queued with data, so the test can show that a refusal ignores a body
        // it receives.
        game.Reply("enter_stage", 1001, "{\"soldier\": 500}");
        game.Reply("enter_master", 1001, "{\"msg\": \"busy\"}");
        Record_Master master = RecordManager.rec.masterMap;
        Assert.Equal(new[] { false }, Request(GameStateEnum.Manage));
        Assert.Equal(new[] { false }, Request(GameStateEnum.Campaign));
        Assert.Equal(new[] { false }, Request(GameStateEnum.Affair));
        EngineLoop.Run(3);
        Assert.Equal(10, RecordManager.rec.soldier);
        // The same object shows masterMap was not replaced by the refused enter_master reply.
        Assert.Same(master, RecordManager.rec.masterMap);
        Assert.Equal(GameStateEnum.Home, GameStateManager.Inst.curGameStateType);
    }

    [Fact]
    public void RequestsSentWithoutACallbackTakeTheirRepliesAndARefusedCollectionKeepsTheRecord()
    {
        game.LogIn("{\"gold\": 5, \"soldier\": 10, \"masterMap\": {}}");
        Record_Master master = RecordManager.rec.masterMap;
        game.Reply("exc_master", (int)SERVER_RET.RET_SAVE_DATA_ERROR, "{\"resource\": {\"gold\": 300}}");
        game.Reply("enter_stage", 1000, "{\"soldier\": 500}");
        game.Reply("enter_produce", 1000, "{\"up\": 5}");

        // Thrown runs the handlers without entry callbacks, and every reply must be handled
        // without an exception.
        Assert.Empty(GameFixture.Thrown(new ExcMasterHandler(ExcMasterHandler.MasterModule.resource), new EnterCampaignHandler(), new EnterProduceHandler()));

        // The refused exc_master reply leaves masterMap and gold unchanged, while the other two
        // replies are applied.
        Assert.Same(master, RecordManager.rec.masterMap);
        Assert.Equal(5, RecordManager.rec.gold);
        Assert.Equal(500, RecordManager.rec.soldier);
        Assert.Equal(5, RecordManager.rec.produceMap.up);
    }

    [Fact]
    public void TheBossScreenShowsItsPanel()
    {
        game.LogIn("{}");
        Assert.True(GameFixture.Enter(GameStateEnum.Boss));
        Assert.True(CommonObjects.Inst.boss.instance.activeInHierarchy);
        Assert.NotNull(CommonObjects.Inst.boss.Component);
        Assert.Null(CommonObjects.Inst.homeUI.instance);
    }

    [Fact]
    public void AffairsTakeTheMasterRecordAndOpen()
    {
        game.LogIn("{}");
        game.Reply("enter_master", 1000, "{}");
        long before = NetConfigManager.Inst.SimServerTime;
        Assert.True(GameFixture.Enter(GameStateEnum.Affair));

        Assert.InRange(RecordManager.rec.masterMap.lastUpdateTime, before, NetConfigManager.Inst.SimServerTime);
        Assert.True(CommonObjects.Inst.affair.instance.activeInHierarchy);
    }

    [Fact]
    public void CollectingAffairsSetsResourcesPropsAndTheAchievementCount()
    {
        game.LogIn("{\"gold\": 5, \"taskMap\": {\"SnCountData\": [0, 2]}}");
        game.Reply("enter_master", 1000, "{}");
        game.Reply("exc_master", 1000, "{\"resource\": {\"gold\": 300}, \"props\": {\"item01\": 4}, \"record\": {}}");
        Assert.True(GameFixture.Enter(GameStateEnum.Affair));
        CommonObjects.Inst.affair.Component.OnClick_Collect((int)ExcMasterHandler.MasterModule.resource);
        // The wait ends when gold is set to 300 from the reply's resource block; it is set, not
        // added to the starting 5.
        GameFixture.RunUntil(() => RecordManager.rec.gold == 300);

        Assert.Equal(4, RecordManager.rec.propsMap["item01"]);
        // The collection adds one to the second counter, which started at 2.
        Assert.Equal(3, RecordManager.rec.taskMap.SnCountData[1]);
        Assert.Contains("\"module\":\"resource\"", game.Server.Received.Last(r => r.Route == "exc_master").Body);
    }
}
