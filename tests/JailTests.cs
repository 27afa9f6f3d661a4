using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class JailTests
{
    readonly GameFixture game;

    public JailTests(GameFixture fixture)
    {
        game = fixture;
    }

    const string Record = "{\"uid\": \"u1\", \"jailMap\": {\"List\": [\"prisoner01\"]}}";

    // Logs in and opens the jail screen with three prisoners.
    void OpenJail()
    {
        game.LogIn(Record);
        game.Reply("jail.refresh", 1000, "{\"jailMap\": {\"List\": [\"prisoner01\", \"prisoner02\", \"prisoner03\"]}}");
        Assert.True(GameFixture.Enter(GameStateEnum.Jail));
    }

    // A part of the jail prefab, as the prefab would carry it.
    static T Part<T>(string name) where T : Component
    {
        return CommonObjects.Inst.jail.Inst.transform.Find(name).GetComponent<T>();
    }

    [Fact]
    public void TheJailScreenOpensWithThePrisonersOfTheServer()
    {
        OpenJail();

        Assert.Equal(new[] { "prisoner01", "prisoner02", "prisoner03" }, RecordManager.rec.jailMap.List);
        Assert.True(CommonObjects.Inst.jail.Inst.activeInHierarchy);
        Assert.Contains("\"module\":\"refresh\"", game.Server.Received.Last(r => r.Route == "jail").Body);
    }

    [Fact]
    public void TheJailIsLockedWithoutPrisonersAndAFailedRefreshKeepsItClosed()
    {
        game.LogIn("{\"uid\": \"u1\"}");
        GameState jail = GameStateManager.Inst.FindState(GameStateEnum.Jail);
        Assert.False(jail.IsUnlocked());

        game.LogIn(Record);
        Assert.True(jail.IsUnlocked());
        game.Reply("jail.refresh", 1001);
        Assert.False(GameFixture.Enter(GameStateEnum.Jail));
        Assert.Equal("prisoner01", RecordManager.rec.jailMap.List.Single());
        Assert.Null(CommonObjects.Inst.jail.instance);
    }

    [Fact]
    public void TheProgressBarShowsKilledAndCurrentPrisoners()
    {
        OpenJail();
        JailNavController nav = Part<JailNavController>("Nav");

        nav.InitPrisonerList(RecordManager.rec.jailMap.List);
        nav.SetCurrent(1);

        List<JailNavButtonController> buttons = nav.alloter.GetAvailableItems().Select(b => b.GetComponent<JailNavButtonController>()).ToList();
        Assert.Equal(new[] { "prisoner01", "prisoner02", "prisoner03" }, buttons.Select(b => b.Icon.name));
        Assert.Equal(new[] { true, false, false }, buttons.Select(b => b.Killed));
        nav.SetCurrent(-1);
        Assert.All(buttons, b => Assert.True(b.Killed));
    }

    [Fact]
    public void APrisonerButtonOpensTheDetailWithCostHpAndAwards()
    {
        OpenJail();
        JailNavButtonController button = Part<JailNavButtonController>("Button");
        button.SetData("prisoner02");

        button.OnClick();

        JailPrisonerDetailVC detail = CommonObjects.Inst.jail.Component.prisonerDetail;
        Assert.True(detail.gameObject.activeSelf);
        Assert.Equal("贪官", detail.PrisonerName);
        Assert.Equal("鱼肉百姓的贪官", detail.PrisonerTitle);
        Assert.Equal("prisoner02", detail.PrisonerImage.name);
        Assert.Equal(200, detail.Cost);
        Assert.Equal(20, detail.Limit);
        Assert.Equal("银两、粮食、武力丹、智力丹", detail.AwardList);
    }

    [Fact]
    public void TheUnlockedPrisonerPopupShowsThePrisonerAndKeepsItForAnUnknownId()
    {
        OpenJail();
        JailUnlockPrisonerVC popup = Part<JailUnlockPrisonerVC>("Unlock");

        popup.SetData("prisoner03");
        popup.SetData("nobody");

        Assert.Equal("奸商", popup.PrisonerName);
        Assert.Equal("囤积居奇的奸商", popup.PrisonerTitle);
        Assert.Equal("prisoner03", popup.PrisonerTexture.name);
        popup.OnClick();
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void ThrownItemsFlyOneAfterAnotherWithTheirIcons()
    {
        OpenJail();
        JailItemThrower thrower = Part<JailItemThrower>("Thrower");

        thrower.SetItems(new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>("dj004", 1), new KeyValuePair<string, int>("dj005", 2) });
        thrower.Throw();
        Assert.Single(thrower.itemAlloter.GetAvailableItems());
        GameFixture.RunUntil(() => thrower.itemAlloter.GetAvailableItems().Count == 2);

        List<GameObject> items = thrower.itemAlloter.GetAvailableItems();
        Assert.Equal(new[] { "dj004", "dj005" }, items.Select(i => i.GetComponent<Image>().sprite.name));
        Vector2 v = items[1].GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(3f, v.y);
        Assert.InRange(v.x, -3f, 3f);
    }

    [Fact]
    public void TheEnemyBarkHidesTheHitTipWhileItShows()
    {
        OpenJail();
        Transform hitTip = CommonObjects.Inst.jail.Component.hitTip;

        JailEnemyBark bark = Part<JailEnemyBark>("Bark");
        Assert.False(hitTip.gameObject.activeSelf);
        bark.gameObject.SetActive(false);
        Assert.True(hitTip.gameObject.activeSelf);
    }
}
