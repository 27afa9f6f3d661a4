/*
 * Tests for the heroes screen, the college and the new-hero greeting, run against the shared game
 * fixture. Each test logs in with a JSON record, queues server replies with Reply, and drives
 * screens through GameFixture.Enter and the views' own click handlers. It then checks three
 * things: the record in RecordManager, the bound view models read from M4uContextRoot contexts,
 * and the request bodies the fake server received. The "game" collection makes these tests share
 * one fixture and run one at a time, because the record, the screens and the server log are
 * global.
 */
using System.Collections.Generic;
using System.Linq;
using M4u;
using UnityEngine;
using Xunit;

[Collection("game")]
public class HeroTests
{
    readonly GameFixture game;

    public HeroTests(GameFixture fixture)
    {
        game = fixture;
    }

    /// <summary>
    /// A JSON property without its outer braces, so tests can splice it into a login record. Hero01
    /// starts at level 4 with bookExp 50 and skillExp 100, and has debate at level 10 and learn at
    /// level 5.
    /// </summary>
    const string Hero01 = "\"heroMap\": {\"hero01\": {\"level\": 4, \"bookExp\": 50, \"skillExp\": 100, \"skillMap\": {\"debate\": {\"level\": 10}, \"learn\": {\"level\": 5}}}}";

    static HeroVC Heroes => CommonObjects.Inst.heroes.Component;

    // Opens the heroes screen and taps the card of a hero, as its button would.
    static void OpenHero(string heroId)
    {
        Assert.True(GameFixture.Enter(GameStateEnum.Heroes));
        // Single throws unless exactly one shown card is bound to heroId, so a missing or
        // duplicated card fails the test here.
        Heroes.OnClick_Hero(Shown(Heroes.heroAlloter).Select(c => c.GetComponent<M4uContextRoot>()).Single(r => ((HeroVM)r.Context).heroId == heroId));
    }

    // The shown items of a pool, in order.
    static List<GameObject> Shown(UIItemAlloter alloter)
    {
        // One frame is stepped first so the alloter has placed its items before they are read.
        EngineLoop.Step();
        Transform parent = alloter.itemPrefab.transform.parent;
        List<GameObject> items = new List<GameObject>();
        // Only active children of the template's parent count, read in sibling order, so pooled
        // items that are hidden are skipped.
        for (int i = 0; i < parent.childCount; i++)
            if (parent.GetChild(i).gameObject.activeSelf)
                items.Add(parent.GetChild(i).gameObject);
        return items;
    }

    [Fact]
    public void TheHeroesScreenListsThePlayersHeroesWithoutARequest()
    {
        game.LogIn("{\"heroMap\": {\"hero01\": {\"level\": 4}, \"hero02\": {\"level\": 7}}}");
        // The count before entering lets the test prove that opening the screen sends no request.
        int sent = game.Server.Received.Count;

        Assert.True(GameFixture.Enter(GameStateEnum.Heroes));

        Assert.Null(CommonObjects.Inst.homeUI.instance);
        Assert.Equal(sent, game.Server.Received.Count);
        IEnumerable<HeroVM> cards = Shown(Heroes.heroAlloter).Select(c => (HeroVM)c.GetComponent<M4uContextRoot>().Context);
        // Cards follow the order of the login record: hero01 at level 4, then hero02 at level 7.
        Assert.Equal(new[] { ("赵云", 4), ("关羽", 7) }, cards.Select(h => (h.Name, h.Level)));
        Assert.False(Heroes.heroDetail.gameObject.activeSelf);
    }

    [Fact]
    public void TheCollegeOpensAfterItsRefreshWithTheRecordUpdated()
    {
        game.LogIn("{\"copper\": 1, " + Hero01 + "}");
        // The queued college refresh reply raises copper from 1 to 500 and skillExp from 100 to
        // 130, and Enter only succeeds once it is applied.
        game.Reply("college", 1000, "{\"record\": {}, \"resource\": {\"copper\": 500}, \"reward\": {\"hero01\": {\"skillExp\": 130, \"bookExp\": 50}}}");

        Assert.True(GameFixture.Enter(GameStateEnum.College));

        Assert.True(CommonObjects.Inst.college.Inst.activeInHierarchy);
        Assert.Equal(500, RecordManager.rec.copper);
        Assert.Equal(130, RecordManager.rec.heroMap["hero01"].skillExp);
        string body = game.Server.Received.Last(r => r.Route == "college").Body;
        Assert.Contains("\"module\":\"refresh\"", body);
        Assert.Contains("\"site_id\":0", body);
    }

