/*
 * Drives the visit screen from end to end. Each test logs in, queues canned server replies keyed
 * by module and action with code 1000, and opens the screen. It then checks the record in
 * RecordManager, the screen's bound properties and the requests the fake server received. VisitMap
 * and Meet build the JSON those replies carry: visit times, luck, and a Unix timestamp counted
 * back from now for the refill timer. Actions that must not reach the server are checked by
 * comparing Received.Count before and after. A reply with code 1001 makes the refresh fail.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class VisitTests
{
    /// <summary>
    /// Shared fixture injected by xUnit for the "game" collection.
    /// </summary>
    readonly GameFixture game;

    public VisitTests(GameFixture fixture)
    {
        game = fixture;
    }

    /// <summary>
    /// times is the current visit count and the limit is fixed at 5. time is secondsAgo seconds
    /// before now in Unix seconds, and the screen counts its refill from it.
    /// </summary>
    static string VisitMap(int times, int luck, int secondsAgo = 0)
    {
        return "{\"times\": " + times + ", \"limit\": 5, \"luck\": " + luck + ", \"time\": " + (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - secondsAgo) + "}";
    }

    // Logs in at guanzhi level 3 (VIP 2, wife01 known) and opens the visit screen.
    VisitVC OpenVisit(int times, int luck, int secondsAgo = 0, string extra = "")
    {
        // Gives 1000 copper, 100 food and 1000 gold for the relief and cost checks, and wife01
        // already unlocked with meet 1 and intimacy 5 as the base that visit gains add to; extra
        // appends more record fields.
        game.LogIn("{\"guanzhiLevel\": 3, \"vipLevel\": 2, \"copper\": 1000, \"food\": 100, \"gold\": 1000, \"wifeMap\": {\"wife01\": {\"islock\": 1, \"meet\": 1, \"intimacy\": 5}}" + extra + "}");
        // The refresh reply carries the visit map and a cost of 120, which later shows as both the
        // copper and the food relief price.
        game.Reply("meet.refresh", 1000, "{\"resource\": {\"visitMap\": " + VisitMap(times, luck, secondsAgo) + ", \"cost\": 120}}");
        Assert.True(GameFixture.Enter(GameStateEnum.Visit));
        EngineLoop.Step();
        return CommonObjects.Inst.visit.Component;
    }

    /// <summary>
    /// Builds a meet or onekey reply. The record resets visits to 2 at luck 50, and add.record and
    /// add.wife hold gains added onto the record. Copper becomes 1100, and unlock_wife lists newly
    /// unlocked wives.
    /// </summary>
    static string Meet(string wife, string record, string unlock)
    {
        return "{\"record\": {\"visitMap\": " + VisitMap(2, 50) + "}, \"add\": {\"record\": {" + record + "}, \"wife\": {" + wife + "}}, \"resource\": {\"copper\": 1100}, \"unlock_wife\": {" + unlock + "}}";
    }

    [Fact]
    public void EnteringVisitShowsTheServersTimesLuckAndCosts()
    {
        // Luck 61 shows 7 luck icons, and the cost of 120 gives a gold relief price of 30.
        VisitVC visit = OpenVisit(3, 61);

        Assert.Equal("refresh", game.Server.Received.Last().Module);
        Assert.Equal(3, visit.Times);
        Assert.Equal(5, visit.MaxTimes);
        Assert.Equal(7, visit.LuckIconNumber);
        Assert.Equal(120, visit.Cost);
        Assert.Equal(120, visit.RelieveCopperNumber);
        Assert.Equal(120, visit.RelieveFoodNumber);
        Assert.Equal(30, visit.RelieveGoldNumber);
        Assert.Equal(10, visit.CopperRelieveLuck);
        Assert.Equal(2, visit.FreeLuckPerDay);
        Assert.False(visit.ShowOneKey);
        Assert.False(visit.meetingWindow.gameObject.activeSelf);
    }

    [Fact]
    public void VisitTimesRefillWhenASlotPasses()
    {
        // Zero visits with the timestamp 1797 seconds back. The countdown reads one to three
        // seconds, so the 1800-second slot is about to pass and later frames raise times to 1.
        VisitVC visit = OpenVisit(0, 50, 1797);
        EngineLoop.Step();

        Assert.Matches("^00:00:0[1-3]$", visit.CountDown);
        GameFixture.RunUntil(() => visit.Times == 1);
    }

    [Fact]
    public void AVisitScrollsToTheWifesBuildingAndShowsTheMeeting()
    {
        VisitVC visit = OpenVisit(3, 50);
        // The reply is queued before the click, because OnClick_Visit sends meet at once.
        game.Reply("meet.meet", 1000, Meet("\"wife01\": {\"meet\": 1, \"intimacy\": 2}", "", ""));

        // The meeting window opens only some frames after the click, so the test waits for it
        // rather than checking at once.
        visit.OnClick_Visit();
        GameFixture.RunUntil(() => visit.meetingWindow.gameObject.activeSelf);

        Assert.Equal("meet", game.Server.Received.Last().Module);
        Assert.Equal("貂蝉", visit.meetingWindow.RoleName);
        Assert.Equal(2, visit.meetingWindow.Intimacy);
        // Gains add to the record: meet 1 + 1 = 2 and intimacy 5 + 2 = 7. Copper is replaced by
        // the resource value 1100, and times by the record's 2.
        Assert.Equal(2, RecordManager.rec.wifeMap["wife01"].meet);
        Assert.Equal(7, RecordManager.rec.wifeMap["wife01"].intimacy);
        Assert.Equal(1100, RecordManager.rec.copper);
        Assert.Equal(2, visit.Times);
        Assert.False(visit.buttonMask.activeSelf);
    }

    [Fact]
    public void AOneKeyVisitReportsEachGainOnceThenShowsTheWivesMet()
    {
        VisitVC visit = OpenVisit(3, 50);
        // With the toggle on, the visit button sends onekey instead of meet.
        visit.onekeyToggle.isOn = true;
        // bogus is not a known gain, so it produces no report row.
        game.Reply("meet.onekey", 1000, Meet("\"wife01\": {\"meet\": 1, \"intimacy\": 3}", "\"copper\": 100, \"bogus\": 5", ""));

        visit.OnClick_Visit();
        GameFixture.RunUntil(() => visit.meetingWindow.gameObject.activeSelf);

        Assert.Equal("onekey", game.Server.Received.Last().Module);
        // The rows come in this order: the copper gain, the wife's first meeting, then her
        // intimacy gain of 3.
        Assert.Equal(new[] { "银两 + 100", "貂蝉 对你产生好感！", "貂蝉 亲密度 + 3" },
            visit.onkeyReport.alloter.GetAvailableItems().Select(g => g.GetComponent<VisitOneKeyReportItemVC>().TextContent));
        Assert.Equal("貂蝉", visit.meetingWindow.RoleName);
    }

    [Fact]
    public void ARestoreItemRefillsVisitTimes()
    {
        // Zero visits and one dj022 item; Restore opens the single-item dialog for that item.
        VisitVC visit = OpenVisit(0, 50, 0, ", \"propsMap\": {\"dj022\": 1}");
        visit.OnClick_Restore();
        UseItemSingleVC use = CommonObjects.Inst.useItemSingle.Component;
        Assert.Equal("恢复体力", use.PropertyName);
        // The restore reply sets visits back to 5 and the item count to 0.
        game.Reply("meet.restore", 1000, "{\"record\": {\"visitMap\": " + VisitMap(5, 50) + "}, \"props\": {\"dj022\": 0}}");

        use.OnClick_Yes();
        GameFixture.RunUntil(() => visit.Times == 5);

        Assert.Equal("恢复成功", CommonObjects.Inst.message.Component.Message);
        Assert.Equal(0, RecordManager.rec.propsMap["dj022"]);
    }

    [Fact]
    public void CopperReliefRaisesLuckAndPaysTheCost()
    {
        VisitVC visit = OpenVisit(3, 50);
        visit.OnClick_AddLuck();
        Assert.True(visit.relieveWindow.activeSelf);
        // The reply sets luck to 60 and carries no copper, yet copper ends at 1000 - 120 = 880,
        // and the riser shows the gain 60 - 50 = 10.
        game.Reply("meet.copper", 1000, "{\"record\": {\"cost\": 120, \"luck\": 60}}");

        visit.OnClick_ManualRelieve_Copper();
        GameFixture.RunUntil(() => visit.Luck == 60);

        Assert.Equal("copper", game.Server.Received.Last().Module);
        Assert.Equal(880, RecordManager.rec.copper);
        Assert.Equal("赈灾成功", CommonObjects.Inst.message.Component.Message);
        Assert.Equal("10", visit.luckRewardRiser.itemAlloter.GetAvailableItems().Single().GetComponent<RewardRiserItem>().Number);
    }

    [Fact]
    public void ABuildingButtonListsTheRolesAndWivesOfItsBuilding()
    {
        VisitVC visit = OpenVisit(3, 50);
        // The first building button opens the info panel for that building.
        visit.buildingParent.GetChild(0).GetComponent<Button>().onClick.Invoke();

        Assert.True(visit.buildingInfo.gameObject.activeSelf);
        Assert.Equal("集市", visit.buildingInfo.BuildingName);
        var cards = visit.buildingInfo.alloter.GetAvailableItems().Select(g => g.GetComponent<BuildingInfoCardVC>()).ToList();
        // Two roles come first, then two wives; only wife cards set IsWife, and the last card
        // shows its unlock description.
        Assert.Equal(new[] { "王掌柜", "李员外", "貂蝉", "西施" }, cards.Select(c => c.RoleName));
        Assert.Equal(new[] { false, false, true, true }, cards.Select(c => c.IsWife));
        Assert.Equal("拜访事件：有机会获得美女", cards[3].UnlockDesc);
    }

    [Fact]
    public void AutoReliefSettingsAreKeptAndSentWithVisits()
    {
        VisitVC visit = OpenVisit(3, 50);
        game.Reply("meet.meet", 1000, Meet("", "", ""));
        // The saved target is set to 90 before the panel is shown, so the clicks start from 90.
        LocalSaveManager.Inst.SetInt(LocalSaveManager.AUTO_RELIEVE_VALUE, 90);
        AutoRelieveVC auto = visit.GetComponentInChildren<AutoRelieveVC>(true);
        GameObject panel = auto.gameObject;
        panel.SetActive(true);

        // The add, two subs and add leave the target at 88, and the copper toggle turns copper
        // relief on; both are still there when the panel is shown again.
        auto.OnClick_Add();
        auto.OnClick_Sub();
        auto.OnClick_Sub();
        auto.OnClick_Add();
        auto.OnToggleChanged_Copper(true);
        panel.SetActive(false);
        visit.OnClick_Visit();
        GameFixture.RunUntil(() => visit.meetingWindow.gameObject.activeSelf);

        // The visit request carries the settings as extension up 88 with key copper.
        Assert.Contains("\"extension\":{\"up\":88,\"key\":\"copper\"}", game.Server.Received.Last().Body);
        panel.SetActive(true);
        Assert.Equal(88, auto.TargetValue);
        Assert.True(auto.CopperRelieve);
        panel.SetActive(false);
        // The saved values go back to 90 with copper off, so later tests start from the same
        // settings.
        LocalSaveManager.Inst.SetInt(LocalSaveManager.AUTO_RELIEVE_VALUE, 90);
        LocalSaveManager.Inst.SetBool(LocalSaveManager.AUTO_RELIEVE_COPPER, false);
    }

    [Fact]
    public void NewlyUnlockedWivesJoinTheRecordAndTheMeetingShowsTheFirst()
    {
        VisitVC visit = OpenVisit(3, 50);
        // Two wives are unlocked and no wife gains come with them.
        game.Reply("meet.meet", 1000, Meet("", "", "\"wife02\": {\"islock\": 1}, \"wife03\": {\"islock\": 1}"));

        visit.OnClick_Visit();
        GameFixture.RunUntil(() => visit.meetingWindow.gameObject.activeSelf);

        Assert.Equal(1, RecordManager.rec.wifeMap["wife02"].islock);
        Assert.Equal(1, RecordManager.rec.wifeMap["wife03"].islock);
        // The meeting shows the first unlocked wife, with meet 0 since she has never been met.
        Assert.Equal("西施", visit.meetingWindow.RoleName);
        Assert.Equal(0, visit.meetingWindow.Meet);
    }

    [Fact]
    public void VisitsNeedTimesAndItemsAndAFailedRefreshKeepsTheRecord()
    {
        VisitVC visit = OpenVisit(0, 50);
        int sent = game.Server.Received.Count;

        // With zero visits, neither a normal nor a onekey visit sends anything. Restore without
        // dj022 ends on the item shortage message, and five frames pass to catch any late request.
        visit.OnClick_Visit();
        visit.onekeyToggle.isOn = true;
        visit.OnClick_Visit();
        visit.OnClick_Restore();
        EngineLoop.Run(5);
        Assert.Equal("道具不足", CommonObjects.Inst.message.Component.Message);
        Assert.Equal(sent, game.Server.Received.Count);

        // Code 1001 fails the refresh: Enter returns false and times stays 0 although the reply
        // says 4.
        game.Reply("meet.refresh", 1001, "{\"resource\": {\"visitMap\": " + VisitMap(4, 50) + ", \"cost\": 120}}");
        Assert.False(GameFixture.Enter(GameStateEnum.Visit));
        Assert.Equal(0, RecordManager.rec.visitMap.times);
    }

    [Fact]
    public void ReliefIsRefusedByLuckAndShortResources()
    {
        VisitVC visit = OpenVisit(3, 50);
        int sent = game.Server.Received.Count;
        // Food 100 is below the food price of 120, so food relief is refused before any request.
        visit.OnClick_ManualRelieve_Food();
        Assert.Equal("粮食不足", CommonObjects.Inst.message.Component.Message);

        // Luck is edited on the record and UpdateRecord pushes it to the screen. Copper relief is
        // refused above 90, and gold relief at 100.
        RecordManager.rec.visitMap.luck = 95;
        RecordManager.Inst.func_UpdateRecord_hx();
        visit.OnClick_ManualRelieve_Copper();
        Assert.Equal("运势大于90，无法赈灾", CommonObjects.Inst.message.Component.Message);

        RecordManager.rec.visitMap.luck = 100;
        RecordManager.Inst.func_UpdateRecord_hx();
        visit.OnClick_ManualRelieve_Gold();
        Assert.Equal("运势已满", CommonObjects.Inst.message.Component.Message);

        RecordManager.rec.visitMap.luck = 50;
        // Copper 50 is below the 120 copper price, so a confirm dialog offering the shop opens
        // instead of a request.
        RecordManager.rec.copper = 50;
        RecordManager.Inst.func_UpdateRecord_hx();
        visit.OnClick_ManualRelieve_Copper();
        Assert.Equal("银两不足，是否到商城购买？", CommonObjects.Inst.confirm.Component.Text);
        EngineLoop.Run(5);
        Assert.Equal(sent, game.Server.Received.Count);
    }

    [Fact]
    public void AFreeLuckResetSkipsTheGoldDialogAndIsUsedUp()
    {
        // VipMap.meet.luck_less set to 1 grants one free luck reset, read back as FreeTimes.
        VisitVC visit = OpenVisit(3, 50, 0, ", \"VipMap\": {\"meet\": {\"luck_less\": 1}}");
        Assert.Equal(1, visit.FreeTimes);
        game.Reply("meet.luck", 1000, "{\"record\": {\"gold\": 990, \"luck\": 70}}");

        // With a free reset, gold relief goes straight to the luck request, with no gold dialog.
        visit.OnClick_ManualRelieve_Gold();
        GameFixture.RunUntil(() => visit.Luck == 70);

        Assert.Equal("luck", game.Server.Received.Last().Module);
        // The free count drops to 0, and gold stays at 1000 though the reply holds 990.
        Assert.Equal(0, RecordManager.rec.VipMap.meet.luck_less);
        Assert.Equal(1000, RecordManager.rec.gold);
        Assert.Equal(0, visit.FreeTimes);
    }
}
