/*
 * Exercises the jail screen through the shared GameFixture. OpenJail logs in holding one prisoner,
 * queues a refresh reply holding three and enters the Jail state, so every test starts from that
 * list. Buttons reads the prisoner buttons from the nav pool in order. The tests then check the
 * nav, the prisoner detail, the popup for a newly added prisoner, the reward items thrown on
 * refresh and the bark that hides the hit tip.
 */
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

    /// <summary>
    /// The login record holds only prisoner01; the refresh reply in OpenJail adds prisoner02 and
    /// prisoner03.
    /// </summary>
    const string Record = "{\"uid\": \"u1\", \"jailMap\": {\"List\": [\"prisoner01\"]}}";

    // Logs in holding prisoner01 and opens the jail, whose refresh holds three prisoners (and gives the reward).
    JailVC OpenJail(string reward = "")
    {
        game.LogIn(Record);
        // reward is pasted into the reply JSON and must start with a comma, as in
        // TheRefreshRewardsItemsFlyOneAfterAnotherWithTheirIcons.
        game.Reply("jail.refresh", 1000, "{\"jailMap\": {\"List\": [\"prisoner01\", \"prisoner02\", \"prisoner03\"]}" + reward + "}");
        Assert.True(GameFixture.Enter(GameStateEnum.Jail));
        return CommonObjects.Inst.jail.Component;
    }

    static List<JailNavButtonController> Buttons(JailVC jail)
    {
        return jail.nav.alloter.GetAvailableItems().Select(b => b.GetComponent<JailNavButtonController>()).ToList();
    }

    [Fact]
    public void TheJailShowsThePrisonersOfTheServerWithTheLastOneCurrent()
    {
        JailVC jail = OpenJail();

        Assert.Equal(new[] { "prisoner01", "prisoner02", "prisoner03" }, RecordManager.rec.jailMap.List);
        // The reply was queued as jail.refresh, but the request goes out on the jail route with
        // refresh named in its body.
        Assert.Contains("\"module\":\"refresh\"", game.Server.Received.Last(r => r.Route == "jail").Body);
        Assert.True(jail.gameObject.activeInHierarchy);
        List<JailNavButtonController> buttons = Buttons(jail);
        Assert.Equal(new[] { "prisoner01", "prisoner02", "prisoner03" }, buttons.Select(b => b.Icon.name));
        // Every prisoner but the last is marked killed; the last one in the list is the current
        // one.
        Assert.Equal(new[] { true, true, false }, buttons.Select(b => b.Killed));
        // Without a reward in the reply, nothing is thrown.
        Assert.Empty(jail.itemThrower.itemAlloter.GetAvailableItems());
    }

    [Fact]
    public void TheJailIsLockedWithoutPrisonersAndAFailedRefreshKeepsItClosed()
    {
        game.LogIn("{\"uid\": \"u1\"}");
        GameState jail = GameStateManager.Inst.FindState(GameStateEnum.Jail);
        // With no jailMap in the record the jail stays locked; logging in with one unlocks it.
        Assert.False(jail.IsUnlocked());

        game.LogIn(Record);
        Assert.True(jail.IsUnlocked());
        game.Reply("jail.refresh", 1001);
        // A refused refresh keeps the screen closed, leaves the record's single prisoner as it was
        // and never creates the jail instance.
        Assert.False(GameFixture.Enter(GameStateEnum.Jail));
        Assert.Equal("prisoner01", RecordManager.rec.jailMap.List.Single());
        Assert.Null(CommonObjects.Inst.jail.instance);
    }

    [Fact]
    public void APrisonerButtonOpensTheDetailWithCostHpAndAwards()
    {
        JailVC jail = OpenJail();
        Assert.False(jail.prisonerDetail.gameObject.activeSelf);

        // Index 1 is prisoner02, whose name, title, cost, hp limit and award list come from
        // config.
        Buttons(jail)[1].OnClick();

        JailPrisonerDetailVC detail = jail.prisonerDetail;
        Assert.True(detail.gameObject.activeSelf);
        Assert.Equal("贪官", detail.PrisonerName);
        Assert.Equal("鱼肉百姓的贪官", detail.PrisonerTitle);
        Assert.Equal("prisoner02", detail.PrisonerImage.name);
        Assert.Equal(200, detail.Cost);
        Assert.Equal(20, detail.Limit);
        Assert.Equal("银两、粮食、武力丹、智力丹", detail.AwardList);
    }

    [Fact]
    public void APrisonerNewToTheRecordIsShownInTheUnlockedPopupUntilClosed()
    {
        JailUnlockPrisonerVC popup = OpenJail().unlockPrisoner;

        // The popup opens on entry for prisoner03, the last prisoner in the refreshed list.
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("奸商", popup.PrisonerName);
        Assert.Equal("囤积居奇的奸商", popup.PrisonerTitle);
        Assert.Equal("prisoner03", popup.PrisonerTexture.name);
        popup.OnClick();
        Assert.False(popup.gameObject.activeSelf);

        // The second visit refreshes to the same list, so no prisoner is new and the popup stays
        // hidden.
        game.Reply("jail.refresh", 1000, "{\"jailMap\": {\"List\": [\"prisoner01\", \"prisoner02\", \"prisoner03\"]}}");
        GameFixture.ToState(GameStateEnum.Home);
        Assert.True(GameFixture.Enter(GameStateEnum.Jail));
        Assert.False(CommonObjects.Inst.jail.Component.unlockPrisoner.gameObject.activeSelf);
    }

    [Fact]
    public void TheRefreshRewardsItemsFlyOneAfterAnotherWithTheirIcons()
    {
        JailItemThrower thrower = OpenJail(", \"reward\": {\"props\": {\"dj004\": 1, \"dj005\": 2}}").itemThrower;

        // Only the first reward is out at first; the second appears later, so the items are thrown
        // one after another.
        Assert.Single(thrower.itemAlloter.GetAvailableItems());
        GameFixture.RunUntil(() => thrower.itemAlloter.GetAvailableItems().Count == 2);

        List<GameObject> items = thrower.itemAlloter.GetAvailableItems();
        Assert.Equal(new[] { "dj004", "dj005" }, items.Select(i => i.GetComponent<Image>().sprite.name));
        Vector2 v = items[1].GetComponent<Rigidbody2D>().velocity;
        // Each item is launched upward at 3 with a sideways speed anywhere from -3 to 3.
        Assert.Equal(3f, v.y);
        Assert.InRange(v.x, -3f, 3f);
    }

    [Fact]
    public void TheEnemyBarkHidesTheHitTipWhileItShows()
    {
        JailVC jail = OpenJail();
        // Passing true finds the bark while it is still inactive.
        JailEnemyBark bark = jail.GetComponentInChildren<JailEnemyBark>(true);

        bark.gameObject.SetActive(true);
        Assert.False(jail.hitTip.gameObject.activeSelf);
        bark.gameObject.SetActive(false);
        Assert.True(jail.hitTip.gameObject.activeSelf);
    }
}
