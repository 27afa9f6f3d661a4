/*
 * Runs the yamen mode end to end on the shared running game. Each test logs in with a canned
 * player record, registers yamen replies by module, enters the Yamen state and drives its panels
 * through their click handlers. EnterYamen answers the enter and defend requests that entry sends
 * in that order, and it clears the shared message and confirm texts. Requests are read back from
 * the stub server by route and module. Where no reply is registered the server answers 404, and
 * RunUntilRefused waits for the game's log of that.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Shares the game fixture with the other collection members, so tests run one after another on one
/// logged-in game and one stub server.
/// </summary>
[Collection("game")]
public class YamenTests
{
    readonly GameFixture game;

    public YamenTests(GameFixture fixture)
    {
        game = fixture;
    }

    // Five heroes at level 60 or more (one restore a day), one below.
    const string Heroes = "{\"hero01\": {\"level\": 60, \"talentSn\": 5}, \"hero02\": {\"level\": 70, \"talentSn\": 9}, \"hero03\": {\"level\": 65},"
        + " \"hero04\": {\"level\": 80}, \"hero05\": {\"level\": 61}, \"hero06\": {\"level\": 20}}";
    /// <summary>
    /// Cross-server data appended to the player record: area pair 3:4 with scores 10 and 20, and
    /// start and end one day apart. The leading comma lets it follow heroMap.
    /// </summary>
    const string Gvg = ", \"gvgMap\": {\"gvg\": {\"id\": \"3:4\", \"score\": [10, 20], \"join\": true, \"start\": 1700000000, \"end\": 1700086400}}";
    // A fight at its first enemy: two enemy heroes, the player's hero01 at 800 of 1000 hp.
    const string Fight = "\"battle\": {\"name\": \"Wang\", \"score\": 300, \"heroSn\": 2, \"heroid\": \"hero01\", \"attack\": 10, \"skill\": 5, \"successive\": 2,"
        + " \"selfInfo\": {\"hp\": 1000, \"less\": 800}, \"heroMap\": {\"hero07\": {\"hp\": 400, \"less\": 400}, \"hero08\": {\"hp\": 300, \"less\": 300}},"
        + " \"outRand\": [\"hero07\", \"hero08\"]}";

    static string Player(string more = "")
    {
        // Player with uid 100200015 and id 5; dj031 2 is the restore item stock that drops to 1 on
        // a restore. Text in more is appended inside the record after heroMap, so a repeated key
        // such as id or propsMap comes second, and the tests expect that later value to count.
        return "{\"uid\": \"100200015\", \"id\": \"5\", \"recordName\": \"Li\", \"gold\": 100, \"propsMap\": {\"dj031\": 2, \"dj032\": 1, \"dj033\": 1},"
            + " \"heroMap\": " + Heroes + more + "}";
    }

    static string FightMap(int mode, string store = "{}")
    {
        // Yamen map in the middle of a fight, with green 40 and store holding bought boosts. The
        // tests pair mode 1 with a sortie, 2 with a challenge, 3 with revenge and 4 with a hunt.
        return "{\"yamenMode\": " + mode + ", \"green\": 40, \"score\": 12, \"store\": " + store + ", " + Fight + "}";
    }

    YamenVC EnterYamen(string map, string defend = "{}", string more = "")
    {
        // Entering sends enter and then defend, so both replies are registered first; Enter
        // returns false if either request fails.
        game.LogIn(Player(more));
        game.Reply("yamen.enter", 1000, map);
        game.Reply("yamen.defend", 1000, defend);
        Assert.True(GameFixture.Enter(GameStateEnum.Yamen));
        YamenVC yamen = CommonObjects.Inst.yamen.Component;
        // Cleared so later assertions see only texts raised after entry.
        CommonObjects.Inst.message.Component.Message = null;
        CommonObjects.Inst.confirm.Component.Text = null;
        return yamen;
    }

    // The panel of the prefab under the given one.
    static T Panel<T>(Component parent)
    {
        // Includes inactive children because the message panel's tabs start hidden; Single throws
        // unless exactly one such panel exists.
        return parent.GetComponentsInChildren<T>(true).Single();
    }

    static T[] Rows<T>(UIItemAlloter alloter)
    {
        return alloter.GetAvailableItems().Select(g => g.GetComponent<T>()).ToArray();
    }

    string[] Modules()
    {
        // Modules of all yamen requests so far, in order; tests compare lengths before and after
        // an action to count new ones.
        return game.Server.Received.Where(r => r.Route == "yamen").Select(r => r.Module).ToArray();
    }

    // The body of the last yamen request, or of the last one of the module.
    string LastBody(string module = null)
    {
        return game.Server.Received.Last(r => r.Route == "yamen" && (module == null || r.Module == module)).Body;
    }

    static string Message()
    {
        return CommonObjects.Inst.message.Component.Message;
    }

    // Runs frames until the game has handled a yamen request that the server had no reply for.
    static void RunUntilRefused()
    {
        bool refused = false;
        // Matches the line the handler logs for a 404; the flag can only turn true.
        Application.LogCallback seen = (text, stack, type) => refused |= text.StartsWith("YamenHandler: HTTP 404");
        Application.logMessageReceived += seen;
        try
        {
            GameFixture.RunUntil(() => refused);
        }
        finally
        {
            // Unhooked in finally, so the listener never outlives the wait, even when RunUntil
            // throws.
            Application.logMessageReceived -= seen;
        }
    }

    static void Choose(YamenVC yamen, string heroId)
    {
        // Choosing a hero opens the shared use-item confirm, and Yes spends the item and hands the
        // hero on.
        yamen.heroList.OnClick_ChooseHero(heroId);
        CommonObjects.Inst.useItemSingle.Component.OnClick_Yes();
    }

    [Fact]
    public void EnteringTheYamenLoadsItsMapThenTheDefenceLogAndShowsTheMainPanel()
    {
        // Counted first because earlier tests left their requests on the shared server.
        int before = Modules().Length;
        YamenVC yamen = EnterYamen("{\"green\": 7, \"ranktime\": 5}");

        Assert.Equal(7, RecordManager.rec.yamenMap.green);
        Assert.True(yamen.main.gameObject.activeInHierarchy);
        Assert.False(yamen.battle.gameObject.activeSelf);
        // Enter comes before defend, and nothing else is sent on entry.
        Assert.Equal(new[] { "enter", "defend" }, Modules().Skip(before));
    }

    [Fact]
    public void TheYamenActivityScreenOpensWithoutARequest()
    {
        game.LogIn(Player());
        int before = game.Server.Received.Count;

        Assert.True(GameFixture.Enter(GameStateEnum.YamenActivity));

        Assert.True(CommonObjects.Inst.yamenActivity.Inst.activeInHierarchy);
        // Entering the activity screen sends no request at all.
        Assert.Equal(before, game.Server.Received.Count);
    }

    [Fact]
    public void TheMainPanelAsksToStartTheSortieAndCountsUnreadDefenceMessages()
    {
        // Only defence messages newer than 150 count as unread: of the times 100 and 200, only 200
        // does, giving 1.
        LocalSaveManager.Inst.lastDefenseMsgTime = 150;
        YamenVC yamen = EnterYamen("{\"initHero_HeroId\": \"hero02\", \"initHero_enemyName\": \"Wang\", \"outMap\": [\"hero01\", \"hero03\"]}",
            "{\"a\": {\"hero\": \"hero01\", \"time\": 100}, \"b\": {\"hero\": \"hero01\", \"time\": 200}}");
        YamenMainVC main = yamen.main;

        Assert.True(main.ShowAskStart && main.ShowHero);
        Assert.False(main.ShowNoTimes || main.ShowCoolDown || main.ShowNoHero || main.ShowWIP);
        // The sortie hero is shown with hero02's configured name.
        Assert.Equal("关羽", main.ChuShiHero.Name);
        // The two heroes already in outMap give ChushiTimes 2.
        Assert.Equal(2, main.ChushiTimes);
        Assert.Equal(1, main.YamenRestoreTimes);
        Assert.Equal(1, main.YamenRestoreMaxTimes);
        Assert.Equal(1, main.NewDefenseMsgNumber);
    }

    [Fact]
    public void ConfirmingTheSortieSendsItOutAndOpensTheBattle()
    {
        YamenVC yamen = EnterYamen("{\"initHero_HeroId\": \"hero02\", \"initHero_enemyName\": \"Wang\"}");
        // The out reply puts the fight in mode 1, which the record reads as ChuShi.
        game.Reply("yamen.out", 1000, "{\"yamenMap\": " + FightMap(1) + "}");

        yamen.main.OnClick_Hero();
        // The confirm shows the enemy from initHero_enemyName.
        Assert.Equal("Wang", yamen.main.confirmChuShi.PlayerName);
        yamen.main.confirmChuShi.OnClick_Yes();
        GameFixture.RunUntil(() => yamen.battle.gameObject.activeSelf);

        Assert.Equal("out", Modules().Last());
        Assert.Equal(YamenMode.ChuShi, RecordManager.rec.yamenMap.yamenMode);
        Assert.False(yamen.main.gameObject.activeSelf || yamen.main.confirmChuShi.gameObject.activeSelf);
    }

    [Fact]
    public void RestoringSpendsTheRestoreItemAndRefreshesTheSortieCount()
    {
        YamenVC yamen = EnterYamen("{\"outMap\": [\"hero01\"]}");
        // One hero already out leaves no sorties. Restore empties outMap and leaves one of the two
        // dj031 items.
        game.Reply("yamen.restore", 1000, "{\"yamenMap\": {\"outMap\": []}, \"props\": {\"dj031\": 1}}");
        Assert.True(yamen.main.ShowNoTimes);

        yamen.main.OnClick_Restore();
        Assert.Equal("恢复出战次数", CommonObjects.Inst.useItemSingle.Component.PropertyName);
        CommonObjects.Inst.useItemSingle.Component.OnClick_Yes();
        // ChushiTimes falls to 0 once the restore reply empties outMap.
        GameFixture.RunUntil(() => yamen.main.ChushiTimes == 0);

        Assert.Equal("restore", Modules().Last());
        Assert.False(yamen.main.ShowNoTimes);
        Assert.Equal(1, yamen.main.RestoreItem.InventoryNumber);
    }

    [Fact]
    public void TheMessageAndRankButtonsOpenTheirPanels()
    {
        YamenVC yamen = EnterYamen("{}");
        // Empty rank list; the own entry is still filled with the record's name.
        game.Reply("yamen.rank", 1000, "{\"rank\": [], \"extension\": {}}");

        yamen.main.OnClick_Msg();
        yamen.main.OnClick_Rank();

        Assert.True(yamen.message.gameObject.activeSelf);
        Assert.True(yamen.rank.gameObject.activeSelf);
        GameFixture.RunUntil(() => yamen.rank.myEntry.Name == "Li");
    }

    [Fact]
    public void TheCrossServerRuleButtonShowsTheEventTimes()
    {
        // Appends Gvg so the rule view has an event to show.
        YamenVC yamen = EnterYamen("{}", more: Gvg);

        yamen.main.kfRuleButton.onClick.Invoke();

        YamenRuleVC rule = yamen.main.rule;
        Assert.True(rule.gameObject.activeSelf && rule.Join && !rule.Get);
        // The rule view formats the start and end timestamps, one day apart, as a day and hour;
        // Join comes from join true, while Get stays false.
        Assert.Equal("11月15日06点", rule.StartTime);
        Assert.Equal("11月16日06点", rule.EndTime);
    }

    [Fact]
    public void TheRewardButtonListsTheRankBracketsAndThePlayersBracket()
    {
        YamenVC yamen = EnterYamen("{}");

        // Found by name in the scene, so exactly one active RewardButton is expected.
        GameObject.Find("RewardButton").GetComponent<Button>().onClick.Invoke();

        YamenDetail detail = yamen.main.YamenRecor;
        Assert.True(detail.gameObject.activeSelf);
        YamenRewardVC[] rows = Rows<YamenRewardVC>(detail.alloter);
        Assert.Equal(new[] { "第1名", "第2名", "第3名", "第4~10名", "第11~100名", "第101~1000名" }, rows.Select(r => r.RankTitle));
        Assert.Equal(rows[0].rank1Color, rows[0].RankColor);
        // Player id 5 falls in the 4~10 bracket.
        Assert.Equal("4~10", detail.Rank);

        // A player id in no bracket (as the shipped home reply's 1000001) shows past the last one.
        yamen = EnterYamen("{}", more: ", \"id\": \"1000001\"");
        GameObject.Find("RewardButton").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("1000+", yamen.main.YamenRecor.Rank);
    }

    [Fact]
    public void ClaimingTheRankRewardMarksItReceivedAndRaisesIt()
    {
        YamenVC yamen = EnterYamen("{}");
        // The record's gold becomes the resource total of 150, and the 50 gold reward shows as one
        // riser row.
        game.Reply("yamen.reward", 1000, "{\"reward\": {\"gold\": 50}, \"resource\": {\"gold\": 150}}");
        YamenDetail detail = yamen.main.YamenRecor;
        GameObject.Find("RewardButton").GetComponent<Button>().onClick.Invoke();

        detail.OnClick_YamenGetReward();
        GameFixture.RunUntil(() => detail.YMStatus == YamenStatus.RewardReceived);

        Assert.Equal("reward", Modules().Last());
        Assert.Equal(150, RecordManager.rec.gold);
        Assert.Single(detail.rewardRiser.itemAlloter.GetAvailableItems());
    }

    [Fact]
    public void TheBattleScreenShowsTheFightUnderWay()
    {
        // Mode 2 with a battle under way makes the main panel show work in progress, and the hero
        // button resumes that battle.
        YamenVC yamen = EnterYamen(FightMap(2));
        Assert.True(yamen.main.ShowWIP);

        yamen.main.OnClick_Hero();

        YamenBattleVC battle = yamen.battle;
        Assert.True(battle.gameObject.activeSelf);
        Assert.Equal("Wang", battle.EnemyName);
        // Enemy score 300, green 40, and attack 10 and skill 5 shown as the damage and crit
        // bonuses.
        Assert.Equal(new long[] { 300, 40, 10, 5 }, new long[] { battle.EnemyScore, battle.Green, battle.DmgBonus, battle.CritBonus });
        // Three enemy slots, of which outRand fills the first two.
        Assert.Equal(new[] { true, true, false }, battle.enemyHero.Select(e => e.gameObject.activeSelf));
        Assert.Equal(400, battle.enemyHero[0].YamenHero.Hp);
        // Own hp from selfInfo: 800 of 1000.
        Assert.Equal(new long[] { 1000, 800 }, new[] { battle.myHPSlider.maxValue, battle.myHPSlider.Value });
        Assert.False(battle.upgrade.gameObject.activeSelf);
    }

    [Fact]
    public void AWinningAttackShowsDamageAndStreakAndEndsTheSortie()
    {
        // boost01 is in the store, so the attack is sent without the no-boost confirm.
        YamenVC yamen = EnterYamen(FightMap(1, "{\"boost01\": 1}"));
        game.Reply("yamen.battle", 1000, "{\"isWin\": true, \"Ahp\": 600, \"Bhp\": 0, \"yamenMap\": {\"yamenMode\": 1}}");
        yamen.main.OnClick_Hero();

        // Attacks slot 0, hero07 at 400 hp.
        yamen.battle.OnClick_EanemyHero(0);
        YamenBattleResultVC result = yamen.battle.battleResult;
        GameFixture.RunUntil(() => result.gameObject.activeSelf && yamen.battle.myHPSlider.Value == 600);

        Assert.Contains("\"hero_id\":\"hero07\"", LastBody());
        // Damage dealt is 400 down to 0, damage taken 800 down to 600, and the streak is
        // successive 2 plus this win.
        Assert.Equal(new long[] { 400, 200, 3 }, new[] { result.DamageDealt, result.DamageTaken, result.Streak });
        result.OnClick_Close();
        // Closing the result after a win shows the battle end over the main panel.
        Assert.True(yamen.battleEnd.gameObject.activeSelf && yamen.battleEnd.IsWin && yamen.main.gameObject.activeSelf);
        Assert.False(yamen.battle.gameObject.activeSelf);
    }

    [Fact]
    public void ACrossServerAttackAfterAYamenOneShowsItsOwnEnemyAndStreak()
    {
        // Cross-server fight with enemy Zhou and no streak yet.
        string gvgFight = Fight.Replace("Wang", "Zhou").Replace("\"successive\": 2", "\"successive\": 0");
        // The Gvg piece gets its own mode, store and battle ahead of the gvg entry, so the record
        // holds a cross-server fight beside the yamen one.
        YamenVC yamen = EnterYamen(FightMap(2, "{\"boost01\": 1}"), more: Gvg.Replace("{\"gvg\"", "{\"yamenMode\": 2, \"store\": {\"boost01\": 1}, " + gvgFight + ", \"gvg\""));
        game.Reply("yamen.battle", 1000, "{\"isWin\": false, \"Ahp\": 0, \"Bhp\": 100}");
        yamen.main.OnClick_Hero();
        YamenBattleResultVC result = yamen.battle.battleResult;
        yamen.battle.OnClick_EanemyHero(0);
        GameFixture.RunUntil(() => result.gameObject.activeSelf);
        // In yamen mode the result names the yamen enemy, Wang.
        Assert.Equal("Wang", result.EnemyName);
        result.OnClick_Close();

        // The same battle panel in cross-server mode (YamenVC.kf).
        yamen.kf = YamenKF.KF;
        try
        {
            game.Reply("yamen.battle", 1000, "{\"isWin\": true, \"Ahp\": 700, \"Bhp\": 0}");
            yamen.battle.OnClick_EanemyHero(0);
            GameFixture.RunUntil(() => result.gameObject.activeSelf);
            // Streak 0 plus the win gives 1.
            Assert.Equal(new object[] { "Zhou", 1 }, new object[] { result.EnemyName, result.Streak });
        }
        finally
        {
            // Set back in finally, so later tests on the shared panel start in yamen mode.
            yamen.kf = YamenKF.Yamen;
        }
    }

    [Fact]
    public void TheBattleOpensTheUpgradePanelAndClosesBackToTheMainPanel()
    {
        YamenVC yamen = EnterYamen(FightMap(2));
        yamen.main.OnClick_Hero();

        yamen.battle.OnClick_Upgrade();
        Assert.True(yamen.battle.upgrade.gameObject.activeSelf);
        // Close returns to the main panel and hides the battle.
        yamen.battle.OnClick_Close();

        Assert.True(yamen.main.gameObject.activeSelf);
        Assert.False(yamen.battle.gameObject.activeSelf);
    }

    [Fact]
    public void BuyingABoostSpendsGoldAndStampsIt()
    {
        YamenVC yamen = EnterYamen(FightMap(2));
        // The gain reply stamps boost03 in the store and sets gold to 50.
        game.Reply("yamen.gain", 1000, "{\"yamenMap\": " + FightMap(2, "{\"boost03\": 1}") + ", \"resource\": {\"gold\": 50}}");
        yamen.main.OnClick_Hero();
        yamen.battle.OnClick_Upgrade();
        YamenBoostVC[] boosts = Rows<YamenBoostVC>(yamen.battle.upgrade.alloter);
        // Row 2 is boost03, as the request checked below shows.
        Assert.Equal("攻击加成", boosts[2].PropName);

        boosts[2].OnClick();
        GameFixture.RunUntil(() => RecordManager.rec.gold == 50);

        Assert.Contains("\"boost_id\":\"boost03\"", LastBody());
        Assert.True(boosts[2].ShowStamp);
        // Row 0, not bought, shows neither tip nor stamp.
        Assert.False(boosts[0].ShowTip || boosts[0].ShowStamp);
    }

    [Fact]
    public void ThePickedStreakCardTurnsOverToTheGrantedReward()
    {
        YamenVC yamen = EnterYamen(FightMap(2));
        YamenStreakRewardVC streak = yamen.battle.streakReward;
        // The reply grants card02 and raises hero01's bookExp to 50; the wait below ends once the
        // record holds it.
        game.Reply("yamen.successive", 1000, "{\"reward\": \"card02\", \"hero\": {\"hero01\": {\"level\": 60, \"bookExp\": 50}}}");
        yamen.main.OnClick_Hero();
        yamen.battle.ShowStreakReward();
        GameFixture.RunUntil(() => RecordManager.rec.heroMap["hero01"].bookExp == 50);

        // Clicking card 1 after the reply turns it over to the text of the reward granted; the
        // other cards stay face down.
        streak.cards[1].OnClick();

        Assert.True(streak.cards[1].front.activeSelf && streak.cards[1].select.activeSelf);
        Assert.Equal("书籍经验+50", streak.cards[1].Text);
        Assert.False(streak.cards[0].front.activeSelf);
    }

    [Fact]
    public void TheDefenceLogListsNewestFirstAndClearsTheUnreadBadge()
    {
        // Reset so both messages below count as unread.
        LocalSaveManager.Inst.lastDefenseMsgTime = 0;
        YamenVC yamen = EnterYamen("{}", "{\"a\": {\"name\": \"Zhao\", \"hero\": \"hero07\", \"result\": \"-20\", \"mode\": 3, \"time\": 100},"
            + " \"b\": {\"name\": \"Sun\", \"hero\": \"hero08\", \"result\": \"-5\", \"mode\": 2, \"all\": 1, \"time\": 300}}");
        Assert.Equal(2, yamen.main.NewDefenseMsgNumber);

        yamen.main.OnClick_Msg();
        YamenDefenseMsgVC log = Panel<YamenDefenseMsgVC>(yamen.message);
        GameFixture.RunUntil(() => yamen.main.NewDefenseMsgNumber == 0);

        YamenDefenseMsgItemVC[] rows = Rows<YamenDefenseMsgItemVC>(log.alloter);
        // Sorted by time, 300 before 100.
        Assert.Equal(new[] { "Sun", "Zhao" }, rows.Select(r => r.PlayerName));
        Assert.Equal(new[] { "挑战", "复仇" }, rows.Select(r => r.ModeName));
        // Sun's row shows the -5 result and, with all set to 1, the all-kill verb.
        Assert.Equal(-5, rows[0].ScoreChange);
        Assert.Equal("全歼", rows[0].KillVerb);
        // Opening the log stores the newest time, 300, so the badge drops to 0.
        Assert.Equal(300, LocalSaveManager.Inst.lastDefenseMsgTime);
    }

    [Fact]
    public void TakingRevengeOnAListedEnemyOpensTheBattle()
    {
        YamenVC yamen = EnterYamen("{}");
        // One foe, and a revenge fight in mode 3.
        game.Reply("yamen.foe", 1000, "{\"x\": {\"name\": \"Zhao\", \"uid\": \"100200099\", \"score\": 70}}");
        game.Reply("yamen.fuchou", 1000, "{\"yamenMap\": " + FightMap(3) + "}");
        yamen.main.OnClick_Msg();
        YamenEnemyMsgVC foes = Panel<YamenEnemyMsgVC>(yamen.message);
        GameFixture.RunUntil(() => !foes.NoEnemy);

        Rows<YamenEnemyMsgItemVC>(foes.alloter).Single().OnClick_Revenge();
        // Revenge opens the hero picker aimed at Zhao.
        Assert.Equal("Zhao", yamen.heroList.TargetPlayerName);
        Assert.Equal("复仇", yamen.heroList.ModeName);
        Choose(yamen, "hero02");
        GameFixture.RunUntil(() => yamen.battle.gameObject.activeSelf);

        // Revenge sends the chosen hero and the foe's uid.
        Assert.Contains("\"hero_id\":\"hero02\",\"user_id\":\"100200099\"", LastBody("fuchou"));
        Assert.False(yamen.message.gameObject.activeSelf || yamen.main.gameObject.activeSelf);
    }

    [Fact]
    public void TheHeroPickerListsUsableHeroesFirstAndHandsBackTheChosenOne()
    {
        YamenVC yamen = EnterYamen("{\"dareMap\": [\"hero02\"]}");
        string chosen = null;
        // The callback receives the chosen hero id.
        yamen.heroList.SetData(YamenMode.TiaoZhan, "Zhao", id => chosen = id);
        yamen.heroList.gameObject.SetActive(true);

        YamenHeroListItemVC[] rows = Rows<YamenHeroListItemVC>(yamen.heroList.itemAlloter);
        // Five heroes at level 60 or above are listed; hero06 at level 20 is left out.
        Assert.Equal(5, rows.Length);
        Assert.Equal("hero01", rows[0].Hero.heroId);
        Assert.Equal("hero02", rows[4].Hero.heroId);
        // hero02, listed in dareMap, is not usable and sorts last.
        Assert.False(rows[4].Usable);
        rows[0].OnClick_Fight();
        Assert.Equal("挑战", CommonObjects.Inst.useItemSingle.Component.PropertyName);
        CommonObjects.Inst.useItemSingle.Component.OnClick_Yes();

        // Yes in the confirm hands the hero to the callback and closes the picker.
        Assert.Equal("hero01", chosen);
        Assert.False(yamen.heroList.gameObject.activeSelf);
    }

    [Fact]
    public void HuntingFindsThePlayerByShortUidAndOpensTheBattle()
    {
        YamenVC yamen = EnterYamen("{}");
        game.Reply("yamen.search", 1000, "{\"recordName\": \"Zhao\", \"uid\": \"100200037\", \"power\": 900, \"rank\": 4}");
        game.Reply("yamen.zhuisha", 1000, "{\"yamenMap\": " + FightMap(4) + "}");
        yamen.main.OnClick_Msg();
        YamenHuntVC hunt = Panel<YamenHuntVC>(yamen.message);

        // The short id 37 is expected to go out as the full uid 100200037.
        hunt.uidIF.text = "37";
        hunt.OnClick_Search();
        GameFixture.RunUntil(() => hunt.ShowPlayer);
        Assert.Contains("\"user_id\":\"100200037\"", LastBody("search"));
        // The found player's name, power and rank fill the card.
        Assert.Equal(new object[] { "Zhao", 900L, 4 }, new object[] { hunt.PlayerName, hunt.Power, hunt.Rank });
        hunt.OnClick_Hunt();
        Assert.Equal("追杀", yamen.heroList.ModeName);
        Choose(yamen, "hero01");
        GameFixture.RunUntil(() => yamen.battle.gameObject.activeSelf);

        Assert.Contains("\"hero_id\":\"hero01\",\"user_id\":\"100200037\"", LastBody("zhuisha"));
    }

    [Fact]
    public void TheKillLogListsFightsAndChallengesTheAttacker()
    {
        YamenVC yamen = EnterYamen("{}");
        // The second entry is the player's own uid 100200015.
        game.Reply("yamen.log", 1000, "[{\"name\": \"Zhao\", \"uid\": \"100200099\", \"hero\": \"hero07\", \"score\": 70}, {\"name\": \"Li\", \"uid\": \"100200015\", \"hero\": \"hero01\"}]");
        game.Reply("yamen.tiaozhan", 1000, "{\"yamenMap\": " + FightMap(2) + "}");
        yamen.main.OnClick_Msg();
        YamenKillRankVC log = Panel<YamenKillRankVC>(yamen.message);
        GameFixture.RunUntil(() => log.barVC.PlayerName == "Zhao");

        YamenKillRankItemVC[] rows = Rows<YamenKillRankItemVC>(log.alloter);
        // Rows are numbered from 1, and only the other player's row offers a challenge.
        Assert.Equal(new[] { 1, 2 }, rows.Select(r => r.Id));
        Assert.Equal(new[] { true, false }, rows.Select(r => r.ShowButton));
        rows[0].OnClick_Challenge();
        Assert.Equal("Zhao", yamen.heroList.TargetPlayerName);
        Choose(yamen, "hero01");
        GameFixture.RunUntil(() => yamen.battle.gameObject.activeSelf);

        Assert.Contains("\"hero_id\":\"hero01\",\"user_id\":\"100200099\"", LastBody("tiaozhan"));
    }

    [Fact]
    public void TheRankPanelListsTheLeadersAndThePlayersPlace()
    {
        YamenVC yamen = EnterYamen("{}");
        // Rank 1 in extension shows as 2, with score 80.
        game.Reply("yamen.rank", 1000, "{\"rank\": [{\"recordName\": \"Zhao\", \"rank\": 0, \"score\": 90}, {\"recordName\": \"Li\", \"rank\": 1, \"score\": 80}],"
            + " \"extension\": {\"rank\": 1, \"score\": 80}}");

        yamen.main.OnClick_Rank();
        GameFixture.RunUntil(() => yamen.rank.myEntry.Name == "Li");

        Assert.Equal(new[] { "Zhao", "Li" }, Rows<RankEntryVC>(yamen.rank.alloter).Select(r => r.Name));
        Assert.Equal(new object[] { "2", 80L }, new object[] { yamen.rank.myEntry.Rank, yamen.rank.myEntry.Score });
        Assert.False(yamen.rank.Isrank);
    }

    [Fact]
    public void TheCrossServerRankPanelListsPersonalBracketsAndClaimsTheReward()
    {
        YamenVC yamen = EnterYamen("{}", more: Gvg);
        game.Reply("yamen.personreward", 1000, "{\"reward\": {\"gold\": 1000}, \"resource\": {\"gold\": 1100}}");
        yamen.main.kfRuleButton.onClick.Invoke();
        // The cross-server rank view stays hidden until the rule view's reward button is pressed.
        Assert.False(yamen.Rank.gameObject.activeSelf);

        yamen.main.rule.On_ClickReward();

        YamenKFRankVC kf = yamen.Rank;
        Assert.Equal(YamenKFRankVC.KFType.Noget, kf.Kftype);
        // The event has ended, with area 4 ahead on score.
        Assert.Equal(new object[] { true, "4" }, new object[] { kf.Isunion, kf.Area });
        // Two reward brackets, the second holding one item row.
        ActivityDetailRewardCardVC[] cards = Rows<ActivityDetailRewardCardVC>(kf.alloter);
        Assert.Equal(new[] { "第1名", "第2~10名" }, cards.Select(c => c.RankTitle));
        Assert.Single(cards[1].alloters[0].GetAvailableItems());
        kf.OnClick_GetReward();
        GameFixture.RunUntil(() => RecordManager.rec.gold == 1100);

        Assert.Equal("personreward", Modules().Last());
        // The claim sets the gvg get flag and puts the reward in the riser.
        Assert.True(RecordManager.rec.gvgMap.gvg.get);
        Assert.Single(kf.rewardRiser.itemAlloter.GetAvailableItems());
    }

    [Fact]
    public void TheYamenUnlocksAtFifteenHeroesAndItsActivityWithAnyHeroAboveSixty()
    {
        // The six-hero player unlocks the activity but not the yamen.
        game.LogIn(Player());
        GameStateManager states = GameStateManager.Inst;
        Assert.True(states.FindState(GameStateEnum.YamenActivity).IsUnlocked());
        Assert.False(states.FindState(GameStateEnum.Yamen).IsUnlocked());

        // Fifteen heroes at level 60 unlock the yamen and lock the activity.
        game.LogIn("{\"heroMap\": {" + string.Join(", ", Enumerable.Range(1, 15).Select(i => "\"h" + i + "\": {\"level\": 60}")) + "}}");
        Assert.True(states.FindState(GameStateEnum.Yamen).IsUnlocked());
        Assert.False(states.FindState(GameStateEnum.YamenActivity).IsUnlocked());
    }

    [Fact]
    public void EntryFailsWhenEitherYamenRequestFails()
    {
        game.LogIn(Player());
        game.Reply("yamen.enter", 1000, "{}");
        game.Reply("yamen.defend", (int)SERVER_RET.RET_SERVER_ERROR);
        // The enter request succeeds but the failed defend request still fails the entry.
        Assert.False(GameFixture.Enter(GameStateEnum.Yamen));

        game.Reply("yamen.enter", (int)SERVER_RET.RET_SERVER_ERROR);
        // A failed enter stops before defend is sent, so the last three modules are enter, defend,
        // enter.
        Assert.False(GameFixture.Enter(GameStateEnum.Yamen));

        Assert.Equal(new[] { "enter", "defend", "enter" }, Modules().Skip(Modules().Length - 3));
        Assert.Equal(GameStateEnum.Home, GameStateManager.Inst.curGameStateType);
    }

    [Fact]
    public void AFailedSortieKeepsTheConfirmDialogOpen()
    {
        // No out reply is registered, so the sortie request gets a 404.
        YamenVC yamen = EnterYamen("{\"initHero_HeroId\": \"hero02\"}");

        yamen.main.OnClick_Hero();
        yamen.main.confirmChuShi.OnClick_Yes();
        RunUntilRefused();

        // A failed sortie leaves the confirm and main panel up, with no battle.
        Assert.True(yamen.main.confirmChuShi.gameObject.activeSelf && yamen.main.gameObject.activeSelf);
        Assert.False(yamen.battle.gameObject.activeSelf);
    }

    [Fact]
    public void AttackingTheFirstEnemyWithoutABoostAsksFirstAndAFailedAttackShowsNoResult()
    {
        YamenVC yamen = EnterYamen(FightMap(2));
        yamen.main.OnClick_Hero();
        // Counted first to show the confirm sends nothing.
        int sent = Modules().Length;

        yamen.battle.OnClick_EanemyHero(0);
        // The store holds no boost, so the first attack asks before sending anything.
        Assert.Equal("未购买临时属性加成，是否继续战斗？", CommonObjects.Inst.confirm.Component.Text);
        Assert.Equal(sent, Modules().Length);
        CommonObjects.Inst.confirm.Component.OnClick_Yes();
        RunUntilRefused();

        Assert.Equal("battle", Modules().Last());
        // With no reply, the result view never gets an enemy name.
        Assert.Null(yamen.battle.battleResult.EnemyName);
    }

    [Fact]
    public void RestoringAndPickingAHeroAreRefusedPastTheDailyLimitOrWithoutTheItem()
    {
        // With two heroes already out, the restore is refused by the daily limit.
        YamenVC yamen = EnterYamen("{\"outMap\": [\"hero01\", \"hero02\"]}");
        yamen.main.OnClick_Restore();
        Assert.Equal("今日无法使用更多的衙门出使令", Message());

        // The later, empty propsMap leaves no restore item and no hunt item.
        yamen = EnterYamen("{}", more: ", \"propsMap\": {}");
        yamen.main.OnClick_Restore();
        Assert.Equal("道具不足", Message());
        yamen.heroList.SetData(YamenMode.ZhuiSha, "Zhao", id => { });
        yamen.heroList.OnClick_ChooseHero("hero01");
        Assert.Equal("追杀令不足", Message());
    }

    [Fact]
    public void BoostsAreRefusedWithoutTheirCostAndAnHpOverflowAsksFirst()
    {
        // Green is lowered to 25, which is too little for boost 1.
        YamenVC yamen = EnterYamen(FightMap(2).Replace("\"green\": 40", "\"green\": 25"));
        yamen.main.OnClick_Hero();
        yamen.battle.OnClick_Upgrade();
        YamenBoostVC[] boosts = Rows<YamenBoostVC>(yamen.battle.upgrade.alloter);

        boosts[1].OnClick();
        Assert.Equal("资源不足", Message());
        boosts[0].OnClick();
        // Boost 0 would push hp past its cap at 800 of 1000, so it asks first.
        Assert.StartsWith("当前加成超出上限", CommonObjects.Inst.confirm.Component.Text);
    }

    [Fact]
    public void HuntingOneselfIsRefusedAndAFailedSearchClearsTheCard()
    {
        YamenVC yamen = EnterYamen("{}");
        // The search finds the player's own uid.
        game.Reply("yamen.search", 1000, "{\"recordName\": \"Li\", \"uid\": \"100200015\"}");
        yamen.main.OnClick_Msg();
        YamenHuntVC hunt = Panel<YamenHuntVC>(yamen.message);
        hunt.uidIF.text = "15";
        hunt.OnClick_Search();
        GameFixture.RunUntil(() => hunt.ShowPlayer);

        hunt.OnClick_Hunt();
        // Hunting oneself is refused, and the picker stays closed.
        Assert.Equal("不能追杀自己", Message());
        Assert.False(yamen.heroList.gameObject.activeSelf);

        // A failed search hides the card and empties the uid field.
        game.Reply("yamen.search", (int)SERVER_RET.RET_SERVER_ERROR);
        hunt.OnClick_Search();
        GameFixture.RunUntil(() => !hunt.ShowPlayer);
        Assert.Equal("", hunt.uid);
    }
}