    [Fact]
    public void TheCollegeSendsItsSeatActionsAndAddsTheStudyExp()
    {
        game.LogIn("{" + Hero01 + "}");
        game.Reply("college", 1000, "{}");
        Assert.True(GameFixture.Enter(GameStateEnum.College));
        CollegeVC college = CommonObjects.Inst.college.Component;
        List<string> bodies = new List<string>();
        // Records the body of the college request an action triggers. It counts college requests
        // first, runs the action, and waits until the count grows, so each body belongs to that
        // one action.
        void Sent(System.Action act)
        {
            int before = game.Server.Received.Count(r => r.Route == "college");
            act();
            GameFixture.RunUntil(() => game.Server.Received.Count(r => r.Route == "college") > before);
            bodies.Add(game.Server.Received.Last(r => r.Route == "college").Body);
        }

        Sent(college.OnClick_Add);
        // Choosing seat 2 only opens the hero list and sends nothing; the study request goes out
        // when the single listed hero is tapped.
        college.OnClick_Study(2);
        Sent(() => Shown(college.heroList.alloter).Single().GetComponent<UnityEngine.UI.Button>().onClick.Invoke());
        Assert.False(college.heroList.gameObject.activeSelf);
        game.Reply("college", 1000, "{\"reward\": {\"hero01\": {\"skillExp\": 130, \"bookExp\": 80}}}");
        // The complete request runs inside Thrown, so any exception raised while its reply is
        // handled fails the test. The test waits until skillExp reads 130 from that reply.
        Assert.Empty(GameFixture.Thrown(() =>
        {
            Sent(() => college.OnClick_Complete(2));
            GameFixture.RunUntil(() => RecordManager.rec.heroMap["hero01"].skillExp == 130);
        }));
        Sent(college.OnClick_OneKey);

        // The last applied reward set bookExp to 80, replacing the logged-in 50.
        Assert.Equal(80, RecordManager.rec.heroMap["hero01"].bookExp);
        Assert.Equal(new[] {
            "{\"module\":\"add\",\"extension\":{\"site_id\":0,\"hero_id\":\"\"}}",
            "{\"module\":\"study\",\"extension\":{\"site_id\":2,\"hero_id\":\"hero01\"}}",
            "{\"module\":\"complete\",\"extension\":{\"site_id\":2,\"hero_id\":\"\"}}",
            "{\"module\":\"onekey\",\"extension\":{\"site_id\":0,\"hero_id\":\"\"}}" }, bodies);
    }

    [Fact]
    public void AFailedOrEmptyCollegeRefreshReportsFailureOnceAndKeepsTheRecord()
    {
        game.LogIn("{\"copper\": 1}");
        GameState college = GameStateManager.Inst.FindState(GameStateEnum.College);
        List<bool> results = new List<bool>();
        college.onRequestDone = ok => results.Add(ok);

        // The first reply carries a resource but has an error status; the second has the accepted
        // status and no body. Both must report false.
        game.Reply("college", (int)SERVER_RET.RET_SAVE_DATA_ERROR, "{\"resource\": {\"copper\": 500}}");
        college.SendRequest();
        GameFixture.RunUntil(() => results.Count > 0);
        game.Reply("college", 1000);
        college.SendRequest();
        GameFixture.RunUntil(() => results.Count > 1);
        // Extra frames give any late second report time to arrive before the list is checked.
        EngineLoop.Run(3);

        Assert.Equal(new[] { false, false }, results);
        Assert.Equal(1, RecordManager.rec.copper);
    }

    [Fact]
    public void AHeroCardShowsTheLevelEffectAndPriceOfBothSkills()
    {
        game.LogIn("{" + Hero01 + "}");

        OpenHero("hero01");

        SkillCardVC learn = Heroes.learnCard, debate = Heroes.debateCard;
        Assert.Equal("Lv5", learn.levelText.text);
        // The expected strings are formatted with the same ToString patterns, so they match
        // whatever culture runs the test. At learn level 5, 2.0 shows as 200% and 2.1 as 210%.
        Assert.Equal(2.0f.ToString("P0"), learn.currentValueText.text);
        Assert.Equal(2.1f.ToString("P0"), learn.nextValueText.text);
        Assert.Equal("600", learn.upgradePriceText.text);
        Assert.Equal("Lv10", debate.levelText.text);
        Assert.Equal(0.15f.ToString("P2"), debate.currentValueText.text);
        // Debate at level 10 shows "--" in place of a next value.
        Assert.Equal("--", debate.nextValueText.text);
        Assert.Equal("1100", debate.upgradePriceText.text);
    }

    [Fact]
    public void AHeroCardOpensTheBookPanelWithOneCardPerBookOfTheHero()
    {
        game.LogIn("{" + Hero01 + "}");

        OpenHero("hero01");

        UnlockHeroVC panel = Heroes.heroDetail;
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal("赵云", panel.Hero.Name);
        List<BookVM> books = Shown(panel.bookCardAlloter).Select(c => (BookVM)c.GetComponent<M4uContextRoot>().Context).ToList();
        Assert.Equal(new[] { "兵法", "谋略" }, books.Select(b => b.BookName));
        Assert.All(books, b => Assert.Equal("hero01", b.HeroId));
    }

    [Fact]
    public void ANewlyUnlockedHeroGreetsThePlayerOnceWhenThePlayerInfoCloses()
    {
        game.LogIn("{" + Hero01 + "}");
        // The player info screen is entered first, so entering heroes below is the move away from
        // it that should bring up the greeting.
        Assert.True(GameFixture.Enter(GameStateEnum.PlayerInfo));
        RecordManager.Inst.newUnlockHero.Add("hero01");

        Assert.True(GameFixture.Enter(GameStateEnum.Heroes));

        UnlockNewHeroVC welcome = CommonObjects.Inst.unlockNewHero.Component;
        Assert.True(welcome.gameObject.activeSelf);
        // Showing the greeting drains the pending set, so the same hero does not greet again.
        Assert.Empty(RecordManager.Inst.newUnlockHero);
        Assert.Equal("赵云", welcome.dialogue.SpeakerName);
        Assert.Equal("赵云愿为大人效力。", welcome.dialogue.Content);
        welcome.dialogue.OnClick_Next();
        // The second dialogue line changes speaker and texture; a null texture gives a null name
        // rather than throwing.
        Assert.Equal(("大人", "欢迎！", "ro002"), (welcome.dialogue.SpeakerName, welcome.dialogue.Content, welcome.dialogue.SpeakerTexture?.name));
        welcome.dialogue.OnClick_Next();
        Assert.False(welcome.gameObject.activeSelf);
    }
}
