/*
 * Drives the wives screen and the wife handler against canned server replies. Each test logs in
 * with wife01 unlocked and wife02 locked, queues a wife reply with code 1000, then presses a
 * button and waits frames until a popup or a record value changes. Energy is the times field of
 * wifePaternityMap, so Paternity builds both the refresh reply and the record part of call
 * replies. Gains under add are summed onto the record, and record fields replace it. Two tests
 * build class_WifeHandler_hx directly, without the screen.
 */
using System;
using System.Linq;
using M4u;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class WifeTests
{
    /// <summary>
    /// Shared fixture injected by xUnit for the "game" collection.
    /// </summary>
    readonly GameFixture game;

    public WifeTests(GameFixture fixture)
    {
        game = fixture;
    }

    /// <summary>
    /// wife01 starts with intimacy 20, exp 60, ws01 unlocked and ws02 locked; the gain tests below
    /// add to these numbers.
    /// </summary>
    const string Wives = "\"wifeMap\": {\"wife01\": {\"islock\": 1, \"intimacy\": 20, \"exp\": 60, \"skillMap\": {\"ws01\": {\"level\": 1, \"islock\": 1}, \"ws02\": {\"level\": 1, \"islock\": 0}}}, \"wife02\": {\"islock\": 0}}";

    /// <summary>
    /// times is the current energy and the limit is 5. time is secondsAgo seconds before now in
    /// Unix seconds, which the refill timer counts from.
    /// </summary>
    static string Paternity(int times, int secondsAgo)
    {
        return "{\"wifePaternityMap\": {\"times\": " + times + ", \"limit\": 5, \"time\": " + (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - secondsAgo) + "}}";
    }

    // Logs in with wife01 (unlocked) and wife02 (locked) at VIP 3 and opens the wives screen with that energy.
    WivesVC OpenWives(int energy, int secondsAgo = 0, string extra = "")
    {
        game.LogIn("{\"vipLevel\": 3, \"gold\": 1000, " + Wives + extra + "}");
        game.Reply("wife.refresh", 1000, Paternity(energy, secondsAgo));
        Assert.True(GameFixture.Enter(GameStateEnum.Wives));
        return CommonObjects.Inst.wives.Component;
    }

    static WifeDetailVC OpenDetail(WivesVC wives)
    {
        // Single holds because only wife01 is unlocked, so hers is the one card in the available
        // list.
        GameObject card = wives.wifeList.availableAlloter.GetAvailableItems().Single();
        wives.wifeList.OnClick_Wife(card.GetComponent<M4uContextRoot>());
        return wives.wifeDetail;
    }

    static string WifeIn(UIItemAlloter alloter)
    {
        // The card's M4u context is its WifeVM, whose wifeId tells which wife the list put there.
        return ((WifeVM)alloter.GetAvailableItems().Single().GetComponent<M4uContextRoot>().Context).wifeId;
    }

    [Fact]
    public void EnteringWivesRefreshesEnergyAndOpensTheList()
    {
        WivesVC wives = OpenWives(3);

        Assert.Equal("refresh", game.Server.Received.Last().Module);
        Assert.Equal(3, RecordManager.rec.wifePaternityMap.times);
        Assert.Equal(3, wives.wifeList.Energy);
        Assert.Equal(5, wives.wifeList.MaxEnergy);
        Assert.True(wives.wifeList.gameObject.activeInHierarchy);
        Assert.False(wives.doLove.gameObject.activeSelf);
        Assert.False(wives.onekeyReport.gameObject.activeSelf);
    }

    [Fact]
    public void TheListSplitsUnlockedAndLockedWivesAndRefillsEnergyOnTime()
    {
        // Zero energy with the timestamp 1797 seconds back, so energy reaches 1 within a few
        // seconds.
        WifeListVC list = OpenWives(0, 1797).wifeList;

        Assert.Equal("wife01", WifeIn(list.availableAlloter));
        Assert.Equal("wife02", WifeIn(list.unusableAlloter));
        Assert.True(list.ShowOneKey);
        EngineLoop.Step();
        Assert.Matches("^00:00:0[1-3]$", list.CountDown);
        GameFixture.RunUntil(() => list.Energy == 1);
    }

    [Fact]
    public void RandomCallFlipsTheWifesCardAndShowsHerExpGainAndBirth()
    {
        WivesVC wives = OpenWives(2);
        // The random reply picks wife01, drops energy to 1 and names one child, so exp becomes 60
        // + 7 = 67 and her child count becomes 1.
        game.Reply("wife.random", 1000, "{\"record\": " + Paternity(1, 0) + ", \"add\": {\"wife01\": {\"exp\": 7, \"LuckReward\": 0}}, \"get_child\": {\"c1\": \"idc-1\"}}");

        wives.wifeList.OnClick_RandomCall();
        GameFixture.RunUntil(() => wives.doLove.gameObject.activeSelf);

        Assert.True(wives.fanpaizi.gameObject.activeSelf);
        Assert.Equal(67, RecordManager.rec.wifeMap["wife01"].exp);
        Assert.Equal(1, RecordManager.rec.wifeMap["wife01"].chidrenSn);
        Assert.Equal(1, wives.wifeList.Energy);
        Assert.Equal("wife01", wives.doLove.Wife.wifeId);
        // The popup's riser holds just the exp gain of 7.
        Assert.Equal(7, wives.doLove.rewardRiser.items.Single().number);
    }

    [Fact]
    public void RandomCallOfAWifeWithoutAUsableCardShowsHerGainsAndFreesTheList()
    {
        WivesVC wives = OpenWives(2);
        // The reply picks wife02, who is locked and has no usable card; the popup still opens and
        // the list mask is cleared.
        game.Reply("wife.random", 1000, "{\"record\": " + Paternity(1, 0) + ", \"add\": {\"wife02\": {\"exp\": 4, \"LuckReward\": 0}}}");

        wives.wifeList.OnClick_RandomCall();
        GameFixture.RunUntil(() => wives.doLove.gameObject.activeSelf);

        Assert.Equal("wife02", wives.doLove.Wife.wifeId);
        Assert.False(wives.wifeList.fanpaiziMask.activeSelf);
    }

    [Fact]
    public void ARandomCallNamingAWifeInItsGainsCountsHerBirthOnce()
    {
        game.LogIn("{" + Wives + "}");
        game.Reply("wife.random", 1000, "{\"add\": {\"wife01\": {\"exp\": 7}}, \"get_child\": {\"c1\": \"idc-1\"}}");

        // Thrown reports the exceptions raised by the handler, built here with no callback. None
        // are expected, and the single get_child entry is counted once even though wife01 also
        // appears under add.
        Assert.Empty(GameFixture.Thrown(new class_WifeHandler_hx(class_WifeHandler_hx.Module.random, null, "wife01")));

        Assert.Equal(1, RecordManager.rec.wifeMap["wife01"].chidrenSn);
    }

    [Fact]
    public void OneKeyCallReportsEveryWifeWithHerExpAndMiracles()
    {
        WivesVC wives = OpenWives(2);
        // Onekey calls every wife and takes energy to 0. wife01's LuckReward of 14 shows as 2
        // miracles and brings up the miracle notice, and wife02's 0 shows none.
        game.Reply("wife.onekey", 1000, "{\"record\": " + Paternity(0, 0) + ", \"add\": {\"wife01\": {\"exp\": 5, \"LuckReward\": 14}, \"wife02\": {\"exp\": 3, \"LuckReward\": 0}}}");

        wives.wifeList.OnClick_OneKey();
        GameFixture.RunUntil(() => wives.onekeyReport.gameObject.activeSelf);

        var rows = wives.onekeyReport.alloter.GetAvailableItems().Select(g => g.GetComponent<WifeOneKeyReportItemVC>()).ToList();
        Assert.Equal(new[] { 5, 3 }, rows.Select(r => r.ExpNum));
        Assert.Equal(new[] { 2, 0 }, rows.Select(r => r.MiracleNum));
        Assert.Equal("红颜神迹", CommonObjects.Inst.miracleNotice.Component.MiracleName);
        Assert.Equal(0, wives.wifeList.Energy);
    }

    [Fact]
    public void AnEnergyItemRestoresEnergyAndIsSpent()
    {
        // Two dj021 items; the restore reply leaves one and sets energy to 5.
        WivesVC wives = OpenWives(0, 0, ", \"propsMap\": {\"dj021\": 2}");
        wives.wifeList.OnClick_RestoreEnergy();
        UseItemSingleVC use = CommonObjects.Inst.useItemSingle.Component;
        Assert.Equal("恢复精力", use.PropertyName);
        game.Reply("wife.restore", 1000, "{\"record\": " + Paternity(5, 0) + ", \"props\": {\"dj021\": 1}}");

        use.OnClick_Yes();
        GameFixture.RunUntil(() => wives.wifeList.Energy == 5);

        Assert.Equal("restore", game.Server.Received.Last().Module);
        Assert.Equal(1, RecordManager.rec.propsMap["dj021"]);
    }

    [Fact]
    public void ACardOpensTheWifesDetailWithItsNotices()
    {
        // Holding dj011 turns the award notice on, and wife01 also shows the skill notice.
        WivesVC wives = OpenWives(1, 0, ", \"propsMap\": {\"dj011\": 1}");

        WifeDetailVC detail = OpenDetail(wives);

        Assert.True(detail.gameObject.activeSelf);
        // The detail takes the list's place, and Close brings the list back.
        Assert.False(wives.wifeList.gameObject.activeSelf);
        Assert.Equal("貂蝉", detail.Wife.Name);
        Assert.Equal(20, detail.Wife.Intymacy);
        Assert.True(detail.AwardNotice);
        Assert.True(detail.SkillNotice);
        detail.OnClick_Close();
        Assert.True(wives.wifeList.gameObject.activeSelf);
    }

    [Fact]
    public void PatronizingPaysGoldRaisesTheWifeAndUnlocksHerSkill()
    {
        WivesVC wives = OpenWives(1);
        OpenDetail(wives).OnClick_DoLove();
        UseItemSingleVC use = CommonObjects.Inst.useItemSingle.Component;
        // The dialog asks for 200 before anything is sent. The reply sets gold to 800 and adds 2
        // intimacy and 3 exp, giving 22 and 63, and unlocks ws02.
        Assert.Equal(200, use.useNumber);
        game.Reply("wife.patronize", 1000, "{\"record\": {\"gold\": 800}, \"add\": {\"wife01\": {\"intimacy\": 2, \"exp\": 3}}, \"unlock_wifeSkill\": {\"wife01\": [\"ws02\"]}}");

        use.OnClick_Yes();
        GameFixture.RunUntil(() => wives.doLove.gameObject.activeSelf);

        class_Record_Wife_hx wife = RecordManager.rec.wifeMap["wife01"];
        Assert.Contains("\"wife_id\":\"wife01\"", game.Server.Received.Last().Body);
        Assert.Equal(800, RecordManager.rec.gold);
        Assert.Equal(22, wife.intimacy);
        Assert.Equal(63, wife.exp);
        Assert.Equal((int)Wife.IsLock.unLock, wife.skillMap["ws02"].islock);
    }

    [Fact]
    public void ThePopupShowsTheGainsAndABirthFollowsItsClosing()
    {
        WivesVC wives = OpenWives(1);

        // Called directly with intimacy 2, exp 3 and a child id: the riser lists intimacy then
        // exp, and closing the popup opens haveBabyVC with that child.
        wives.ShowDoLove("wife01", 2, 3, "idc-9");

        Assert.Equal(new[] { "亲密度", "经验" }, wives.doLove.rewardRiser.items.Select(i => i.text));
        Assert.Equal(new long[] { 2, 3 }, wives.doLove.rewardRiser.items.Select(i => i.number));
        Assert.Contains(wives.doLove.Speak, ConfigManager.Inst.FindWife("wife01").wifeSpeakArray);
        wives.doLove.OnClick_Close();
        Assert.False(wives.doLove.gameObject.activeSelf);
        Assert.True(wives.haveBabyVC.gameObject.activeSelf);
        Assert.Equal("idc-9", wives.haveBabyVC.ChildIDC);
    }

    [Fact]
    public void AwardingAnItemRaisesAttractionAndSpendsTheItem()
    {
        // One dj012 is held and the award list has three rows; the second row is used, and its
        // request names dj012.
        WifeDetailVC detail = OpenDetail(OpenWives(1, 0, ", \"propsMap\": {\"dj012\": 1}"));
        detail.OnClick_Award();
        var rows = detail.awardWife.alloter.GetAvailableItems().Select(g => g.GetComponent<AwardWifeItemVC>()).ToList();
        Assert.Equal(3, rows.Count);
        game.Reply("wife.reward", 1000, "{\"add\": {\"wife01\": {\"intimacy\": 1, \"attraction\": 4}}, \"unlock_wifeSkill\": {}, \"props\": {\"dj012\": 0}}");

        rows[1].OnClick_Use();
        // Attraction becomes 4 and intimacy 20 + 1 = 21, and the spent item drops to 0.
        GameFixture.RunUntil(() => RecordManager.rec.wifeMap["wife01"].attraction == 4);

        Assert.Contains("\"props_id\":\"dj012\"", game.Server.Received.Last().Body);
        Assert.Equal(21, RecordManager.rec.wifeMap["wife01"].intimacy);
        Assert.Equal(0, RecordManager.rec.propsMap["dj012"]);
    }

    [Fact]
    public void UpgradingASkillSpendsExpAndRaisesItsLevel()
    {
        WifeDetailVC detail = OpenDetail(OpenWives(1, 0, ", \"heroMap\": {\"hero01\": {\"level\": 1}}"));
        detail.OnClick_Skill();
        WifeSkillVC skill = detail.skillList.alloter.GetAvailableItems().First().GetComponent<WifeSkillVC>();
        Assert.Equal("才艺1", skill.SkillName);
        // The up reply raises ws01 to level 2, sets hero01 to level 2 and replaces wife01's exp
        // with 10; the test waits on that exp value.
        game.Reply("wife.up", 1000, "{\"record\": {\"hero\": {\"hero01\": {\"level\": 2}}, \"wife\": {\"ws01\": {\"level\": 2, \"islock\": 1}}, \"exp\": 10}, \"property\": {}}");

        skill.OnClick_Upgrade();
        GameFixture.RunUntil(() => RecordManager.rec.wifeMap["wife01"].exp == 10);

        Assert.Contains("\"skill_id\":\"ws01\"", game.Server.Received.Last().Body);
        Assert.Equal(2, RecordManager.rec.wifeMap["wife01"].skillMap["ws01"].level);
        Assert.Equal(2, RecordManager.rec.heroMap["hero01"].level);
        Assert.Equal(1, skill.Level);
    }

    [Fact]
    public void TheUnlockCheckAddsNewlyUnlockedWives()
    {
        game.LogIn("{" + Wives + "}");
        game.Reply("wife.islock", 1000, "{\"unlock_wife\": {\"wife03\": {\"islock\": 1}}}");
        bool? reported = null;

        // Sent directly with a callback. The callback gets true, wife03 joins the record, and she
        // is saved as unlockWife.
        new class_WifeHandler_hx(class_WifeHandler_hx.Module.islock, (ok, body) => reported = ok).func_Send_hx();
        GameFixture.RunUntil(() => reported != null);

        Assert.True(reported);
        Assert.Equal(1, RecordManager.rec.wifeMap["wife03"].islock);
        Assert.Equal("wife03", LocalSaveManager.Inst.unlockWife);
    }

    [Fact]
    public void DraggingTheListDisablesTheCardButtonUntilRelease()
    {
        ScrollRect scroll = OpenWives(1).wifeList.availableScroll;
        WifeGuoLu guard = scroll.GetComponent<WifeGuoLu>();
        Button button = scroll.GetComponent<Button>();
        EngineLoop.Step();

        // Press, move the content one unit and step: the drag switches the card button off, and
        // releasing switches it back on over later frames.
        guard.OnPointerDown(null);
        scroll.content.position += new Vector3(0, 1, 0);
        EngineLoop.Step();
        Assert.False(button.enabled);
        guard.OnPointerUp(null);
        GameFixture.RunUntil(() => button.enabled);
    }

    [Fact]
    public void CallsNeedEnergyAndItemsAndAFailedRefreshKeepsTheRecord()
    {
        WivesVC wives = OpenWives(0);
        int sent = game.Server.Received.Count;

        // With zero energy and no dj021, random call and restore show their shortage messages,
        // onekey sends nothing, and the received count stays the same.
        wives.wifeList.OnClick_RandomCall();
        Assert.Equal("精力不足", CommonObjects.Inst.message.Component.Message);
        wives.wifeList.OnClick_RestoreEnergy();
        Assert.Equal("道具不足", CommonObjects.Inst.message.Component.Message);
        wives.wifeList.OnClick_OneKey();
        EngineLoop.Run(5);
        Assert.Equal(sent, game.Server.Received.Count);

        // Code 1001 makes Enter fail, and energy stays 0 despite the reply's 4.
        game.Reply("wife.refresh", 1001, Paternity(4, 0));
        Assert.False(GameFixture.Enter(GameStateEnum.Wives));
        Assert.Equal(0, RecordManager.rec.wifePaternityMap.times);
    }
}
