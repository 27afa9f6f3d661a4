/*
 * Checks the predict screen's mission cards and the home notice. No server replies are queued, so
 * every value comes from the login record. Cards reads the screen's cards in display order: unmet
 * missions first, then met ones, each group by ascending id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class PredictTests
{
    readonly GameFixture game;

    public PredictTests(GameFixture fixture)
    {
        game = fixture;
    }

    // Level 5 and a prisoner meet missions 1 and 5; no child and two heroes leave 2, 3 and 4.
    const string Record = "{\"uid\": \"u1\", \"guanzhiLevel\": 5, \"jailMap\": {\"List\": [\"prisoner01\"]},"
        + " \"heroMap\": {\"hero01\": {}, \"hero02\": {}}}";

    static List<PredictCardVC> Cards()
    {
        return CommonObjects.Inst.predict.Component.alloter.GetAvailableItems().Select(i => i.GetComponent<PredictCardVC>()).ToList();
    }

    [Fact]
    public void ThePredictScreenListsEveryMissionWithItsProgressAndTheMetOnesLast()
    {
        game.LogIn(Record);

        Assert.True(GameFixture.Enter(GameStateEnum.Predict));

        List<PredictCardVC> cards = Cards();
        // The met missions 1 and 5 go last.
        Assert.Equal(new[] { 2, 3, 4, 1, 5 }, cards.Select(c => c.Id));
        Assert.Equal(new[] { false, false, false, true, true }, cards.Select(c => c.Isend));
        // cards[2] is mission 4, whose progress is 2.
        Assert.Equal("当前进度:2", cards[2].Endcond);
        // cards[1] is mission 3.
        Assert.Equal("儿女成才", cards[1].Name);
        Assert.Equal("一名子嗣科举成年", cards[1].Cond);
    }

    [Fact]
    public void AMissionIsMetByAGrownChildOrFifteenHeroesAndShowsTheProgressOtherwise()
    {
        // Fifteen empty hero entries, h1 to h15.
        string heroes = string.Join(", ", Enumerable.Range(1, 15).Select(i => "\"h" + i + "\": {}"));
        game.LogIn("{\"uid\": \"u1\", \"guanzhiLevel\": 2, \"battleMap\": {\"chapter\": 3}, \"chidrenMap\": {\"c1\": {\"mode\": 2}, \"c2\": {\"mode\": 0}},"
            + " \"heroMap\": {" + heroes + "}}");

        Assert.True(GameFixture.Enter(GameStateEnum.Predict));

        List<PredictCardVC> cards = Cards();
        // Level 2 leaves missions 1 and 5 unmet. The child c1 in mode 2 and the fifteen heroes
        // meet 2, 3 and 4.
        Assert.Equal(new[] { 1, 5, 2, 3, 4 }, cards.Select(c => c.Id));
        // Mission 1's progress shows the level name; mission 5's shows 3.
        Assert.Equal(new[] { "当前进度:八品县丞", "当前进度:3" }, cards.Take(2).Select(c => c.Endcond));
    }

    [Fact]
    public void TheHomeNoticeNamesTheNextMissionAndTheNewestMetOneAndOpensThePredictScreen()
    {
        game.LogIn(Record);
        Transform notice = CommonObjects.Inst.homeUI.Inst.transform.Find("PredictNotice");

        PredictMissionNoticeVC vc = notice.Find("Mission").GetComponent<PredictMissionNoticeVC>();

        Assert.Equal("后继有人", vc.MissionName);
        Assert.Equal("惩恶扬善", vc.HongName);
        Assert.True(vc.IsCurMissionDone);
        vc.OnClick();
        Assert.False(notice.gameObject.activeSelf);
        // 5 is the met mission with the highest id.
        Assert.Equal(5, vc.newid);
        // Waits until the state switch has finished initialising, not just started.
        GameFixture.RunUntil(() => GameStateManager.Inst.curGameStateType == GameStateEnum.Predict && !GameStateManager.Inst.newStateIniting);
    }
}
