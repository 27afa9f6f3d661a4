/*
 * Checks the children and marriage screens through the shared game fixture. Each test logs in,
 * queues replies for child.* or marry.* routes, enters the screen or clicks a child item, then
 * runs frames until the record shows the reply was applied. The checks pin down how each reply
 * lands in RecordManager's record: which replies merge single seats and which replace the seat or
 * children maps, where gold and item counts come from, and which mode numbers give which
 * ChildMode. They also check the request bodies sent and that screens stay closed when a request
 * fails.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class ChildTests
{
    readonly GameFixture game;

    public ChildTests(GameFixture fixture)
    {
        game = fixture;
    }

    /// <summary>
    /// Record fragment, wrapped in braces where used: children c1 and c2, and seat count 2 with
    /// seats s1 and s2 at lastUpdateTime 1, so any later seat update shows as a value above 1.
    /// </summary>
    const string Children = "\"chidrenMap\": {\"c1\": {\"name\": \"A\"}, \"c2\": {\"name\": \"B\"}}, " +
        "\"chidrenSeatMap\": {\"sn\": 2, \"map\": {\"s1\": {\"lastUpdateTime\": 1}, \"s2\": {\"lastUpdateTime\": 1}}}";

    // Logs in and opens the children screen with children c1 "A" and c2 "B" on seats s1 and s2.
    ChildVC OpenChildren()
    {
        // Gold 100 and five dj023 items are the starting amounts the training and restore tests
        // count from.
        game.LogIn("{\"uid\": \"u1\", \"gold\": 100, \"propsMap\": {\"dj023\": 5}}");
        // Entering the screen sends a refresh, whose reply here keeps the same children and seats.
        game.Reply("child.refresh", 1000, "{\"record\": {" + Children + "}}");
        Assert.True(GameFixture.Enter(GameStateEnum.Child));
        return CommonObjects.Inst.child.Component;
    }

    // The shown item of a child on the children screen.
    static ChildItemVC Item(string childId) =>
        CommonObjects.Inst.child.Component.alloter.GetAvailableItems().Select(go => go.GetComponent<ChildItemVC>()).Single(c => c.childId == childId);

    // Clicks a button of the screen and runs until its request is answered.
    void Click(Action click, Func<bool> done)
    {
        click();
        GameFixture.RunUntil(done);
    }

    [Fact]
    public void TheChildrenScreenOpensWithTheChildrenAndSeatsOfTheServer()
    {
        game.LogIn("{\"uid\": \"u1\", " + Children + "}");
        // The server's children and seats differ from the login's, so the checks below show that a
        // refresh replaces both maps.
        game.Reply("child.refresh", 1000, "{\"record\": {\"chidrenMap\": {\"c9\": {\"name\": \"N\"}}, \"chidrenSeatMap\": {\"sn\": 3, \"map\": {\"s7\": {}}}}}");

        Assert.True(GameFixture.Enter(GameStateEnum.Child));

        Assert.Equal("N", RecordManager.rec.chidrenMap.Single().Value.name);
        Assert.Equal(3, RecordManager.rec.chidrenSeatMap.sn);
        Assert.Equal("s7", RecordManager.rec.chidrenSeatMap.map.Single().Key);
        // lastUpdateTime is set on the seat map itself, though the reply gives none.
        Assert.True(RecordManager.rec.chidrenSeatMap.lastUpdateTime > 0);
        Assert.True(CommonObjects.Inst.child.Inst.activeInHierarchy);
        Assert.Equal(("N", ChildMode.Minor), (Item("c9").ChildName, Item("c9").Mode));
        Assert.Single(CommonObjects.Inst.child.Component.alloter.GetAvailableItems());
        // Refresh goes out on route child with module refresh.
        Assert.Contains("\"module\":\"refresh\"", game.Server.Received.Last(r => r.Route == "child").Body);
    }

    [Fact]
    public void RenamingAChildGivesItTheNameTyped()
    {
        OpenChildren();
        // Rename opens the name window, and Yes sends the typed name with the child id; the reply
        // names Bao.
        game.Reply("child.renamed", 1000, "{\"name\": \"Bao\"}");
        Item("c2").OnClick_Rename();
        NameWindowVC window = CommonObjects.Inst.nameWindow.Component;
        window.nameInput.text = "Bao";

        Click(window.OnClick_Yes, () => RecordManager.Inst.func_FindChild_hx("c2").name == "Bao");

        Assert.Equal(("A", "Bao"), (Item("c1").ChildName, Item("c2").ChildName));
        Assert.Contains("\"extension\":{\"child_id\":\"c2\",\"name\":\"Bao\"}", game.Server.Received.Last().Body);
    }

    [Fact]
    public void TrainingAChildMergesItsSeatAndSetsTheChildAndPlayerFields()
    {
        OpenChildren();
        // The bringup reply merges seat s1 and sets c1 to mode 1, and its top-level property sets
        // gold to 60.
        game.Reply("child.bringup", 1000, "{\"record\": {\"map\": {\"s1\": {}}, \"property\": {\"c1\": {\"mode\": 1}}}, \"property\": {\"gold\": 60}}");

        Click(() => Item("c1").OnClick_BringUp(), () => RecordManager.rec.gold == 60);

        Assert.Contains("\"module\":\"bringup\",\"extension\":{\"child_id\":\"c1\"", game.Server.Received.Last().Body);
        // Only the merged seat is refreshed: s1 moves past 1, s2 keeps 1.
        Assert.True(RecordManager.rec.chidrenSeatMap.map["s1"].lastUpdateTime > 1);
        Assert.Equal(1, RecordManager.rec.chidrenSeatMap.map["s2"].lastUpdateTime);
        // Mode 1 in the reply shows as ChildMode.Single.
        Assert.Equal(ChildMode.Single, Item("c1").Mode);
    }

    [Fact]
    public void RestoringOneSeatMergesItAndSetsTheItemCounts()
    {
        OpenChildren();
        // Restore merges seat s2 and sets dj023 from 5 to 4 through the props map.
        game.Reply("child.restore", 1000, "{\"map\": {\"s2\": {}}, \"props\": {\"dj023\": 4}}");

        Click(() => Item("c1").OnClick_Restore(), () => RecordManager.Inst.func_GetPropsNumber_hx("dj023") == 4);

        Assert.Contains("\"module\":\"restore\",\"extension\":{\"child_id\":\"c1\"", game.Server.Received.Last().Body);
        Assert.True(RecordManager.rec.chidrenSeatMap.map["s2"].lastUpdateTime > 1);
        Assert.Equal(1, RecordManager.rec.chidrenSeatMap.map["s1"].lastUpdateTime);
    }

    [Fact]
    public void RestoringAllSeatsReplacesThemAndUsesOneResetItemPerChild()
    {
        ChildVC child = OpenChildren();
        // The restoreAll reply replaces the seats with s5 alone and lists two children, c1 and c2.
        game.Reply("child.restoreAll", 1000, "{\"record\": {\"chidrenSeatMap\": {\"sn\": 2, \"map\": {\"s5\": {}}}}, \"child\": [\"c1\", \"c2\"]}");

        // With no props in the reply, the count drops by one per listed child: 5 - 2 = 3.
        Click(child.OnClick_RestoreAll, () => RecordManager.Inst.func_GetPropsNumber_hx("dj023") == 3);

        Assert.Equal("restoreAll", game.Server.Received.Last().Module);
        Assert.Equal("s5", RecordManager.rec.chidrenSeatMap.map.Single().Key);
    }

    [Fact]
    public void TheExamGivesTheChildItsTitleAndStage()
    {
        OpenChildren();
        // The exam reply's extension gives IDC jinshi and mode 1 to the clicked child only.
        game.Reply("child.exam", 1000, "{\"record\": {\"extension\": {\"IDC\": \"jinshi\", \"mode\": 1}}}");

        Click(() => Item("c2").OnClick_Exam(), () => RecordManager.Inst.func_FindChild_hx("c2").IDC == "jinshi");

        Assert.Equal(ChildMode.Single, RecordManager.Inst.func_FindChild_hx("c2").childMode);
        Assert.Null(RecordManager.Inst.func_FindChild_hx("c1").IDC);
        // Seats are untouched by the exam.
        Assert.Equal(2, RecordManager.rec.chidrenSeatMap.map.Count);
    }

    [Fact]
    public void TrainingAllChildrenReplacesChildrenAndSeatsAndSetsThePlayerFields()
    {
        ChildVC child = OpenChildren();
        // onekey replaces the children with c1 in mode 2 and the seats with an empty map, and sets
        // gold to 70.
        game.Reply("child.onekey", 1000, "{\"record\": {\"chidrenSeatMap\": {\"sn\": 2, \"map\": {}}, \"chidrenMap\": {\"c1\": {\"name\": \"A\", \"mode\": 2}}}, \"property\": {\"gold\": 70}}");
        int changes = 0;
        // Counts record-change notifications, to show that the whole reply is announced once.
        RecordManager.RecordObserver count = () => changes++;
        RecordManager.Inst.onRecordChange += count;

        Click(child.OnClick_OneKey, () => RecordManager.rec.gold == 70);
        RecordManager.Inst.onRecordChange -= count;

        Assert.Equal("onekey", game.Server.Received.Last().Module);
        // Mode 2 shows as ChildMode.Married.
        Assert.Equal(ChildMode.Married, RecordManager.rec.chidrenMap.Single().Value.childMode);
        Assert.Empty(RecordManager.rec.chidrenSeatMap.map);
        Assert.Equal(1, changes);
    }

    [Fact]
    public void ANewSeatSetsTheSeatCountAndGold()
    {
        ChildVC child = OpenChildren();
        // Here sn and gold both arrive inside record, unlike bringup's top-level property.
        game.Reply("child.create", 1000, "{\"record\": {\"sn\": 3, \"gold\": 40}}");

        Click(child.OnClick_NewSeat, () => RecordManager.rec.gold == 40);

        Assert.Equal("create", game.Server.Received.Last().Module);
        Assert.Equal(3, RecordManager.rec.chidrenSeatMap.sn);
    }

    [Fact]
    public void AFailedChildRequestLeavesTheRecordAndAFailedRefreshTheScreenClosed()
    {
        OpenChildren();
        game.Reply("child.bringup", 1001);
        int sent = game.Server.Received.Count;

        // Waits only until the request is sent; the five frames after it let the failed reply be
        // handled before the record is checked.
        Click(() => Item("c1").OnClick_BringUp(), () => game.Server.Received.Count > sent);
        EngineLoop.Run(5);
        Assert.Equal(2, RecordManager.rec.chidrenMap.Count);
        Assert.Equal(100, RecordManager.rec.gold);

        // A fresh login before a failing refresh: Enter reports false and the screen is never
        // instantiated.
        game.LogIn("{\"uid\": \"u1\"}");
        game.Reply("child.refresh", 1001);
        Assert.False(GameFixture.Enter(GameStateEnum.Child));
        Assert.Null(CommonObjects.Inst.child.instance);
    }

    [Fact]
    public void ChildRequestsSentWithoutACallbackTakeTheirReplies()
    {
        game.LogIn("{\"uid\": \"u1\"}");
        game.Reply("child.refresh", 1000, "{\"record\": {\"chidrenMap\": {\"c9\": {\"name\": \"N\"}}, \"chidrenSeatMap\": {\"map\": {}}}}");
        game.Reply("child.renamed", 1000, "{\"name\": \"Bao\"}");
        game.Reply("child.bringup", 1001);

        // Three handlers built with no callback, the last answered with failure, are expected to
        // throw nothing.
        Assert.Empty(GameFixture.Thrown(new ChildHandler(ChildHandler.Module.refresh),
            new ChildHandler(ChildHandler.Module.renamed, null, "c9", "Bao"), new ChildHandler(ChildHandler.Module.bringup, null, "c9")));

        // The rename still applies with no callback.
        Assert.Equal("Bao", RecordManager.Inst.func_FindChild_hx("c9").name);
    }

    [Fact]
    public void TheMarriageScreenSettlesAndCelebratesEachMarriageOnce()
    {
        game.LogIn("{\"uid\": \"u1\"}");
        game.Reply("child.refresh", 1000, "{\"record\": {" + Children + "}}");
        // Two marriages, c1 and c2, wait to be settled, and the dealsuc reply adds two dj001.
        game.Reply("marry.enter", 1000, "{\"marryMap\": {\"marrySuc\": {\"c1\": {}, \"c2\": {}}}}");
        game.Reply("marry.dealsuc", 1000, "{\"add\": {\"props\": {\"dj001\": 2}}}");
        int sent = game.Server.Received.Count;

        Assert.True(GameFixture.Enter(GameStateEnum.Marry));
        // Frames let the settlement requests and their replies run after entry.
        EngineLoop.Run(5);

        var settled = game.Server.Received.Skip(sent).Where(r => r.Module == "dealsuc").Select(r => r.Body).ToList();
        Assert.Equal(2, settled.Count);
        // Settled in the order c1, then c2, one request each with the child as key.
        Assert.Contains("\"key\":\"c1\"", settled[0]);
        Assert.Contains("\"key\":\"c2\"", settled[1]);
        // Settled marriages are removed from marrySuc.
        Assert.Empty(RecordManager.rec.marryMap.marrySuc);
        MarryCelebrateVC celebrate = CommonObjects.Inst.marry.Component.celebrate;
        Assert.True(celebrate.gameObject.activeSelf);
        Assert.Equal("A", celebrate.ChildName);
        // The reward item shows the 2 dj001 from the dealsuc reply.
        Assert.Equal(2, celebrate.alloter.GetAvailableItems().Single().GetComponent<ItemVC>().Item.Number);
        // Each close moves on to the next settled child, and after the last the panel hides.
        celebrate.OnClick_Close();
        Assert.Equal("B", celebrate.ChildName);
        celebrate.OnClick_Close();
        Assert.False(celebrate.gameObject.activeSelf);
    }

    [Fact]
    public void AFailedMarriageRequestKeepsTheMarriageScreenClosed()
    {
        game.LogIn("{\"uid\": \"u1\"}");
        game.Reply("child.refresh", 1000, "{\"record\": {\"chidrenMap\": {}, \"chidrenSeatMap\": {}}}");
        // A failed marry.enter fails entry, and no marriage screen is created.
        game.Reply("marry.enter", 1001);

        Assert.False(GameFixture.Enter(GameStateEnum.Marry));
        Assert.Null(CommonObjects.Inst.marry.instance);

        game.Reply("marry.enter", 1000, "{\"marryMap\": {\"marrySuc\": {\"c1\": {}}}}");
        // With enter answered, a failing settlement of c1 still fails the entry.
        game.Reply("marry.dealsuc", 1001);
        Assert.False(GameFixture.Enter(GameStateEnum.Marry));

        // The child refresh that entering Marry also needs fails here, and so does the entry.
        game.Reply("child.refresh", 1001);
        Assert.False(GameFixture.Enter(GameStateEnum.Marry));
    }
}
