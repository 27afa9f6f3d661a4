/*
 * Drives the plot screen against the scripted server, with the server clock set by At so each
 * daily window can be entered at will. OpenPlot logs in as Li with three heroes of power 300, 600
 * and 900, and enters the Plot state with a queued plot.enter reply. OpenRaid then moves the clock
 * into the raid window and enters the raid. xUnit disposes the ServerClock class fixture after all
 * tests of the class have run, which resets the server time for later classes.
 */
using System;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class PlotTests : IClassFixture<PlotTests.ServerClock>
{
    readonly GameFixture game;

    public PlotTests(GameFixture fixture)
    {
        game = fixture;
    }

    // The plot windows follow the server clock, which these tests set. Afterwards it goes back to the
    // local clock.
    public sealed class ServerClock : IDisposable
    {
        public void Dispose()
        {
            NetConfigManager.Inst.SetServerTime(DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        }
    }

    const string Record = "{\"uid\": \"u1\", \"recordName\": \"Li\", \"copper\": 1000, \"heroMap\": {\"hero01\": {\"fightPower\": 300},"
        + " \"hero02\": {\"fightPower\": 600}, \"hero03\": {\"fightPower\": 900}}}";
    /// <summary>
    /// hp 500 is the boss's remaining hp at wave 2. hero03 is in battleOut with 1, which the hero
    /// list shows as unusable.
    /// </summary>
    const string Plot = "{\"PlotMap\": {\"wave\": 2, \"hp\": 500, \"integral\": 70, \"battleOut\": {\"hero03\": 1}}}";
    /// <summary>
    /// Ranks in the reply start at 0 and show from 1, so the player's own rank 4 shows as 5.
    /// </summary>
    const string Ladder = "{\"rank\": [{\"recordName\": \"Wang\", \"rank\": 0, \"score\": 1650000000}, {\"recordName\": \"Zhao\", \"rank\": 1,"
        + " \"score\": 1650000600}], \"extension\": {\"rank\": 4, \"score\": 900}}";

    static PlotVC Screen { get { return CommonObjects.Inst.plot.Component; } }

    // Sets the server clock to an hour of a Beijing day and lets the plot screen follow it.
    static void At(int hour, PlotVC.PlotStatus status)
    {
        // Day 19000 after the epoch starts at a UTC midnight, and subtracting 8 hours gives
        // midnight in UTC+8. Hour 13 therefore sets 13:00 there.
        NetConfigManager.Inst.SetServerTime(19000L * 86400 - 8 * 3600 + hour * 3600);
        // One step lets the screen read the new time before the wait for its status.
        EngineLoop.Step();
        GameFixture.RunUntil(() => Screen.Status == status);
    }

    void OpenPlot(string plot = Plot)
    {
        game.LogIn(Record);
        // Queued before Enter, whose result depends on this reply.
        game.Reply("plot.enter", 1000, plot);
        Assert.True(GameFixture.Enter(GameStateEnum.Plot));
    }

    // The raid (蒙古军来袭), entered from the plot screen during its window.
    MongoliaVC OpenRaid(string plot = Plot)
    {
        OpenPlot(plot);
        At(13, PlotVC.PlotStatus.Mongolia);
        // The same plot record answers the MGJ log request sent on entering the raid.
        game.Reply("plot.MGJ", 1000, plot);
        Screen.OnClick_EnterBattle();
        GameFixture.RunUntil(() => Screen.monglia.gameObject.activeSelf);
        return Screen.monglia;
    }

    // The one part of that type under the plot screen, as its layout ships it.
    static T Part<T>()
    {
        // Includes inactive children. Single throws on none or more than one.
        return Screen.GetComponentsInChildren<T>(true).Single();
    }

    string LastBody()
    {
        // The newest plot request of any module.
        return game.Server.Received.Last(r => r.Route == "plot").Body;
    }

    [Fact]
    public void ThePlotScreenOpensWithThePlotRecordAndTheLastRoundsReport()
    {
        OpenPlot("{\"PlotMap\": {\"wave\": 2, \"hp\": 500, \"integral\": 70}, \"gourdinRankReward\": {\"rank\": 2, \"props\": {\"dj001\": 3}}}");

        Assert.Equal(2, RecordManager.rec.PlotMap.wave);
        Assert.Equal(70, RecordManager.rec.PlotMap.integral);
        Assert.True(CommonObjects.Inst.plot.Inst.activeInHierarchy);
        Assert.True(Screen.idle.activeSelf);
        Assert.True(Screen.gourdinRankReport.gameObject.activeSelf);
        // The reply's rank 2 shows as 3.
        Assert.Equal(3, Screen.gourdinRankReport.Rank);
        Assert.Equal(new[] { "dj001 3" }, Screen.gourdinRankReport.rewardAlloter.GetAvailableItems().Select(i => i.GetComponent<ItemVC>())
            .Select(i => i.Item.itemId + " " + i.Item.Number));
        // Entering sends exc log.
        Assert.Contains("{\"module\":\"enter\",\"extension\":{\"exc\":\"log\"", LastBody());
    }

    [Fact]
    public void AFailedEntryKeepsThePlotRecordAndOpensNothing()
    {
        game.LogIn(Record);
        game.Reply("plot.enter", 1001);

        Assert.False(GameFixture.Enter(GameStateEnum.Plot));

        // Nothing from the failed entry is kept: wave stays 0 and no screen or report exists.
        Assert.Equal(0, RecordManager.rec.PlotMap.wave);
        Assert.Null(CommonObjects.Inst.plot.instance);
        Assert.Null(RecordManager.Inst.gourdinRankReward);
    }

    [Fact]
    public void TheStatusFollowsTheDailyWindowsAndItsEndIsAnnounced()
    {
        OpenPlot();

        At(13, PlotVC.PlotStatus.Mongolia);
        Assert.Equal("蒙古军来袭", Screen.Title);

        // Closes any open confirm first, so the confirm checked at 15:00 can only come from the
        // raid window ending.
        CommonObjects.Inst.confirm.Component.OnClick_Yes();
        At(15, PlotVC.PlotStatus.Idle);
        Assert.Equal("围剿葛二蛋", Screen.Title);
        // At 15:00 a five-hour countdown points to 20:00 for the next window.
        Assert.Equal("05:00:00", Screen.CountDown);
        Assert.True(CommonObjects.Inst.confirm.Inst.activeSelf);
        Assert.Equal("副本时间已结束", CommonObjects.Inst.confirm.Component.Text);

        At(23, PlotVC.PlotStatus.Idle);
        Assert.Equal("蒙古军来袭", Screen.Title);
        // At 23:00 the next window is the raid, 13 hours on at 12:00 the next day.
        Assert.Equal("13:00:00", Screen.CountDown);
    }

    [Fact]
    public void EnteringTheRaidAsksForItsLogAndOpensTheRaid()
    {
        OpenRaid();

        Assert.False(Screen.idle.activeSelf);
        Assert.True(Screen.monglia.fight.gameObject.activeSelf);
        Assert.Contains("{\"module\":\"MGJ\",\"extension\":{\"exc\":\"log\"", LastBody());
    }

    [Fact]
    public void OutsideTheRaidTheBossRoundAsksHpThenLogAndAFailedRequestOpensNothing()
    {
        OpenPlot();
        At(13, PlotVC.PlotStatus.Mongolia);
        // Requests before this count are ignored in the module list checked at the end.
        int sent = game.Server.Received.Count;
        game.Reply("plot.MGJ", 1001);
        Screen.OnClick_EnterBattle();
        // Waits only until the request goes out. The failed reply opens no raid, as the assertions
        // below show.
        GameFixture.RunUntil(() => game.Server.Received.Count > sent);

        At(21, PlotVC.PlotStatus.Gourdin);
        // bosshp and integral from this reply show in the boss window.
        game.Reply("plot.Boss", 1000, "{\"PlotMap\": {\"bosshp\": 800000, \"integral\": 75}}");
        Screen.OnClick_EnterBattle();
        GameFixture.RunUntil(() => Screen.gourdin.gameObject.activeSelf);
        Assert.Equal(800000, Screen.gourdin.BossHP);
        Assert.Equal(75, Screen.gourdin.Integral);

        Assert.False(Screen.monglia.gameObject.activeSelf);
        Assert.False(Screen.idle.activeSelf);
        // The failed raid entry still sent its log request. The boss round sends bosshp first and
        // then log.
        Assert.Equal(new[] { "MGJ log", "Boss bosshp", "Boss log" },
            game.Server.Received.Skip(sent).Select(r => r.Module + " " + JObject.Parse(r.Body)["extension"]["exc"]));
    }

    [Fact]
    public void TheLadderWindowListsTheKillersAndTheScoresWithTheOwnPlace()
    {
        OpenPlot();
        PlotKillLadderVC kills = Part<PlotKillLadderVC>();
        PlotScoreLadderVC scores = Part<PlotScoreLadderVC>();
        game.Reply("plot.rank", 1000, Ladder);
        // Counted after queuing and before the click, so only the ladder's requests follow.
        int sent = game.Server.Received.Count;

        Screen.OnClick_Ladder();
        // Waits for both ladders, because each is filled by its own request.
        GameFixture.RunUntil(() => kills.LastKiller == "Wang" && scores.Mine.Rank == 5);

        var killers = kills.alloter.GetAvailableItems().Select(i => i.GetComponent<PlotKillLadderItemVC>()).ToList();
        // Ranks 0 and 1 show as 1 and 2. The same numbers used as scores show as kill times.
        Assert.Equal(new[] { "1 Wang 2022-04-15 13:20", "2 Zhao 2022-04-15 13:30" }, killers.Select(r => r.Rank + " " + r.PlayerName + " " + r.KillTime));
        // The player's name comes from the login record, and the score from the extension's 900.
        Assert.Equal("Li 900", scores.Mine.PlayerName + " " + scores.Mine.Score);
        var rows = scores.alloter.GetAvailableItems().Select(i => i.GetComponent<PlotScoreLadderItemVC>()).ToList();
        Assert.Equal(new[] { "1 1650000000", "2 1650000600" }, rows.Select(r => r.Rank + " " + r.Score));
        Assert.Equal(new[] { "rank kill", "rank socre" },
            game.Server.Received.Skip(sent).Select(r => r.Module + " " + JObject.Parse(r.Body)["extension"]["exc"]).OrderBy(r => r));
    }

    [Fact]
    public void TheStoreListsItsGoodsAndFollowsThePlotIntegral()
    {
        OpenPlot();

        Screen.OnClick_Store();
        // One step lets the store window fill its rows.
        EngineLoop.Step();

        var goods = Screen.storeWindow.alloter.GetAvailableItems().Select(i => i.GetComponent<PlotStoreItemVC>()).ToList();
        Assert.Equal(new[] { "dj001", "dj006", "dj013" }, goods.Select(g => g.Item.itemId));
        Assert.Equal(new[] { 50, 100, 200 }, goods.Select(g => g.Cost));
        // Score starts from the plot record's integral 70.
        Assert.Equal(70, Screen.storeWindow.Score);

        At(21, PlotVC.PlotStatus.Gourdin);
        // The boss reply's integral 95 reaches the store window while it is open.
        game.Reply("plot.Boss", 1000, "{\"PlotMap\": {\"wave\": 2, \"hp\": 500, \"integral\": 95}}");
        Screen.OnClick_EnterBattle();
        GameFixture.RunUntil(() => Screen.storeWindow.Score == 95);
    }

    [Fact]
    public void TheRaidShowsItsWavesBossAndPicksTheWeakestHeroThatCanFinishIt()
    {
        MongoliaVC raid = OpenRaid();

        Assert.Equal("大将", raid.fight.BossName);
        Assert.Equal(300000, raid.fight.hpSlider.maxValue);
        // The slider shows the remaining 500 against a maximum of 300000.
        Assert.Equal(500, raid.fight.hpSlider.Value);
        // With hp 500, hero01 (300) cannot finish the boss and hero03 is out, so hero02 (600) is
        // the weakest that can.
        Assert.Equal("hero02", raid.fight.Hero.heroId);
        Assert.True(raid.fight.HasHero);
    }

    [Fact]
    public void WithoutAHeroToFinishTheBossTheStrongestUsableOneIsSentAndNoneWhenAllAreOut()
    {
        // No usable hero reaches 5000, so the strongest usable one, hero02 at 600, is sent.
        MongoliaVC raid = OpenRaid("{\"PlotMap\": {\"wave\": 1, \"hp\": 5000, \"battleOut\": {\"hero03\": 1, \"hero01\": 2}}}");
        Assert.Equal("hero02", raid.fight.Hero.heroId);

        // The reply marks all three heroes in battleOut under the key Plotmap, spelled so.
        game.Reply("plot.MGJ", 1000, "{\"code\": \"1100\", \"record\": {\"Plotmap\": {\"wave\": 1, \"hp\": 4400, \"battleOut\":"
            + " {\"hero01\": 1, \"hero02\": 1, \"hero03\": 1}}}}");
        raid.fight.OnClick_Fight();
        GameFixture.RunUntil(() => raid.loseWindow.activeSelf);

        Assert.False(raid.winWindow.activeSelf);
        // Damage is the drop in hp: 5000 to 4400 is 600.
        Assert.Equal(600, raid.fight.Damage);
        // With every hero out, there is no default and an empty string comes back.
        Assert.Equal("", raid.DefaultHero());
    }

    [Fact]
    public void AWonFightPaysItsRewardsAndShowsTheNextBoss()
    {
        MongoliaVC raid = OpenRaid();
        game.Reply("plot.MGJ", 1000, "{\"code\": \"1200\", \"record\": {\"Plotmap\": {\"wave\": 3, \"hp\": 0, \"integral\": 90}},"
            + " \"add\": {\"copper\": 500, \"score\": 10, \"integral\": 20}, \"props\": {\"dj001\": 2}}");

        raid.fight.OnClick_Fight();
        GameFixture.RunUntil(() => raid.winWindow.activeSelf);

        Assert.Contains("\"exc\":\"battle\",\"id\":\"hero02\"", LastBody());
        // Copper is the login's 1000 plus add 500.
        Assert.Equal(1500, RecordManager.rec.copper);
        Assert.Equal(2, RecordManager.Inst.func_GetPropsNumber_hx("dj001"));
        // Damage 500 takes the wave-2 boss from 500 hp to 0.
        Assert.Equal(500, raid.Damage);
        Assert.Equal(new[] { 10, 20 }, new[] { raid.AddScore, raid.AddIntegral });
        Assert.Equal("大将", raid.LastBossName);
        // LastBossName is the wave-2 boss, and the fight now shows the wave-3 boss.
        Assert.Equal("可汗", raid.fight.BossName);
        // The reward list puts props before copper.
        Assert.Equal(new[] { "dj001", "copper" }, raid.rewardAlloter.GetAvailableItems().Select(i => i.GetComponent<ItemVC>().Item.itemId));
    }

    [Fact]
    public void TheHeroListOffersUsableHeroesAndRestoresAFallenOne()
    {
        MongoliaVC raid = OpenRaid();
        BattleHeroListVC list = CommonObjects.Inst.battleHerolist.Component;
        raid.fight.OnClick_ChooseHero();
        Assert.True(list.gameObject.activeSelf);
        BattleHeroListItemVC[] rows = list.alloter.GetAvailableItems().Select(i => i.GetComponent<BattleHeroListItemVC>()).ToArray();
        // Rows run strongest first. hero03 is out and restorable; the other two are usable.
        Assert.Equal(new[] { "hero03 False True", "hero02 True False", "hero01 True False" }, rows.Select(r => r.Hero.heroId + " " + r.Usable + " " + r.Restorable));

        // The restore reply sets hero03 to 2 in battleOut, which makes it usable again. props sets
        // dj010 to 4.
        game.Reply("plot.MGJ", 1000, "{\"battleOut\": {\"hero03\": 2}, \"props\": {\"dj010\": 4}}");
        rows[0].OnClick_Restore();
        // The row object updates in place, so the array read earlier still reflects the change.
        GameFixture.RunUntil(() => rows[0].Usable);
        Assert.False(rows[0].Restorable);
        Assert.Equal(4, RecordManager.Inst.func_GetPropsNumber_hx("dj010"));
        Assert.Contains("\"exc\":\"restore\",\"id\":\"hero03\"", LastBody());

        rows[0].OnClick_Choose();
        Assert.False(list.gameObject.activeSelf);
        Assert.Equal("hero03", raid.fight.Hero.heroId);
    }

    [Fact]
    public void TheRaidLogWindowShowsTheLoggedWave()
    {
        MongoliaVC raid = OpenRaid("{\"PlotMap\": {\"wave\": 3, \"hp\": 4000, \"integral\": 80}}");

        Assert.Equal(3, raid.logWindow.Wave);
        // Wave 3 gives the same boss name as the next boss in the won fight.
        Assert.Equal("可汗", raid.logWindow.BossName);
        Assert.Equal(4000, raid.logWindow.BossHP);
        Assert.Equal(80, raid.logWindow.Integral);
    }
}
