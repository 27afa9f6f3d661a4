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

    const string Hero01 = "\"heroMap\": {\"hero01\": {\"level\": 4, \"bookExp\": 50, \"skillExp\": 100, \"skillMap\": {\"debate\": {\"level\": 10}, \"learn\": {\"level\": 5}}}}";

    // A part of the heroes screen, as its prefab holds it.
    static T HeroesPart<T>() where T : Component
    {
        Assert.True(GameFixture.Enter(GameStateEnum.Heroes));
        return CommonObjects.Inst.heroes.Inst.transform.Find(typeof(T).Name).GetComponent<T>();
    }

    // The shown items of a pool, in order.
    static List<GameObject> Shown(UIItemAlloter alloter)
    {
        EngineLoop.Step();
        Transform parent = alloter.itemPrefab.transform.parent;
        List<GameObject> items = new List<GameObject>();
        for (int i = 0; i < parent.childCount; i++)
            if (parent.GetChild(i).gameObject.activeSelf)
                items.Add(parent.GetChild(i).gameObject);
        return items;
    }

    [Fact]
    public void TheHeroesScreenOpensWithoutARequest()
    {
        game.LogIn("{\"recordName\": \"Li\"}");
        int sent = game.Server.Received.Count;

        Assert.True(GameFixture.Enter(GameStateEnum.Heroes));

        Assert.True(CommonObjects.Inst.heroes.Inst.activeInHierarchy);
        Assert.Null(CommonObjects.Inst.homeUI.instance);
        Assert.Equal(sent, game.Server.Received.Count);
    }

    [Fact]
    public void TheCollegeOpensAfterItsRefreshWithTheRecordUpdated()
    {
        game.LogIn("{\"copper\": 1, " + Hero01 + "}");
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
    public void ACollegeReplyHandsOnExpGainsNotTotals()
    {
        game.LogIn("{" + Hero01 + "}");
        game.Reply("college", 1000, "{\"reward\": {\"hero01\": {\"skillExp\": 130, \"bookExp\": 80}}}");
        CollegeHandler.RetBody reply = null;

        new CollegeHandler(CollegeHandler.Module.complete, 2, "hero01", (ok, ret) => reply = ret).func_Send_hx();
        GameFixture.RunUntil(() => reply != null);

        Assert.Equal(30, reply.reward["hero01"].skillExp);
        Assert.Equal(30, reply.reward["hero01"].bookExp);
        Assert.Equal(80, RecordManager.rec.heroMap["hero01"].bookExp);
        Assert.Contains("\"hero_id\":\"hero01\"", game.Server.Received.Last(r => r.Route == "college").Body);
    }

    [Fact]
    public void AFailedOrEmptyCollegeRefreshReportsFailureOnceAndKeepsTheRecord()
    {
        game.LogIn("{\"copper\": 1}");
        GameState college = GameStateManager.Inst.FindState(GameStateEnum.College);
        List<bool> results = new List<bool>();
        college.onRequestDone = ok => results.Add(ok);

        game.Reply("college", (int)SERVER_RET.RET_SAVE_DATA_ERROR, "{\"resource\": {\"copper\": 500}}");
        college.SendRequest();
        GameFixture.RunUntil(() => results.Count > 0);
        game.Reply("college", 1000);
        college.SendRequest();
        GameFixture.RunUntil(() => results.Count > 1);
        EngineLoop.Run(3);

        Assert.Equal(new[] { false, false }, results);
        Assert.Equal(1, RecordManager.rec.copper);
    }

    [Fact]
    public void TheSkillCardShowsTheLevelEffectAndPriceOfTheChosenSkill()
    {
        game.LogIn("{" + Hero01 + "}");
        SkillCardVC card = HeroesPart<SkillCardVC>();

        card.Init("hero01", HeroSkillType.learn);
        Assert.Equal("Lv5", card.levelText.text);
        Assert.Equal(2.0f.ToString("P0"), card.currentValueText.text);
        Assert.Equal(2.1f.ToString("P0"), card.nextValueText.text);
        Assert.Equal("600", card.upgradePriceText.text);

        card.Init("hero01", HeroSkillType.debate);
        Assert.Equal("Lv10", card.levelText.text);
        Assert.Equal(0.15f.ToString("P2"), card.currentValueText.text);
        Assert.Equal("--", card.nextValueText.text);
        Assert.Equal("1100", card.upgradePriceText.text);
    }

    [Fact]
    public void TheBookPanelShowsOneCardPerBookOfTheHero()
    {
        game.LogIn("{" + Hero01 + "}");
        UnlockHeroVC panel = HeroesPart<UnlockHeroVC>();

        panel.SetData("hero01");

        Assert.Equal("赵云", panel.Hero.Name);
        List<BookVM> books = Shown(panel.bookCardAlloter).Select(c => (BookVM)c.GetComponent<M4uContextRoot>().Context).ToList();
        Assert.Equal(new[] { "兵法", "谋略" }, books.Select(b => b.BookName));
        Assert.All(books, b => Assert.Equal("hero01", b.HeroId));
    }

    [Fact]
    public void ANewlyUnlockedHeroGreetsThePlayerOnceWhenThePlayerInfoCloses()
    {
        game.LogIn("{" + Hero01 + "}");
        Assert.True(GameFixture.Enter(GameStateEnum.PlayerInfo));
        RecordManager.Inst.newUnlockHero.Add("hero01");

        Assert.True(GameFixture.Enter(GameStateEnum.Heroes));

        UnlockNewHeroVC welcome = CommonObjects.Inst.unlockNewHero.Component;
        Assert.True(welcome.gameObject.activeSelf);
        Assert.Empty(RecordManager.Inst.newUnlockHero);
        Assert.Equal("赵云", welcome.dialogue.SpeakerName);
        Assert.Equal("赵云愿为大人效力。", welcome.dialogue.Content);
        welcome.dialogue.OnClick_Next();
        Assert.Equal(("大人", "欢迎！", "ro002"), (welcome.dialogue.SpeakerName, welcome.dialogue.Content, welcome.dialogue.SpeakerTexture?.name));
        welcome.dialogue.OnClick_Next();
        Assert.False(welcome.gameObject.activeSelf);
    }
}
